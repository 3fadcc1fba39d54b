/*
 * Drives the bottom bar of a slot level: bet and win labels, the bet plus/minus, risk, info and
 * spin buttons, win and fire animations, skin sprites and the free-spins counter. Init must run
 * first with the owning LevelEngine, because the other methods read the engine's bet, win and
 * free-spin state. Free-spin handling is event driven. Listeners on the engine's feature, spin,
 * win and spin-end events, and on the risk button, show or hide the counter, sum wins while free
 * spins run, and open the reward popup when the spins run out. The win sequence is tagged with one
 * id so that OnDestroy, OnDisable and OnEnable can kill or pause it.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.paytablePopup;
using Assets.Main.src.app.screens.shop.purchaseRewardPopup;
using Assets.Main.src.app.utils;
using DG.Tweening;
using System;

using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.components
{
    public class ListaBotScript : MonoBehaviour
    {
        [HideInInspector]
        public LevelEngine LevelEngine;
        public TextHelper WinText;
        public GameObject BetPanel;
        public GameObject WiningPanel;//Winning base panel holder
        public Text BetText;
        public AnimationBasic Anim;
        public ParticleSystem FireLeft;
        public ParticleSystem FireRight;
        public SpinButtonScript SpinButtonScript;
        public SaveMouseDown SpinButtonSaveMouseDown;
        /// <summary>
        /// Set in the inspector; EnableSpinScreenColliders switches all of them on or off together.
        /// </summary>
        [SerializeField]
        BoxCollider2D[] SpinButtonScreenColliders;
        public BetPlusButtonScript BetPlusButton;
        public Button BetMinusButton;
        public GambleButtonScript RiskButton;
        public Button InfoButton;
        /// <summary>
        /// Id given to the ShowWinAnimation sequence, so the lifecycle callbacks at the end can
        /// kill or pause exactly those tweens.
        /// </summary>
        public const string TweensId = "ListaBotTweensId";
        public Image Background; //kvoli background

        #region Free spins
        [Header("Free Spins")]
        [SerializeField]
        private GameObject _freeSpinsHolder;
        [SerializeField]
        private Text _freeSpinsLeftValue;
        #endregion
        #region Skin
        [Header("Skin")]
        public Sprite ListaBotSkinGold;
        public Sprite ListaBotSkinRed;
        #endregion

        #region FreSpin mechanic variables
        /// <summary>
        /// Raised by FreeSpinsRefresh whenever free spins remain, and cleared only in the spin-end
        /// listener once the count reaches zero; while it is set, wins are added to the free-spin
        /// total.
        /// </summary>
        private Boolean _isFreeSpinActive;
        /// <summary>
        /// Marks a feature game during free spins; it changes only when FreeSpinsRefresh receives a
        /// non-null isFeatureSpin.
        /// </summary>
        private Boolean _isFreeSpinFeatureActive;
        #endregion

        /// <summary>
        /// Must be called before any other member, because each of them dereferences LevelEngine;
        /// the engine is stored first for that reason.
        /// </summary>
        public void Init(LevelEngine levelEngine)
        {
            LevelEngine = levelEngine;

            InitListaBot();
            InitFreeSpins();
        }

        private void InitListaBot()
        {
            // Reparents the bar under the engine and moves it to the last sibling, so it draws
            // above the engine's other UI children.
            transform.SetParent(LevelEngine.transform);
            transform.SetAsLastSibling();
            WinText.SetPrefix("$");
            WinText._clearZero = true;
            InfoButton.onClick.AddListener(PaytableButtonClick);
        }

        private void InitFreeSpins()
        {
            // Refreshes once so the flags reflect free spins already pending when the level opens,
            // then sets the holder and label directly from the current count.
            this.FreeSpinsRefresh(true);
            this._freeSpinsHolder.SetActive(this.LevelEngine.SlotStatsInfo.FreeSpins > 0);
            this._freeSpinsLeftValue.text = this.LevelEngine.SlotStatsInfo.FreeSpins.ToString();
            // Feature start hides the counter and sets the feature flag. Feature end shows the
            // counter again and clears the flag. Spin start only shows it again. Each of these
            // calls still hides the counter when no free spins remain.
            this.LevelEngine.OnFeatureStart.AddListener(() => { this.FreeSpinsRefresh(false, true); });
            this.LevelEngine.OnFeatureEnd.AddListener(() => { this.FreeSpinsRefresh(true, false); });
            this.LevelEngine.OnSpinStart.AddListener((type) => { this.FreeSpinsRefresh(true); });
            // The counter is hidden while the risk button is enabled and shown again when it is
            // disabled; other states leave it as it is.
            this.RiskButton.OnRiskButtonChangeState.AddListener((state) => { if (state == GambleButtonScript.ButtonState.Enable) { this.FreeSpinsRefresh(false); } if (state == GambleButtonScript.ButtonState.Disable) { this.FreeSpinsRefresh(true); } });


            // Each win during free spins or a feature is added to a per-slot running total kept by
            // ProfileHelper and keyed by slot id; the new total is logged.
            LevelEngine.OnWin.AddListener((winInfo) =>
            {
                if (this._isFreeSpinActive || this._isFreeSpinFeatureActive)
                {
                    long totalWinInFreeSpins = ProfileHelper.FreeSpinsAddWin(LevelEngine.SlotStatsInfo.SlotId, winInfo.Win);
                    Debug.LogError("Free spin total win: " + totalWinInFreeSpins + " | current win: " + winInfo.Win);
                }
                
            });

            // After the last free spin (count at or below zero while the flag is set), the flag is
            // cleared first so the popup opens only once. The popup is then shown with the
            // accumulated total.
            LevelEngine.OnSpinEnd.AddListener(() =>
            {
                if (_isFreeSpinActive && LevelEngine.SlotStatsInfo.FreeSpins <= 0)
                {
                    this._isFreeSpinActive = false;
                    ScreenHolder.Instance.ShowScreen<FreeSpinsRewardPopupView>(popup =>
                    {
                        popup.SetParams(ProfileHelper.FreeSpinsGetTotalWin(this.LevelEngine.SlotStatsInfo.SlotId));
                    });
                }
            });
        }

        /// <summary>
        /// Updates the counter label. If free spins remain, it sets holder visibility to
        /// enableIfPossible and raises _isFreeSpinActive; otherwise it hides the holder and leaves
        /// both flags untouched. Example: FreeSpins 3 with (false, true) hides the holder and sets
        /// both flags, while FreeSpins 0 with (true) only hides it.
        /// </summary>
        private void FreeSpinsRefresh(bool enableIfPossible, bool? isFeatureSpin = null)
        {
            this._freeSpinsLeftValue.text = this.LevelEngine.SlotStatsInfo.FreeSpins.ToString();

            if (this.LevelEngine.SlotStatsInfo.FreeSpins > 0)
            {
                this._freeSpinsHolder.SetActive(enableIfPossible);
                this._isFreeSpinActive = true;
                if (isFeatureSpin != null)
                    this._isFreeSpinFeatureActive = (bool) isFeatureSpin;
            }
            else
            {
                this._freeSpinsHolder.SetActive(false);
            }
        }

        private void PaytableButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name);
            ScreenHolder.Instance.ShowScreen<PayTablePopupView>(null);
        }

        /// <summary>
        /// Plays animation index 1 with fire only on the last of lineTotal win lines, counted from
        /// zero, and only when the multiplier reaches the fire threshold. For example, lineTotal 5
        /// fires only on lineNumber 4. Every other line plays index 0.
        /// </summary>
        public void AnimationWinPlay(int lineNumber, int lineTotal, float totalWinMultiplier)
        {
            if(totalWinMultiplier>= AllDefinitions.Economy.FIRE_WIN_MULTIPLIER_MIN&& lineNumber == lineTotal-1)
            {
                AnimateFire();
                Anim.StopCurrentAnimation();
                Anim.PlayOnIndex(1);
            }
            else
            {
                Anim.StopCurrentAnimation();
                Anim.PlayOnIndex(0);
            }
        }
        /// <summary>
        /// Activates both fire objects before playing them, since a particle system on an inactive
        /// object does not emit.
        /// </summary>
        private void AnimateFire() {

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.FireWin);
            FireLeft.gameObject.SetActive(true);
            FireRight.gameObject.SetActive(true);
            FireLeft.Play();
            FireRight.Play();
            
        }


        public void EnableSpinScreenColliders(bool enable)
        {
            foreach (BoxCollider2D boxCollider in SpinButtonScreenColliders)
            {
                boxCollider.enabled = enable;
            }
        }

        public void AnimationWinStop()
        {
            WiningPanel.transform.localScale = new Vector3(1, 1, 1);
            Anim.StopCurrentAnimation();
        }

        /// <summary>
        /// While free spins remain, shows the free-spin bet with normal styling; otherwise shows
        /// the current bet and picks the plus-button style from the bet lists.
        /// </summary>
        public void RefreshBet()
        {
            if (LevelEngine.SlotStatsInfo.FreeSpins <= 0)
            {
                int betButtonType = BetPlusButtonScript.TYPE_NORMAL_BET;
                // If super bets exist and the current bet is not in the level's bet list, the bet
                // is a super bet, so the active over-bet style is used. If the bet equals the last
                // level bet (list [100, 200, 500], bet 500), the next plus step leads into super
                // bets, so the enable style is offered instead.
                if (ProfileHelper.BetInfo.BetListSuperBet.Count > 0 && ProfileHelper.BetInfo.BetListByLevel.IndexOf(LevelEngine.Bet) == -1)
                {
                    betButtonType = BetPlusButtonScript.TYPE_OVER_BET_ACTIVE;
                }
                else if (ProfileHelper.BetInfo.BetListSuperBet.Count > 0 && ProfileHelper.BetInfo.BetListByLevel.IndexOf(LevelEngine.Bet) != -1 && ProfileHelper.BetInfo.BetListByLevel[ProfileHelper.BetInfo.BetListByLevel.Count - 1] == LevelEngine.Bet)
                {
                    betButtonType = BetPlusButtonScript.TYPE_OVER_BET_ENABLE;
                }
                BetText.text = StringHelper.FormatCurrency(LevelEngine.Bet);
                BetPlusButton.SetBetButtonStyle(betButtonType);
            }
            else
            {
                BetText.text = StringHelper.FormatCurrency(LevelEngine.SlotStatsInfo.FreeSpinBet);
                BetPlusButton.SetBetButtonStyle(BetPlusButtonScript.TYPE_NORMAL_BET);
            }
        }

        /// <summary>
        /// Nastavi na labely sumy WIN
        /// </summary>

        public void RefreshWin(bool withAnimation = true, float timeAnim = 0.4f)
        {
            // Reads LevelEngine.CurrentWin at call time, so callers set the win before refreshing;
            // animated mode counts to it over timeAnim.
            if (withAnimation)
            {
                WinText.SetNumberWithAnimation(LevelEngine.CurrentWin, timeAnim);
            }
            else
            {
                WinText.SetNumber(LevelEngine.CurrentWin);
            }
        }

        /// <summary>
        /// Ends a win. The risk button stops blinking and hides, the bet buttons show but stay
        /// non-interactable, then a timed sequence collects the win and notifies the engine.
        /// </summary>
        public void ShowWinAnimation()
        {
            SoundManager.StopSFXObject(RiskButton.gameObject);
            RiskButton.CanBlink = false;
            RiskButton.SetActiveRiskButton(false);
            RiskButton.SetInteractableRiskButton(true);
            BetPlusButton.SetActive(true);
            SetBetPlusButtonInteractableIfPossible(false);
            BetMinusButton.gameObject.SetActive(true);
            SetBetminusButtonInteractableIfPossible(false);

            Sequence sqnce = DOTween.Sequence();
            sqnce.SetId(TweensId);
            float time = 0;

            // Captured before the sequence zeroes CurrentWin, so the completion callback still
            // receives the original amount.
            long lastWinCredits = LevelEngine.CurrentWin;

            // With a win: at 0 s coins fly from the win label to the top bar's coin position using
            // the still-unchanged CurrentWin. At 0.1 s the win is zeroed, at 0.2 s the label
            // animates down to 0, and completion moves to 1 s. With no win, completion fires at 0
            // s.
            if (LevelEngine.CurrentWin > 0)
            {
                sqnce.InsertCallback(time, delegate ()
                {
                    EffectHelper.Instance.AddSoftCurrencyAnimated(LevelEngine.CurrentWin, WinText.gameObject.transform.position, ListaTopScript.Instace.GetCoinPosition());
                });
                sqnce.InsertCallback(time + 0.1f, delegate ()
                {
                    LevelEngine.CurrentWin = 0;
                });
                sqnce.InsertCallback(time + 0.2f, delegate ()
                {
                    RefreshWin(true, 0.4f);
                });
                time += 1;
            }

            sqnce.InsertCallback(time, delegate ()
            {

                LevelEngine.ShowWinAnimationComplete(lastWinCredits);
            });

        }

        /// <summary>
        /// If the max bet is within the onboarding limit and the player bets less, jumps straight
        /// to it and saves it as the selected bet. Otherwise it hints at a higher bet when the bet
        /// is below max, the bet is small against the balance, and the slot is not one of three
        /// excluded ids.
        /// </summary>
        public void SetMaxBet()
        {
            if (ProfileHelper.BetInfo.MaxBet <= AllDefinitions.Onboarding.AUTOSET_MAX_BET_LITMIT && LevelEngine.Bet < ProfileHelper.BetInfo.MaxBet)
            {
                LevelEngine.Bet = ProfileHelper.BetInfo.MaxBet;
                GameModel.Instance._GameState.CurrentSelectedBet = ProfileHelper.BetInfo.MaxBet;
                GameModel.Instance.Save();
                RefreshBet();
            }
            else
            {
                // The float cast avoids integer division: bet 100 with 10000 credits gives 0.01.
                // With zero credits the quotient is infinity or NaN, which fails the comparison,
                // so no hint appears.
                if (LevelEngine.Bet != ProfileHelper.BetInfo.MaxBet && (float)LevelEngine.Bet / ProfileHelper.GetSoftCurrency() <= AllDefinitions.Economy.BET_RECOMEDATION
                    && LevelScreenView.Instance._CurrentSlotsDefinition._SlotId != "SlotDefSizzlingJackpot"
                    && LevelScreenView.Instance._CurrentSlotsDefinition._SlotId != "SlotDefAngel"
                    && LevelScreenView.Instance._CurrentSlotsDefinition._SlotId != "SlotDefSocial")
                {
                    BetPlusButton.ShowNewBetUnlocked();
                }
            }
        }

        /// <summary>
        /// During free spins the plus button is forced non-interactable, whatever is requested.
        /// </summary>
        public void SetBetPlusButtonInteractableIfPossible(bool interactable)
        {
            if (LevelEngine.SlotStatsInfo.FreeSpins <= 0)
            {
                BetPlusButton.SetInteractable(interactable);
            }
            else
            {
                BetPlusButton.SetInteractable(false);
            }
        }



        /// <summary>
        /// Same rule as the plus button: free spins force it off.
        /// </summary>
        public void SetBetminusButtonInteractableIfPossible(bool interactable)
        {
            if (LevelEngine.SlotStatsInfo.FreeSpins <= 0)
            {
                BetMinusButton.interactable = interactable;
            }
            else
            {
                BetMinusButton.interactable = false;
            }
        }

        /// <summary>
        /// Both colored skins re-enable the background, since SetSkinNone turns it off.
        /// </summary>
        public void SetSkinGold()
        {
            Background.enabled = true;
            Background.sprite = ListaBotSkinGold;
        }

        public void SetSkinRed()
        {
            Background.enabled = true;
            Background.sprite = ListaBotSkinRed;
        }

        public void SetSkinNone()
        {
            Background.enabled = false;
        }


        /// <summary>
        /// Kills the win sequence so its callbacks cannot run against a destroyed bar.
        /// </summary>
        private void OnDestroy()
        {
            DOTween.Kill(TweensId);
        }

        /// <summary>
        /// TogglePause flips the paused state rather than setting it, so pausing here and resuming
        /// in OnEnable relies on Unity calling the two callbacks alternately.
        /// </summary>
        private void OnDisable()
        {
            DOTween.TogglePause(TweensId);
        }
        private void OnEnable()
        {
            DOTween.TogglePause(TweensId);
        }
    }
}
