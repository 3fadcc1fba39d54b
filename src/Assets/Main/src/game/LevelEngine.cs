/*
 * Drives one slot-machine level as an abstract Unity component that keeps the bet, the win totals
 * and the spin and auto-spin flags, while subclasses supply the reels, win evaluation and win
 * display through virtual hooks. Init reads the current slot definition and bet, and Spin charges
 * the bet or uses up a free spin before running the ProcessWin hooks. CalculateWin then shows the
 * win directly or plays a shaking big-win sequence that opens a win popup. Popup completion
 * callbacks resume auto-spin when IsWaitingToStartAutoSpin was set before the popup opened. The
 * signals let other components follow spin start, win, feature start or end, and spin end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app;
using Assets.Main.src.app.abs;
using Assets.Main.src.app.components;
using Assets.Main.src.app.components.ride;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.doubleWinCardsPopup;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.levleUpPopup;
using Assets.Main.src.game.common;
using static Assets.Main.src.game.common.WinPrototypes;
using Assets.Main.src.game.components;
using Assets.Main.src.game.components.simulator;
using Assets.Main.src.game.engines;
using Assets.Main.src.game.engines.sizzling;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Main.src.game {
    /// <summary>
    /// MonoBehaviour
    /// </summary>
    public abstract class LevelEngine : MonoBehaviour, IInspectable {
        /// <summary>
        /// Assigned in Awake, so it points at the most recently awakened engine.
        /// </summary>
        public static LevelEngine Instance;

        #region vracia data o vyhre 
        /// <summary>
        /// Payload of OnWin: CalculateWin fills it from TotalWin and TotalWinMultiplier, and uses
        /// Feature as the type when IsFeatureSpin is set.
        /// </summary>
        public struct WinInfo {
            public enum Type { Normal, Feature }
            public Type WinType;
            public long Win;
            public float WinMultilier;



            public WinInfo(long win, float winMultiplier, Type winType) {
                Win = win;
                WinMultilier = winMultiplier;
                WinType = winType;
            }
        }

        #endregion


        /// <summary>
        /// Spin dispatches FreeSpinStart when a free spin is available and NormalSpinStart
        /// otherwise.
        /// </summary>
        public enum SpinType { NormalSpinStart, FeaturedSpin, FreeSpinStart }


        /// <summary>
        /// Listeners are notified through these signals. OnSpinEnd fires from the base
        /// ShowWinCombinationsComplete.
        /// </summary>
        public Signal<SpinType> OnSpinStart = new Signal<SpinType>();
        public Signal OnFeatureStart = new Signal();
        public Signal<WinInfo> OnWin = new Signal<WinInfo>();
        public Signal OnFeatureEnd = new Signal();
        public Signal OnSpinEnd = new Signal();


        public ListaBotScript ListaBot;
        public HighlightLine2 HighlightLine;
        public LinesColors LinesColors;


        /// <summary>
        /// Rebuilt by DefineLines from the slot's line definition, and each entry is coloured by
        /// its index.
        /// </summary>
        public List<LineDefinitionVo> Lines = new List<LineDefinitionVo>();
        public WinPrototypes.SlotData SlotData;
        /// <summary>
        /// Indexed by reel column in GetValecItemScript and walked in full by StopWinAnimation.
        /// </summary>
        protected List<ValecScript> Cylinders;

        /// <summary>
        /// Bet must be an entry of BetInfo.BetListAll, because the bet buttons move by its index in
        /// that list. CurrentWin grows by TotalWin in BigWinComplete.
        /// </summary>
        public long Bet;
        public long CurrentWin;
        public long TotalWin;
        public float TotalWinMultiplier;

        public bool IsAutoSpin;
        /// <summary>
        /// IsWaitingToStartAutoSpin means auto-spin was paused for a popup and should resume when
        /// that popup reports completion.
        /// </summary>
        public bool IsWaitingToStartAutoSpin;
        protected bool IsSpinning;
        protected bool IsCountingWin;
        protected bool IsWin;
        /// <summary>
        /// Null when the integer multiplier does not call for a win popup. CalculateWin then shows
        /// combinations instead of the big-win sequence.
        /// </summary>
        protected Type WinPopupType;
        protected WinPrototypeVo LastPrototype;

        protected Sequence SpinSequence;
        protected Sequence WinAnimationSequence;

        /// <summary>
        /// Tag on every engine tween, so they can all be killed on destroy and paused or resumed
        /// together on disable and enable.
        /// </summary>
        public const string TweensId = "LevelEngineTweensId";
        public SlotsStatsVO SlotStatsInfo;
        public bool IsFeatureSpin;

        public const string ShakeAnimationId = "Shake2";

        #region settery

        protected LevelEngine() { }

        /// <summary>
        /// Requires LevelScreenView.Instance to already hold the current slot definition, because
        /// the slot's stats are loaded by its id here.
        /// </summary>
        protected virtual void Awake() {
            Instance = this;
            SlotStatsInfo = ProfileHelper.GetSlotsStats(LevelScreenView
                .Instance._CurrentSlotsDefinition._SlotId);
        }

        /// <summary>
        /// Unity message forwarded to a virtual hook, so subclasses can run per-frame logic without
        /// hiding this method.
        /// </summary>
        private void Update() { OnUpdate(); }

        private void LateUpdate() { OnLateUpdate(); }

        #endregion

        #region settup

        /// <summary>
        /// ListaBot must already be assigned through SetupListaBottom, because BetAutoPercent and
        /// RefreshButtons use it. SlotData has to be loaded before DefineLines reads its settings.
        /// </summary>
        public virtual void Init() {
            string slotId = LevelScreenView.Instance._CurrentSlotsDefinition._SlotId;
            ProfileHelper.ReportOpenSlot(slotId);
            Bet = ProfileHelper.GetLastUsedBet(slotId);

            string levelPrefabId = LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId;
            SlotData = WinPrototypes.Instance.SlotsData[levelPrefabId];

            // The start-of-game automatic bet runs at most once. The flag is cleared and saved
            // right after it is applied.
            if ( GameModel.Instance._GameState.CanAutoSetbetOnStart ) {
                BetAutoPercent(AllDefinitions.Economy.BET_PERCENT_ON_START,false);
                GameModel.Instance._GameState.CanAutoSetbetOnStart = false;
                GameModel.Instance.Save(false);
            }

            DefineLines();
            NaplnValce();
            InitValce(false);
            ListaTopScript.Instace.ShowExtraCurrency(slotId);

            RefreshButtons();
        }

        protected virtual void OnUpdate() {}

        protected virtual void OnLateUpdate() { }

        /// <summary>
        /// Puts the engine under the level screen at local zero and makes it the last sibling, so
        /// it draws above its earlier siblings. It returns itself so setup calls can be chained.
        /// </summary>
        public LevelEngine SetupOrderForLevelScreen(Transform levelScreenView) {
            transform.SetParent(levelScreenView, false);
            transform.localPosition = Vector3.zero;
            transform.SetAsLastSibling();
            return this;
        }

        /// <summary>
        /// Wires the bottom bar's bet and risk buttons to this engine and refreshes the win and bet
        /// displays. The win display shows 0 over 0.4.
        /// </summary>
        public LevelEngine SetupListaBottom(ListaBotScript listaBot) {
            ListaBot = listaBot;
            ListaBot.BetPlusButton.SIGNAL_CLICK.AddListener(BetPlusButtonClick);
            ListaBot.BetMinusButton.onClick.AddListener(BetMinusButtonClick);
            ListaBot.RiskButton.AddListenerOnClick(RiskButtonClick);
            ListaBot.RefreshWin(false, 0.4f);
            ListaBot.RefreshBet();
            ListaBot.SetSkinGold();
            return this;
        }
        #endregion


        #region   na skonci otocenia

        /// <summary>
        /// OnWin is dispatched before RefreshWinType picks the popup. Feature spins always take the
        /// plain path, which shows combinations and the risk button. A big win instead plays the
        /// shake and item animations at time 0 and opens the popup at 2.1, using the same class and
        /// multiplier lookup.
        /// </summary>
        protected virtual void CalculateWin() {
            OnWin.Dispatch(new WinInfo(TotalWin, TotalWinMultiplier, IsFeatureSpin ? WinInfo.Type.Feature : WinInfo.Type.Normal));


            RefreshWinType();
            if ( WinPopupType == null || IsFeatureSpin ) {
                ShowWinCombinations();
                PrepareRiskButton();
            }
            else {
                SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.MegaWinStart, false, 0f, 0.5f);
                float time = 0;
                WinAnimationSequence = DOTween.Sequence()
                    .SetId(TweensId)
                    .InsertCallback(time, () => {
                        AnimationHelper.PlayAnimation(gameObject, ShakeAnimationId);
                    })
                    .InsertCallback(time, ShowBigWinAnimationsOnItems);
                time += 2.1f;

                // Passing IsAutoSpin stops auto-spin but records whether it was running, so the
                // popup's completion can restart it.
                StopAutoSpin(IsAutoSpin);
                WinAnimationSequence.InsertCallback(time, () => {
                    ScreenHolder.Instance.ShowScreen(AllDefinitions.Economy.GetWinPopup(GetType(), (int)TotalWinMultiplier));
                });
            }

        }

        /// <summary>
        /// Hook called at the start of the big-win sequence, alongside the shake animation.
        /// </summary>
        protected virtual void ShowBigWinAnimationsOnItems() { }
        #region soundtrack

        /// <summary>
        /// Default in-game music. Subclasses can return a level-specific clip.
        /// </summary>
        public virtual AudioClip GetSoundtrack() {
            return SoundModel.Instance.Soundtrack.SoundtrackIngame;
        }

        #endregion

        #region INITOBJEKTY

        /// <summary>
        /// Reel-filling hook that Init calls before InitValce.
        /// </summary>
        protected virtual void NaplnValce() {
        }

        /// <summary>
        /// Init calls this with false.
        /// </summary>
        protected virtual void InitValce(bool isGeneratorMode = false) {
        }

        #endregion
        #endregion

        #region akcie - click

        /// <summary>
        /// Base behaviour only prepares a spin: in auto-test mode it sets the bet from a test
        /// percentage of credits, resets the time scale and stops all sound groups.
        /// </summary>
        public virtual void SpinButtonClick() {
            if ( LevelEngineBoss.Instance.IS_AUTO_TEST_MODE ) {
                BetAutoPercent(LevelEngineBoss.Instance._testPercStavka, false);
            }

            RefreshTimeScale();

            SoundModelNew.Instance.StopAllGroups();
		}

        public void OnFeatureGameStart() {
            OnFeatureStart.Dispatch();
        }

        public void OnFeatureGameEnd() {
            OnFeatureEnd.Dispatch();
        }

        public virtual void SpinBeforeProcessWin() { }
            
        public virtual void SpinAfterProcessWin() { }

        /// <summary>
        /// Free spins take priority over credits. A free spin disables the ride and consumes one
        /// spin before dispatching FreeSpinStart. Otherwise, with too few credits (for example 500
        /// against a Bet of 1000), it stops auto-spin, triggers the no-credits action and returns
        /// false without spinning.
        /// </summary>
        public virtual bool Spin() {
            bool isFreeSpin = ProfileHelper.FreeSpinsHasAny(SlotStatsInfo.SlotId);
            if ( isFreeSpin ) {
                RideControler.DisableRide = true;
                ProfileHelper.FreeSpinsSpinPress(SlotStatsInfo.SlotId);
                OnSpinStart.Dispatch(SpinType.FreeSpinStart);
            } else {

                if ( ProfileHelper.GetSoftCurrency() < Bet ) {
                    StopAutoSpin();
                    GameActionListenerManager.Instance.ActionNoCredits();
                    return false;
                }

                OnSpinStart.Dispatch(SpinType.NormalSpinStart);
            }

            ProcessSpin(SlotStatsInfo.SlotId, isFreeSpin);

            // Re-enabled after ProcessSpin in both paths, so the ride stays off only during a free
            // spin's processing.
            RideControler.DisableRide = false;

            return true;
        }

        /// <summary>
        /// The outcome is produced by the hooks and ProcessWin before the bet is charged and
        /// reported in AddProfileStats.
        /// </summary>
        private void ProcessSpin(string slotId, bool isFreeSpin) {
            IsSpinning = true;

            SpinBeforeProcessWin();
            ProcessWin();
            SpinAfterProcessWin();

            // Free spins use the stored free-spin bet for stats and experience, but
            // AddProfileStats charges them nothing.
            long bet = isFreeSpin ? SlotStatsInfo.FreeSpinBet : Bet;
            AddProfileStats(slotId, bet, isFreeSpin);
        }

        /// <summary>
        /// The spin start is reported with the balance before the deduction. Experience is derived
        /// from the bet, and the soft currency then changes by -bet, or by 0 for a free spin.
        /// </summary>
        private void AddProfileStats(string slotId, long bet, bool isFreeSpin) {
            AnalyticsWrapper.ReportSpinStart(ProfileHelper.GetSoftCurrency(), bet, IsAutoSpin);

            ProfileHelper.ConvertSoftCurrency(bet, LevelScreenView
                    .Instance._CurrentSlotsDefinition._CurrencyId);

            ProfileHelper.AddExperience(ProfileHelper.GetRewardExperienceByBet(bet), "Levels/JokerStrong");

            long spend = isFreeSpin ? 0 : -bet;
            ProfileHelper.AddSoftCurrency(spend, "SLOT_SPIN",false,0.4f);

            ProfileHelper.ReportSpin(slotId);
        }

        /// <summary>
        /// Win-evaluation hook that runs between SpinBeforeProcessWin and SpinAfterProcessWin.
        /// </summary>
        public virtual void ProcessWin() {
		}

        /// <summary>
        /// The multiplier is truncated by the int cast, so 7.9 looks up the popup for 7.
        /// </summary>
        protected virtual void RefreshWinType() {
            LevelEngineBoss.Instance.AddSpinLog(Bet, TotalWin);

            WinPopupType = AllDefinitions.Economy.GetWinPopup(GetType(), (int)TotalWinMultiplier);
        }

        /// <summary>
        /// Clears the pending win and re-enables the bet buttons. If the win animation is still
        /// running, it is killed and the completion path runs with true, so OnSpinEnd still fires.
        /// While auto-spin is on, the next spin starts immediately.
        /// </summary>
        protected virtual void CollectWin() {
            IsWin = false;
            ListaBot.SetBetPlusButtonInteractableIfPossible(true);
            ListaBot.SetBetminusButtonInteractableIfPossible(true);
            RefreshButtons();
            if ( !WinAnimationSequence.IsNullOrDestroyed() && !WinAnimationSequence.IsComplete() ) {
                WinAnimationSequence.Kill();
                ShowWinCombinationsComplete(true);
            }
            if ( IsAutoSpin || IsWaitingToStartAutoSpin ) {
                ListaBot.SpinButtonScript.SetState(SpinButtonState.AutoPlayActive);
            } else {
                ListaBot.SpinButtonScript.SetState(SpinButtonState.AutoplayNotActive);
            }


            if (IsAutoSpin) {
                SpinButtonClick();
            }
        }

        /// <summary>
        /// Stops auto-spin without scheduling a resume. While a win is being counted, the button
        /// switches to 3× speed instead. With a win pending, it locks the risk and spin buttons,
        /// stops the collect-or-gamble sound and opens the double-up cards popup.
        /// </summary>
        protected virtual void RiskButtonClick() {
            StopAutoSpin(false);
            if ( IsCountingWin ) {
                RefreshTimeScale(true);
            }
            else if ( IsWin ) {
                LevelScreenView.Instance.PlaySoundTrack();
                SoundManager.StopSFXObject(ListaBot.RiskButton.gameObject);
                ListaBot.RiskButton.SetInteractableRiskButton(false);
                ListaBot.SpinButtonScript.SpinButton.interactable = false;
                ListaBot.RiskButton.CanBlink = false;
                ScreenHolder.Instance.ShowScreen<DoubleWinCardsPopup>();
            }
        }

        /// <summary>
        /// The bottom bar applies the maximum bet, and the buttons are then refreshed.
        /// </summary>
        public virtual void SetMaxBet() {
            ListaBot.SetMaxBet();
            RefreshButtons();
        }

        /// <summary>
        /// On an inactive object it reports an exception and stops instead of spinning. When the
        /// spin button is not interactable it only marks auto-spin as active, and CollectWin then
        /// starts the spin once the current win is collected.
        /// </summary>
        public virtual void StartAutoSpin() {
            if ( !isActiveAndEnabled ) {
                AnalyticsWrapper.TrackException(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name
                                                                          + "/ spin na neaktivnom objekte: "
                                                                          + LevelScreenView
                                                                              .Instance
                                                                              ._CurrentSlotsDefinition
                                                                              ._LevelPrefabId);

                StopAutoSpin(false);
                return;
            }

            IsWaitingToStartAutoSpin = false;
            if ( ListaBot.SpinButtonScript.SpinButton.interactable ) {
                IsAutoSpin = true;
                ListaBot.SpinButtonScript.SetState(SpinButtonState.AutoPlayActive);
                SpinButtonClick();
            }
            else {
                IsAutoSpin = true;
                ListaBot.SpinButtonScript.SetState(SpinButtonState.AutoPlayActive);
            }
        }


        /// <summary>
        /// The argument is stored as the waiting flag even when auto-spin was not running. The
        /// button shows collect when a plain win is pending, shows auto-play while a resume is
        /// waiting, and shows idle otherwise. The time scale is reset in every case.
        /// </summary>
        public virtual void StopAutoSpin(bool autoStartAfterAction = false) {
            IsWaitingToStartAutoSpin = autoStartAfterAction;
            if ( IsAutoSpin ) {
                IsAutoSpin = false;
                if ( GetStopAutoSpinStateCollectCondition() ) {
                    ListaBot.SpinButtonScript.SetState(SpinButtonState.AutoplayNotActiveCollectG);
                } else if ( IsWaitingToStartAutoSpin ) {
                    ListaBot.SpinButtonScript.SetState(SpinButtonState.AutoPlayActive);
                } else {
                    ListaBot.SpinButtonScript.SetState(SpinButtonState.AutoplayNotActive);
                }

                RefreshButtons();
            }

            RefreshTimeScale();
        }

        /// <summary>
        /// True when a win is pending that has no big-win popup, so the button should offer to
        /// collect it.
        /// </summary>
        protected virtual bool GetStopAutoSpinStateCollectCondition() {
            return IsWin && WinPopupType == null;
        }
        /// <summary>
        /// Completion callback for the building-unlock popup, which either resumes auto-spin or
        /// stops it.
        /// </summary>
        public void LevelUpUnlockBuildingComplete() {
            if ( IsWaitingToStartAutoSpin ) {
                StartAutoSpin();
            } else {
                StopAutoSpin();
            }
        }

        /// <summary>
        /// Looks for buildings unlocked between the first and last level of the latest level-up. If
        /// there are any, it keeps the waiting flag and shows the unlock popup. Otherwise it
        /// resumes auto-spin if a resume was waiting.
        /// </summary>
        public void LevelUpUnlockSlotComplete() {
            int startLevel = ProfileHelper.LastLevelUpInfo.FirstLevel;
            int lastLevel = ProfileHelper.LastLevelUpInfo.LastLevel;
            List<BuildingDefinition> newUnlockeBuilding = BuildingFactory.GetUnlockedBuildings(startLevel, lastLevel, true, true);

            if ( newUnlockeBuilding.Count > 0 ) {
                StopAutoSpin(IsWaitingToStartAutoSpin);
                ScreenHolder.Instance.ShowScreen<LevelUpUnlockBuildingView>(popup => {
                    popup.SetParams(newUnlockeBuilding);
                });
            } else {
                if ( IsWaitingToStartAutoSpin ) {
                    StartAutoSpin();
                }
            }
        }
        /// <summary>
        /// Adds TotalWin to CurrentWin and counts the win display over 2. With a win pending it
        /// shows collect, loops the collect-or-gamble sound (except on SizzlingEngine) and lets the
        /// risk button blink. A waiting auto-spin is only re-flagged here, and the next spin starts
        /// from CollectWin.
        /// </summary>
        public virtual void BigWinComplete() {
            CurrentWin += TotalWin;
            ListaBot.RefreshWin(true, 2f);
            IsCountingWin = false;
            PrepareRiskButton();
            if ( IsWin ) {
                ListaBot.SpinButtonScript.SetState(SpinButtonState.AutoplayNotActiveCollectG);
                if ( GetType() != typeof(SizzlingEngine) ) {
                    SoundManager.PlaySFX(ListaBot.RiskButton.gameObject,
                                         SoundModel.Instance.SlotRiskGame.CollectOrGamble, true, 0f, float.MaxValue, float.MaxValue);
                }

                ListaBot.RiskButton.CanBlink = true;
            }

            ShowWinCombinations();

            // Test mode schedules StartAutoSpin through CallBackManager with a delay argument of 2
            // instead of using the waiting flag.
            if ( LevelEngineBoss.Instance.IS_AUTO_TEST_MODE ) {
                CallBackManager.Instance.AddCallBack(2, StartAutoSpin);
            }
            else if ( IsWaitingToStartAutoSpin ) {
                IsWaitingToStartAutoSpin = false;
                IsAutoSpin = true;
                ListaBot.SpinButtonScript.SetState(SpinButtonState.AutoPlayActive);
                RefreshTimeScale();
            }
        }

        /// <summary>
        /// With a win pending, it shows the risk button, and the spin button switches to collect
        /// only when auto-spin is off.
        /// </summary>
        protected virtual void PrepareRiskButton() {
            if ( IsWin ) {
                if ( !IsAutoSpin ) {
                    ListaBot.SpinButtonScript.SetState(SpinButtonState.AutoplayNotActiveCollectG);
                }

                ListaBot.RiskButton.SetActiveRiskButton(true);
            }
        }

        protected virtual void OnValecSpinComplete(ValecScript valec) {}

        protected virtual void ShowWinCombinations() {
        }

        /// <summary>
        /// The argument is true when the win animation was cut short, as in CollectWin and
        /// StopWinAnimation. The base version only dispatches OnSpinEnd.
        /// </summary>
        protected virtual void ShowWinCombinationsComplete(bool winAnimationSequenceWasKilled = false) {
            OnSpinEnd.Dispatch();
        }

        /// <summary>
        /// After the double-up game the win display is refreshed, the spin button becomes usable
        /// again and the win animation plays.
        /// </summary>
        public virtual void DoubleUpComplete() {
            ListaBot.RefreshWin(false, 0.4f);
            ListaBot.SpinButtonScript.SpinButton.interactable = true;
            ListaBot.ShowWinAnimation();

        }

        /// <summary>
        /// Popups are checked before collecting. CollectWin spins again while IsAutoSpin is set, so
        /// a popup shown here pauses auto-spin first.
        /// </summary>
        public virtual void ShowWinAnimationComplete(long lastWinCredits) {
            AfterWinSpinActions(lastWinCredits);
            CollectWin();
        }

        public virtual void RateUsComplete() {
            if ( IsWaitingToStartAutoSpin ) {
                StartAutoSpin();
            }
        }
        /// <summary>
        /// At most one popup is shown, in this order: level-up, full piggy bank, then rate-us,
        /// which is offered only after a positive win. The first one shown ends the checks.
        /// </summary>
        protected virtual void AfterWinSpinActions(long lastWinCredits) {
            if ( TryShowLevelUp() ) {
                return;
            }

            if ( TryShowPiggyBankFull() ) {
                StopAutoSpin(IsAutoSpin);
                return;
            }

            if ( lastWinCredits > 0 && RateUsMediator.Instance.TryShowRateDialog() ) {
                StopAutoSpin(IsAutoSpin);
                return;
            }
        }

        /// <summary>
        /// Spin-end analytics are always reported. The level-up and piggy-bank checks run only when
        /// no win has been accumulated.
        /// </summary>
        protected virtual void AfterEverySpinActions(bool isFeatureSpin, bool featuregameEnd, bool winAnimationSequenceWasKilled) {
            ReportEverySpinAction(isFeatureSpin, featuregameEnd, winAnimationSequenceWasKilled);
            if ( CurrentWin <= 0 ) {
                if ( TryShowLevelUp() ) {
                    return;
                }

                if ( TryShowPiggyBankFull() ) {
                    StopAutoSpin(IsAutoSpin);
                    return;
                }
            }
        }

        /// <summary>
        /// Feature spins are reported only when the feature game ends. When the win animation was
        /// killed, TotalWin is subtracted from the reported balance: with a balance of 10,000 and
        /// TotalWin of 2,000 it reports 8,000.
        /// </summary>
        protected virtual void ReportEverySpinAction(bool isFeatureSpin, bool featuregameEnd, bool winAnimationSequenceWasKilled) {
            if ( !isFeatureSpin || featuregameEnd ) {
                if ( winAnimationSequenceWasKilled ) {
                    AnalyticsWrapper.ReportSpinEnd(ProfileHelper.GetSoftCurrency() - TotalWin, TotalWin,
                        TotalWinMultiplier, featuregameEnd);
                }
                else {
                    AnalyticsWrapper.ReportSpinEnd(ProfileHelper.GetSoftCurrency(), TotalWin, TotalWinMultiplier,
                       featuregameEnd);
                }
            }
        }

        /// <summary>
        /// The waiting-offer flag is cleared only when the dialog was actually shown, so a failed
        /// attempt is retried on a later spin.
        /// </summary>
        protected virtual bool TryShowPiggyBankFull() {
            bool dialogWasShowned = false;
            if ( PiggyBankHelper._isWaitingToShowOffer ) {
                dialogWasShowned = GameActionListenerManager.Instance.ActionPigyFull();
            }

            if ( dialogWasShowned ) {
                PiggyBankHelper._isWaitingToShowOffer = false;
            }

            return dialogWasShowned;
        }

        /// <summary>
        /// Completion callback for the piggy-bank popup. Without a waiting resume, the spin button
        /// returns to idle.
        /// </summary>
        public void PiggyClosedComplete() {
            if ( IsWaitingToStartAutoSpin ) {
                StartAutoSpin();
            } else {
                ListaBot.SpinButtonScript.SetState(SpinButtonState.AutoplayNotActive);
            }
        }


        /// <summary>
        /// Acts only on a pending level-up with no uncollected win. A quiet level-up after the
        /// first one this session only animates the reward and returns false. The pending flag is
        /// cleared in both cases, so each level-up is handled once.
        /// </summary>
        protected virtual bool TryShowLevelUp() {
            bool dialogWasShowned = false;
            if ( ProfileHelper.LastLevelUpInfo.IsLevelUp && CurrentWin <= 0 ) {
                if (ProfileHelper.LastLevelUpInfo.IsQuietLevelUp && !ProfileHelper.LastLevelUpInfo.IsFirstLevelUpThisSession ) {
                    ListaTopScript.Instace.AnimateLevelUpReward();
                } else {
                    StopAutoSpin(IsAutoSpin);
                    ScreenHolder.Instance.ShowScreen<LevelUpPopupView>();
                    dialogWasShowned = true;
                }

                ProfileHelper.LastLevelUpInfo.IsLevelUp = false;
            }

            return dialogWasShowned;
        }

        /// <summary>
        /// In test mode auto-spin restarts directly. Otherwise, if the level-up completion opens
        /// another popup, the waiting flag is kept for that popup's callback.
        /// </summary>
        public void LevelUpComplete() {
            if ( LevelEngineBoss.Instance.IS_AUTO_TEST_MODE ) {
                StartAutoSpin();
                return;
            }

            int startLevel = ProfileHelper.LastLevelUpInfo.FirstLevel;
            int lastLevel = ProfileHelper.LastLevelUpInfo.LastLevel;
            bool waitingForOtherPopup =  GameActionListenerManager.Instance.ActionLevelUpComplete(startLevel, lastLevel);
            if ( waitingForOtherPopup ) {
                StopAutoSpin(IsWaitingToStartAutoSpin);
                return;
            }

            if ( IsWaitingToStartAutoSpin ) {
                StartAutoSpin();
            }

        }
        /// <summary>
        /// Hook for a jackpot's credits and free spins. The base version does nothing.
        /// </summary>
        public virtual void JackpotWinComplete(long winCredits, int winFreeSpins) { }

        public virtual bool IsBusy() {
            return IsSpinning || IsWin;
        }

        /// <summary>
        /// Bet and navigation buttons are locked while spinning, while auto-spinning or while a win
        /// is pending.
        /// </summary>
        protected virtual bool GetIsButtonsDisabled() {
            return IsSpinning || IsAutoSpin || IsWin;
        }
        /// <summary>
        /// Plus is enabled while Bet sits before MaxSuperBet in BetListAll, and minus while it sits
        /// after MinBet. With the list [100, 200, 500, 1000], limits 100 and 1000, and a Bet of 500
        /// (index 2), both are enabled.
        /// </summary>
        public virtual void RefreshButtons() {
            ListaBot.RefreshBet();
            if ( GetIsButtonsDisabled() ) {
                ListaTopScript.Instace.BackButton.interactable = false;
                ListaTopScript.Instace.MenuButton.interactable = false;
                ListaTopScript.Instace.CityButton.interactable = false;
                ListaBot.SetBetPlusButtonInteractableIfPossible(false);
                ListaBot.SetBetminusButtonInteractableIfPossible(false);
                ListaBot.InfoButton.interactable = false;
            } else {
                ListaTopScript.Instace.BackButton.interactable = true;
                ListaTopScript.Instace.MenuButton.interactable = true;
                ListaTopScript.Instace.CityButton.interactable = true;
                ListaBot.SetBetPlusButtonInteractableIfPossible(ProfileHelper.BetInfo.BetListAll.IndexOf(Bet) < ProfileHelper.BetInfo.BetListAll.IndexOf(ProfileHelper.BetInfo.MaxSuperBet));
                ListaBot.SetBetminusButtonInteractableIfPossible(ProfileHelper.BetInfo.BetListAll.IndexOf(Bet) > ProfileHelper.BetInfo.BetListAll.IndexOf(ProfileHelper.BetInfo.MinBet));
                ListaBot.InfoButton.interactable = true;
            }
        }

        /// <summary>
        /// Wraps around: at or below MinBet it jumps to MaxSuperBet, otherwise it steps to the
        /// previous list entry (500 becomes 200 in the list above). The choice is saved as the
        /// current selected bet.
        /// </summary>
        public virtual void BetMinusButtonClick() {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            StopAutoSpin(false);
            if ( Bet <= ProfileHelper.BetInfo.MinBet ) {
                Bet = ProfileHelper.BetInfo.MaxSuperBet;
            } else {
                Bet = ProfileHelper.BetInfo.BetListAll[ProfileHelper.BetInfo.BetListAll.IndexOf(Bet) - 1];
            }

            GameModel.Instance._GameState.CurrentSelectedBet = Bet;
            GameModel.Instance.Save(false);
            RefreshButtons();
        }

        /// <summary>
        /// Wraps around: at or above MaxSuperBet it jumps to MinBet, otherwise it steps to the next
        /// list entry.
        /// </summary>
        public virtual void BetPlusButtonClick() {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            ListaBot.BetPlusButton.HideNewBetUnlocked();

            StopAutoSpin(false);
            if ( Bet >= ProfileHelper.BetInfo.MaxSuperBet ) {
                Bet = ProfileHelper.BetInfo.MinBet;
            } else {
                Bet = ProfileHelper.BetInfo.BetListAll[ProfileHelper.BetInfo.BetListAll.IndexOf(Bet) + 1];
            }

            GameModel.Instance._GameState.CurrentSelectedBet = Bet;
            GameModel.Instance.Save(false);
            RefreshButtons();
        }

        /// <summary>
        /// Fast mode runs at 3× the boss multiplier, and every other case runs at 1×.
        /// </summary>
        public void RefreshTimeScale(bool isFastMode = false) {
            if ( isFastMode ) {
                Time.timeScale = 3f * LevelEngineBoss.Instance._timeScaleMultiplier;
            } else {
                if ( IsAutoSpin ) {
                    Time.timeScale = 1f * LevelEngineBoss.Instance._timeScaleMultiplier;

                } else {
                    Time.timeScale = 1f * LevelEngineBoss.Instance._timeScaleMultiplier;
                }
            }
        }

        #endregion

        /// <summary>
        /// Kills every tween tagged with TweensId when the engine is destroyed.
        /// </summary>
        private void OnDestroy() {
            DOTween.Kill(TweensId);
        }

        /// <summary>
        /// TogglePause flips the paused state of the tagged tweens, so disabling pauses them and
        /// the matching OnEnable resumes them.
        /// </summary>
        private void OnDisable() {
            DOTween.TogglePause(TweensId);
        }

        private void OnEnable() {
            DOTween.TogglePause(TweensId);
        }

        /// <summary>
        /// Line shapes come from the slot's line definition and reel count. Colours are taken by
        /// index from LinesColors only when its definition matches, so Value needs at least one
        /// entry per line. Otherwise an error is logged and every line is white.
        /// </summary>
        protected virtual void DefineLines() {
            Lines = LineDefinitions.GetLineDefinition(SlotData.SlotStettings.LineDefinition,
                SlotData.SlotStettings.Size.x);

            if ( SlotData.SlotStettings.LineDefinition == LinesColors.Definiton ) {
                for ( int i = 0; i < Lines.Count; i++ ) {
                    Lines[i].Color = LinesColors.Value[i];
                }
            } else {
                Debug.LogError("Wrong definition of line colors");
                for ( int i = 0; i < Lines.Count; i++ ) {
                    Lines[i].Color = Color.white;
                }
            }
        }

        /// <summary>
        /// Targets a share of the balance truncated to a whole number. It picks the nearest entry
        /// of BetListByLevel, and on a tie the later entry wins. That entry is clamped to
        /// MinBet..MaxBet. For example, 20,000 credits at 0.05 gives 1,000, which is picked from
        /// [500, 1000, 2000]. With onlyIncrease set, a bet that is not higher is ignored.
        /// </summary>
        public void BetAutoPercent(float creditPercent, bool onlyIncrease = false) {
            ListaBot.BetPlusButton.HideNewBetUnlocked();
            var percent = (long)(ProfileHelper.GetSoftCurrency() * creditPercent);
            long maxTemp = ProfileHelper.BetInfo.MaxBet;
            long minTemp = ProfileHelper.BetInfo.MinBet;

            long closest = ProfileHelper.BetInfo.BetListByLevel.Aggregate((x, y) => Math.Abs(x - percent) < Math.Abs(y - percent) ? x : y);
            if ( onlyIncrease && closest <= Bet ) {
                return;
            }

            if ( closest <= minTemp ) {
                Bet = minTemp;
            } else if ( closest >= maxTemp ) {
                Bet = maxTemp;
            } else {
                Bet = closest;
            }

            GameModel.Instance._GameState.CurrentSelectedBet = Bet;
            GameModel.Instance.Save(false);
            ListaBot.RefreshBet();
            RefreshButtons();
        }

        /// <summary>
        /// Reads the component on reel x at row y, which is stored at item index y + 1.
        /// </summary>
        protected T GetValecItemScript<T>(Vector2Int position) {
            return Cylinders[position.x]._valecItems[position.y + 1].Item.GetComponent<T>();
        }

        /// <summary>
        /// Stops the sequence and every item animation on all reels, then runs the completion path
        /// as if the animation had been killed.
        /// </summary>
        protected void StopWinAnimation() {
            if ( WinAnimationSequence != null ) {
                WinAnimationSequence.Kill();
            }

            foreach ( var valec in Cylinders ) {
                foreach ( var item in valec._valecItems ) {
                    item.StopAnimation();
                }
            }
            ShowWinCombinationsComplete(true);
        }
    }

    /// <summary>
    /// Serialized line-colour table. DefineLines uses it only when Definiton equals the slot's line
    /// definition, and it reads one colour from Value per line index.
    /// </summary>
    [System.Serializable]
    public class LinesColors
    {
        public ELinesDefinitions Definiton;
        public LineColorsType Type;
        public bool Foldout;
        public Color[] Value = new Color[] { };
    }
}
