/*
 * Plays the mega win popup. Coins count up from zero to the level engine's TotalWin over
 * m_TotalTime seconds while pooled fireballs fly into the panel and the side lights flicker.
 * Update drives the timeline from m_StarTime and calls AnimationCompleted once the time has
 * passed. That shows the collect button and, when a rewarded video is ready, a double button.
 * CloseStep moves from SKIP to COLLECT to DONE. Collect closes the popups, notifies the level
 * engine and shows an interstitial unless the win was doubled by video. Timed callbacks can skip
 * or collect on their own in auto-test or auto-spin modes.
 */
using System.Collections.Generic;
using System.Reflection;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game;
using Assets.Main.src.game.components.simulator;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.winPopup
{
    [ScreenViewPath("MegaWinPopup")]
    public class MegaWinPopupView : ScreenView
    {
        public GameObject Panel;
        public TextHelper CoinsText;
        public TextHelper CoinsTextFinal;
        public AnimationBasic Animations;
        public Button SkipButton;
        public Button CollectButton;
        public Button DoubleButton;
        public Text DoubleButtonText;
        public GameObject[] FireballPrefabs;
       
        /// <summary>
        /// m_Pool holds inactive fireballs ready for reuse, and m_OnStage holds the fireballs that
        /// are flying. A fireball sits in only one of the two lists.
        /// </summary>
        private List<GameObject> m_Pool;
        private List<GameObject> m_OnStage;

        public DynamicMaterial LeftLight;
        public DynamicMaterial RightLight;
        public DynamicMaterial WinLight;
        public GameObject _Pool;

        /// <summary>
        /// m_StarTime is the Time.time when the count began. m_TotalTime is the count length in
        /// seconds, and Update measures its progress against it.
        /// </summary>
        protected float m_StarTime;
        protected float m_TotalTime = 6;
        protected bool m_Start;
        protected bool m_doubleRewardFromVideo;


        /// <summary>
        /// Controls what the back button does and whether the popup may close. Only DONE lets it
        /// close.
        /// </summary>
        protected CloseStep m_CanCloseStep;

        public override void Init()
        {
            base.Init();
            m_doubleRewardFromVideo = false;
            // Each Init resets the flow to the counting step and clears the double flag, so a
            // reused view starts fresh.
            m_CanCloseStep = CloseStep.SKIP;
            base.Init();
            WinLight.Init();
            LeftLight.Init();
            RightLight.Init();

            StartAnimation();

            // In auto-test mode the popup skips after 2 s and collects after 3.5 s without input.
            // While auto spin is pending, it collects after 13 s.
            if (LevelEngineBoss.Instance.IS_AUTO_TEST_MODE)
            {
                CallBackManager.Instance.AddCallBack(2, Skip);
                CallBackManager.Instance.AddCallBack(3.5f, Collect);
            }
            else if (LevelEngine.Instance.IsWaitingToStartAutoSpin)
            {
                CallBackManager.Instance.AddCallBack(13, Collect);
            }
        }

        public override void RenderBackground(bool normal = false, uint color = 2576980479u)
        {
            // The caller's color is ignored and a fixed color value of this popup is passed to the
            // base instead, keeping the caller's normal flag.
            base.RenderBackground(normal, 1075449087u);
        }
               
        protected override void Awake()
        {
            // The lists are created before base.Awake and before any listener can fire, because
            // the fireball code uses them.
            m_Pool = new List<GameObject>();
            m_OnStage = new List<GameObject>();
            base.Awake();
            CollectButton.onClick.AddListener(Collect);
            SkipButton.onClick.AddListener(Skip);
            DoubleButton.onClick.AddListener(Double);
        }

        protected void Skip()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name);
            // Outside auto-test mode, skipping cancels the pending auto-collect, so the player
            // must press collect.
            if (!LevelEngineBoss.Instance.IS_AUTO_TEST_MODE)
            {
                CallBackManager.Instance.RemoveCallBack(Collect);
            }
            // Skipping moves the start time to zero, so Update's t becomes Time.time / 6. That is
            // above 1 once the game has run over six seconds, and the next frame then finishes the
            // count.
            m_StarTime = 0;
        }

        protected void Collect()
        {
            SoundManager.StopSFX();
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name);

            // The pending auto-collect is removed so it cannot run a second time after a manual
            // collect.
            CallBackManager.Instance.RemoveCallBack(Collect);
            m_CanCloseStep = CloseStep.DONE;
            ScreenHolder.Instance.CloseAllPopups();

            if(!ObjectExtensions.IsNullOrDestroyed(LevelScreenView.Instance.CurrentLevelEngine))
            {
                LevelScreenView.Instance.CurrentLevelEngine.BigWinComplete();
            }

            // A player who just watched a rewarded video to double the win is not shown an
            // interstitial.
            if (!m_doubleRewardFromVideo)
            {
                AdsHelper.Instance.Interstitial.Show("POSITION_MEGA_WIN");
            }
        }

        public override void FadeIn()
        {
            // The panel starts at scale zero, in front at z = -90. OutBack makes it overshoot
            // slightly before settling at full size over 0.4 s.
            Panel.transform.localPosition = new Vector3(0, 0, -90f);
            Panel.transform.localScale = new Vector3(0, 0, 0);
            
            Panel.transform.DOScale(new Vector3(1, 1, 1), 0.4f).SetEase(Ease.OutBack);
        }

        protected virtual void StartAnimation()
        {
            if (LevelScreenView.Instance._CurrentSlotsDefinition._SlotId == "SlotDefDevil")
            {
                SoundManager.PlaySFX(SoundModel.Instance.SlotHell.MegaWinMusic);
                SoundManager.PlaySFX(SoundModel.Instance.SlotHell.MegaWinVoiceover);
            }

            // The target amount is read once here. AnimationCompleted reads TotalWin again to snap
            // the text.
            long finalValue = LevelScreenView.Instance.CurrentLevelEngine.TotalWin;

            LeftLight.gameObject.SetActive(true);
            RightLight.gameObject.SetActive(true);

            // All buttons stay hidden during the count. AnimationCompleted shows collect and, when
            // possible, double.
            CollectButton.gameObject.SetActive(false);
            SkipButton.gameObject.SetActive(false);
            DoubleButton.gameObject.SetActive(false);
            CoinsTextFinal.SetPrefix("$");
            CoinsTextFinal.SetNumber(finalValue);
            CoinsTextFinal.gameObject.SetActive(false);

            CoinsText.SetPrefix("$");
            CoinsText.SetNumber(0);

            // The counter runs from 0 to the final value over the same 6 s as the timeline.
            // Meanwhile the text grows linearly from 0.7 to 1.4 scale.
            CoinsText.SetNumberWithAnimation(finalValue, m_TotalTime);
            CoinsText.gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            CoinsText.gameObject.transform.DOScale(new Vector3(1.4f, 1.4f, 1.4f), m_TotalTime).SetEase(Ease.Linear);

            m_StarTime = Time.time;
            m_Start = true;

            Animations.PlayOnIndex(0, true);
        }

        protected virtual void AnimationCompleted()
        {
            LevelScreenView.Instance.PlaySoundTrack();
            long finalValue = LevelScreenView.Instance.CurrentLevelEngine.TotalWin;
            // The count tween and the scale tween are stopped and snapped to their end values,
            // because Skip can end the timeline before they finish.
            CoinsText.StopTweeen();
            CoinsText.SetNumber(finalValue);

            CoinsText.gameObject.transform.DOKill();
            CoinsText.gameObject.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);

            // The double button appears only when a rewarded video is ready. Its label shows the
            // doubled amount that a successful video would pay.
            DoubleButton.gameObject.SetActive(AdsHelper.Instance.RewardedVideo.IsReady());
            DoubleButtonText.text = GetDoubleReward().FormatCurrency();

            CollectButton.gameObject.SetActive(true);
            SkipButton.gameObject.SetActive(false);

            EffectHelper.Instance.ShowParticlesCoinsFall();

            Animations.PlayOnIndex(1, true);
            WinLight.SetAlpha(1);

            // Fireballs still flying are pulled back under the pool object when the count ends.
            SetAllFireballToPool();
            m_CanCloseStep = CloseStep.COLLECT;
        }

        private void Double()
        {
            DoubleButton.gameObject.SetActive(false);
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name);
            // The auto-collect is cancelled so it cannot close the popup while the video plays. If
            // the video fails, the player can still press collect.
            CallBackManager.Instance.RemoveCallBack(Collect);

            AdsHelper.Instance.RewardedVideo.Show(success =>
            {
                if (success)
                {
                    m_doubleRewardFromVideo = true;
                    // A successful video overwrites TotalWin with the doubled amount before
                    // Collect. The flag set above suppresses Collect's interstitial.
                    LevelScreenView.Instance.CurrentLevelEngine.TotalWin = GetDoubleReward();
                    Collect();
                }
            }, "POSITION_MEGA_WIN", AllDefinitions.Advertisements.MEGA_WIN_DOUBLE);
        }

        protected virtual long GetDoubleReward()
        {
            // TotalWin times the MEGA_WIN_DOUBLE multiplier goes through
            // MathHelper.RoundToSignificantDigits with 2 digits and is then cast to long.
            return (long)MathHelper.RoundToSignificantDigits((LevelScreenView.Instance.CurrentLevelEngine.TotalWin * AllDefinitions.Advertisements.MEGA_WIN_DOUBLE), 2);
        }

        protected override void Update()
        {
            // t is the fraction of the timeline that has passed: 0 at start and 1 after
            // m_TotalTime seconds. For example, 3 s in gives 0.5.
            float t = (Time.time - m_StarTime);
            t /= m_TotalTime;
            if (t <= 1)
            {
                // Two independent random draws are made, so a fireball spawns on a frame with
                // chance about t × 0.7. That is about 35 % at t = 0.5, so spawns become more
                // frequent as the count goes on.
                if (Random.value <= t && Random.value > 0.3f)
                {
                    CreateFireBall(t);
                }
            }
            else if (m_Start)
            {
                m_Start = false;
                AnimationCompleted();
            }

            if (m_Start)
            {
                // While counting, WinLight's alpha moves a tenth of the way to zero each frame,
                // for example 1 → 0.9 → 0.81. Each fireball arrival sets it back to 1.
                float a = WinLight._Color.a;
                a += (0 - WinLight._Color.a) / 10f;

                WinLight.SetAlpha(a);
            }
            // The side lights decay the same way on every frame. Both take RightLight's alpha so
            // they stay equal.
            float newAlpha = RightLight._Color.a;
            newAlpha += (0 - RightLight._Color.a) / 10f;

            LeftLight.SetAlpha(newAlpha);
            RightLight.SetAlpha(newAlpha);
        }

        protected void SetAllFireballToPool()
        {
            m_OnStage.ForEach(x => 
            {
                x.transform.SetParent(_Pool.transform);
                // Killing the tweens without completing them stops their OnComplete callbacks from
                // running. m_OnStage is then replaced by an empty list.
                x.transform.DOKill(false);
            });
            m_OnStage = new List<GameObject>();
        }

        protected void CreateFireBall(float t)
        {
            // When the side lights have faded to half or less, each spawn flashes them to new
            // random alphas.
            if (RightLight._Color.a <= 0.5f)
            {
                LeftLight.SetAlpha(Random.value);
                RightLight.SetAlpha(Random.value);
            }

            GameObject fireball = GetFireBallFromPool();

            Vector2 shiftPos = Randomizer.OutsideCirclePos(550, 600);
            
            fireball.SetActive(true);

            fireball.transform.SetParent(Panel.transform, false);

            fireball.transform.localPosition = new Vector3(shiftPos.x, shiftPos.y, 0);
            fireball.transform.rotation = MathHelper.RotationFromVectors(new Vector3(0, 0, 0), fireball.transform.position, 90);

            // Each fireball flies from a random spot given by Randomizer.OutsideCirclePos(550,
            // 600) to (0, -35). The flight lasts 0.9 s at t = 0 and 0.4 s at t = 1, so later
            // fireballs fly faster.
            fireball.transform.DOLocalMove(new Vector3(0, -35, 0), 0.4f + (1 - t) * 0.5f, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                // On arrival the fireball moves from the stage list back to the pool, is hidden
                // under the pool object and flashes WinLight.
                int index = m_OnStage.IndexOf(fireball);
                m_OnStage.RemoveAt(index);
                m_Pool.Add(fireball);
                fireball.transform.SetParent(_Pool.transform);
                fireball.SetActive(false);
                WinLight.SetAlpha(1);
            });
        }


        private GameObject GetFireBallFromPool()
        {
            // When the pool is empty, a fireball is made from a random prefab. The pool therefore
            // grows only to the number of fireballs flying at once.
            if (m_Pool.Count == 0)
            {
                GameObject fireball = Instantiate(Randomizer.RandomFromArray(FireballPrefabs));
                fireball.SetActive(false);
                fireball.transform.SetParent(_Pool.transform, false);
                m_Pool.Add(fireball);
            }

            // The first pooled fireball is taken and recorded as on stage, where the arrival
            // callback finds it by IndexOf.
            GameObject item = m_Pool[0];
            m_Pool.RemoveAt(0);
            m_OnStage.Add(item);
            return item;
        }
    
        public override bool CanClose()
        {
            return m_CanCloseStep == CloseStep.DONE;
        }

        public override void NavigationBackClicked()
        {
            // Back acts as Skip while counting and as Collect once the buttons show. Skip leaves
            // the step at SKIP, so a single back press never does both.
            if (m_CanCloseStep == CloseStep.SKIP)
            {
                Skip();
            }
            if (m_CanCloseStep == CloseStep.COLLECT)
            {
                Collect();
            }
        }

        protected enum CloseStep
        {
            SKIP = 0,
            COLLECT = 1,
            DONE = 2,
        }
    }
}
