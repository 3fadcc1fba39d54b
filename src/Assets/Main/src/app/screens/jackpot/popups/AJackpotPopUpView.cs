/*
 * Drives the jackpot wheel popup from setup to prize. SetParams stores the bet and slot, pauses
 * jackpot growth, loads the wheel settings and definitions, labels every slice and plays the open
 * animation. Clicks count only after the intro animation signals completion. A click hides the
 * button, locks further clicks and spins. When the wheel reports the landed id, SpinCompleted
 * computes the win and, 2.5 seconds later, opens the matching win popup. FadeOut resumes jackpot
 * growth.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.Main.src.app.screens.kolesoStastia;
using Assets.Main.src.app.definitions;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.screens.shop.purchaseRewardPopup;
using Assets.Main.src.game;
using Assets.Main.src.app.screens.components;

namespace Assets.Main.src.app.screens.jackpot.popups
{
    public class AJackpotPopUpView : ScreenView
    {
        public AnimationBasic AnimationBasic;

        public GameObject WinAnimation;

        public GameObject Panel;

        public JackpotItemOnWheel[] _JackpotItemOnWheel;

        public Button SpinButton;
        public JackpotWheel _WheelEngine;

        private long m_WinCredits;
        private long m_CurrentBet;
        private string m_CurrentSlotId;

        /// <summary>
        /// Set by StartSpin and cleared only in SetParams, so the wheel spins once per opening.
        /// </summary>
        private bool m_LockedClick;
        private bool m_IntroCompleted;

        protected override void Awake()
        {
            base.Awake();
            SpinButton.onClick.AddListener(SpinButtonClick);
            _WheelEngine._SIGNAL_COMPLETED.AddListener(SpinCompleted);
            AnimationBasic.SIGNAL_ANIMATION_COMPLETED.AddListener(AnimationStartCompleted);
        }

        private void AnimationStartCompleted()
        {
            m_IntroCompleted = true;
        }


        private void SpinButtonClick()
        {
            if (m_LockedClick || !m_IntroCompleted)
            {
                return;
            }
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);
            if (_WheelEngine.IsSpining())
            {
                return;
            }
            StartSpin();
        }

        /// <summary>
        /// Ignores its arguments and always draws the dimmed background with this fixed color.
        /// </summary>
        public override void RenderBackground(bool normal = false, uint color = 0x999999ff)
        {
            base.RenderBackground(false, 0x5a3838ce);
        }


        /// <summary>
        /// The jackpot value is read before JackpotWin rerolls it; otherwise the new random start
        /// would be paid. Non-jackpot slices pay _BaseCreditsMultiplicator × bet, truncated to
        /// long: a multiplier of 2.5 at bet 1000 gives 2500.
        /// </summary>
        protected virtual void SpinCompleted(int id)
        {
            JackpotWheelDefinition def = _WheelEngine._DefitionList.Find(x => x._Id == id);

            bool isJarckpot = def._JackpotId != null;
            if (isJarckpot)
            {

                double jackpot = JackpotManazer.Instance.GetJackpot(def._JackpotId, m_CurrentSlotId, m_CurrentBet);
                m_WinCredits = (long)jackpot;
                JackpotManazer.Instance.JackpotWin(def._JackpotId);
            }
            else
            {
                double multcipltor = def._BaseCreditsMultiplicator;
                m_WinCredits = (long)(multcipltor * m_CurrentBet);
            }

            int freeSpins = def._FreeSpin;

            WinAnimation.SetActive(true);

            // Jackpot wins pick the popup by definition type: grand, then major, otherwise minor.
            // Analytics for jackpots is sent inside the delayed callback.
            if (isJarckpot == true)
            {
                CallBackManager.Instance.AddCallBack(2.5f, () =>
                {
                    int type = JackpotManazer.Instance.GetJackpotDefinition(def._JackpotId)._JackpotType;
                    AnalyticsWrapper.TrackJackpotWon(ScreenHolder.Instance.GetScreenIdByScreen(this).GetPathId(), def._JackpotId, m_WinCredits, freeSpins);
                    if (type == JackpotManazer.TYPE_GRAND)
                    {
                        ScreenHolder.Instance.ShowScreen<JackpotGrandWinPopUp>(popup =>
                        {
                            popup.SetParams(m_WinCredits, freeSpins, def._JackpotId);
                        });
                    }
                    else if (type == JackpotManazer.TYPE_MAJOR)
                    {
                        ScreenHolder.Instance.ShowScreen<JackpotMajorWinPopUp>(popup =>
                        {
                            popup.SetParams(m_WinCredits, freeSpins, def._JackpotId);
                        });
                    }
                    else
                    {
                        ScreenHolder.Instance.ShowScreen<JackpotMinorWinPopUp>(popup =>
                        {
                            popup.SetParams(m_WinCredits, freeSpins, def._JackpotId);
                        });
                    }
                });
            }
            else
            {
                // Coin slices are tracked as price and free-spin slices as free_games, right away
                // rather than after the delay.
                string prize = "price";
                if(freeSpins !=0)
                {
                    prize = "free_games";
                }
                AnalyticsWrapper.TrackJackpotWon(ScreenHolder.Instance.GetScreenIdByScreen(this).GetPathId(), prize, m_WinCredits, freeSpins);
                CallBackManager.Instance.AddCallBack(2.5f, () =>
                {
                    // A slice with free spins opens the free-games popup; any other opens the coin
                    // popup.
                    if (freeSpins == 0)
                    {
                        ScreenHolder.Instance.ShowScreen<JackpotCoinsWinPopView>(popup =>
                        {
                            popup.SetParams(m_WinCredits, freeSpins);
                        });
                    }
                    else
                    {
                        ScreenHolder.Instance.ShowScreen<JackpotFreeGanesWinPopUpView>(popup =>
                        {
                            popup.SetParams(m_WinCredits, freeSpins);
                        });
                    }
                });
            }
        }

        protected virtual void StartSpin()
        {
            SpinButton.gameObject.SetActive(false);
            m_LockedClick = true;
            _WheelEngine.Spin();
        }

        public override void Init()
        {

        }

        /// <summary>
        /// Resets all per-opening state. The empty Init override means base.Init runs only from
        /// here.
        /// </summary>
        public void SetParams(long currentBet, string currentSlotId)
        {
            m_IntroCompleted = false;
            WinAnimation.SetActive(false);
            m_CurrentBet = currentBet;
            m_CurrentSlotId = currentSlotId;
            SpinButton.gameObject.SetActive(true);
            JackpotManazer.Instance.Pause();
            SetSettings();
            // Walks the items from last to first with id = Length - i, so the last item shows id
            // 1. With 24 items, item 23 gets id 1 and item 0 gets id 24. A definition must exist
            // for every such id.
            for (int i = _JackpotItemOnWheel.Length - 1; i >= 0; --i)
            {
                JackpotItemOnWheel j = _JackpotItemOnWheel[i];
                int id = _JackpotItemOnWheel.Length - i;
                JackpotWheelDefinition def = _WheelEngine._DefitionList.Find(x => x._Id == id);
                bool isJarckpot = def._JackpotId != null;
                if (isJarckpot)
                {
                    j._InfoText.text = def._JackpotId;
                }
                else
                {
                    if (def._FreeSpin != 0)
                    {
                        j._InfoText.text = def._FreeSpin + "";
                    }
                    else
                    {
                        j._InfoText.text = StringHelper.FormatCurrency((long)(def._BaseCreditsMultiplicator * m_CurrentBet));
                    }
                }
            }
            m_LockedClick = false;
            m_WinCredits = 0;
            _WheelEngine.OpenAnimation();
            base.Init();
        }

        /// <summary>
        /// Virtual, so subclasses can supply other slice ids, wheel parameters and definition
        /// lists. This version uses the minor list.
        /// </summary>
        protected virtual void SetSettings()
        {
            _WheelEngine.SetSettings(new List<int> { 24, 23, 22, 21, 20, 19, 18, 17, 16, 15, 14, 13, 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1 }, 1, 0.01f, DG.Tweening.Ease.OutCubic);
            _WheelEngine._DefitionList = AllDefinitions.JackpotSlot.GetJackpotMinorDefinitionList();
        }

        /// <summary>
        /// Refuses generic close requests.
        /// </summary>
        public override bool CanClose()
        {
            return false;
        }

        /// <summary>
        /// Resumes the jackpot growth that SetParams paused.
        /// </summary>
        public override void FadeOut()
        {
            JackpotManazer.Instance.Continue();
            base.FadeOut();
        }

        public override void FadeIn()
        {
        }


    }
}
