/*
 * Runs one roulette table screen. It wires the wheel, bet handling, chips, table and quest parts
 * together, then drives each round from the spin button to payout. A spin takes the staged total
 * bet, gets the result number from rouletteAI up front, charges the player and fires quest
 * signals, slides the UI out, and spins the wheel to that number. The wheel's end callback shows
 * the number overlay, slides the UI back and picks how to present the win. betOperations is handed
 * a callback into AfterWinSpinActions, which leads to quest processing, the next autoplay round or
 * end-of-round popups. Round tweens are tagged with TweensId, so the next spin can complete them
 * and OnDisable can kill them.
 */
using System.Collections.Generic;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.paytablePopup;
using Assets.Main.src.app.screens.roullete.quest.system;
using Assets.Main.src.app.screens.winPopup;
using DG.Tweening;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using Assets.Main.src.app.components;
using Assets.Main.src.app.components.ride;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.levleUpPopup;
using Assets.Main.src.app.utils;
using Assets.Main.src.game;

namespace Assets.Main.src.app.screens.roullete
{
    public class RouletteEngine : LevelEngine
    {
        /// <summary>
        /// Casts the base Instance with `as`, so it is null when the active level engine is not a
        /// roulette.
        /// </summary>
        public static RouletteEngine Roulette => Instance as RouletteEngine;

        /// <summary>
        /// RouletteInit reads this to choose the bets save key and to start the quest system, then
        /// resets it to false, so a true value affects only one initialisation.
        /// </summary>
        public static bool IsLiveOps;

        /// <summary>
        /// Local-storage keys for the last-bets history. Live-ops tables use their own key, so
        /// their history stays apart from the normal table's.
        /// </summary>
        private const string LastBetsSaveId = "RouletteEngineLastBetsSaveId";
        private const string LastBetsSaveIdLiveOps = "RouletteEngineLastBetsSaveIdLiveOps";

        private bool m_IsMouseEventsDisabled;
        /// <summary>
        /// Besides blocking table input through IsBusy and GetIsButtonsDisabled, the setter puts
        /// the top bar buttons in the opposite state. For example, true during a spin makes them
        /// non-interactable.
        /// </summary>
        public bool IsMouseEventsDisabled
        {
            get{ return m_IsMouseEventsDisabled; }
            set
            {
                m_IsMouseEventsDisabled = value;
                ListaTopScript.Instace.SetButtonsInteractable(!value);
            }
        }
        
        [Header("Settings")]
        [Space]
        [SerializeField] private List<RouletteBallAndWheelSettingsSO> ballMovementSettings;
        [Space]
        [SerializeField] private LastNumbers lastNumbers;
        [Space]
        public RouletteAI rouletteAI;
        [Space]
        public BetOperations betOperations;
        [Space]
        public ChipsConfig chipsConfig;

        [Header("Defaults")]
        public RectTransform table;
        [SerializeField] private RouletteTableGenerator rouletteTableGenerator;
        
        [SerializeField] private RouletteWheel rouletteWheel;
        [SerializeField] private RectTransform rouletteWheelBackground;
        
        [SerializeField] private RectTransform gameView;

        [SerializeField] private RectTransform footer;

        [SerializeField] private SaveMouseDown spinButtonSaveMouseDown;
        [SerializeField] private Image spinButtonImage;
        [SerializeField] private Text spinButtonText;
        [SerializeField] private Text spinButtonSmallText;
        [SerializeField] private Sprite spinButtonNormal;
        [SerializeField] private Sprite spinButtonAutospin;
        
        [SerializeField] private Button infoButton;
        [SerializeField] private Button revertButton;
        [SerializeField] private Button lastBetButton;
        [SerializeField] private Button clearButton;
        [SerializeField] private Button skipButton;
        
        [SerializeField] private Image numberWheelOverlay;
        [SerializeField] private Sprite wheelOverlayRed;
        [SerializeField] private Sprite wheelOverlayBlack;
        [SerializeField] private Sprite wheelOverlayGreen;
        [SerializeField] private Text numberWheelOverlayValue;

        [SerializeField] private RouletteWinPopup rouletteWinPopup;

        /// <summary>
        /// One entry per highlighted number. ShowBestNumbers indexes the AI's sorted list with the
        /// same index, so that list must hold at least this many entries.
        /// </summary>
        [SerializeField] private BestNumberTemplate[] bestWinNumbers;
        
        public RouletteQuestSystem rouletteQuestSystem;
        [SerializeField] private RectTransform questSystemTemplate;
        [SerializeField] private Image tableBg;
        /// <summary>
        /// Put onto tableBg by InitQuestSystem when the quest system is initialised.
        /// </summary>
        [SerializeField] private Sprite blueTableBg;
        
        /// <summary>
        /// Autoplay state. StartAutoSpin and StopAutoSpin return early on a repeated call, so the
        /// button texts and sprite change only on a real switch.
        /// </summary>
        private bool isAutoSpin;

        /// <summary>
        /// Quest-facing signals sent by QuestSystemProcessEvents when a spin starts, before the
        /// wheel turns. Each onWin signal fires once per winning bet place of that kind.
        /// </summary>
        public Signal onStartSpinEvent = new Signal();
        public Signal<long> onStartSpinTotalWinEvent = new Signal<long>();
        public Signal<long> onStartSpinBetEvent = new Signal<long>();
        public Signal onWinColor = new Signal();
        public Signal onWinEvenOdd = new Signal();
        public Signal onWinHighLow = new Signal();
        public Signal onWinRow = new Signal();
        public Signal onWinThird = new Signal();
        public Signal onWinNumber = new Signal();

        /// <summary>
        /// Moves the top bar above its sibling UI and locks its buttons for 1.5 s. This sequence
        /// has no TweensId, so OnDisable's kill does not cancel the re-enable.
        /// </summary>
        private void OnEnable()
        {
            ListaTopScript.Instace.transform.SetAsLastSibling();
            ListaTopScript.Instace.SetButtonsInteractable(false);
            DOTween.Sequence().AppendInterval(1.5f).OnComplete(() =>
            {
                ListaTopScript.Instace.SetButtonsInteractable(true); 
            });
        }

        /// <summary>
        /// betOperations gets its per-frame tick from here.
        /// </summary>
        private void Update()
        {
            betOperations.Update();
        }

        /// <summary>
        /// Overridden with an empty body, so calls to it on this engine do nothing.
        /// </summary>
        protected override void NaplnValce()
        {
        }

        /// <summary>
        /// Hides the base bottom bar in favour of the roulette footer, initialises everything, then
        /// unlocks input. DisableSpinOnBackButtonClick is set true here and cleared in OnDisable.
        /// </summary>
        protected override void InitValce(bool isGeneratorMode = false)
        {
            ListaTopScript.Instace.DisableSpinOnBackButtonClick = true;
            
            ListaBot.gameObject.SetActive(false);
            footer.SetAsLastSibling();
            footer.gameObject.SetActive(true);
            
            RouletteInit();
            
            IsMouseEventsDisabled = false;
        }
        
        /// <summary>
        /// Busy if the base class reports busy, or while mouse events are disabled for a spin
        /// round.
        /// </summary>
        public override bool IsBusy()
        {
            if (base.IsBusy())
            {
                return true;
            }

            return IsMouseEventsDisabled;
        }

        protected override bool GetIsButtonsDisabled()
        {
            if (base.GetIsButtonsDisabled())
            {
                return true;
            }

            return IsMouseEventsDisabled;
        }

        /// <summary>
        /// Order matters where one part is passed to another: betOperations is initialised before
        /// chipsConfig and the table generator, which both receive it. The spin button gets three
        /// listeners: a click spins, a 1.25 s hold starts autoplay, and any press stops a running
        /// autoplay. Revert and clear start disabled, and last-bet is enabled only if the loaded
        /// history is non-empty.
        /// </summary>
        private void RouletteInit()
        {
            rouletteWheel.Init(ballMovementSettings, OnSpinEndCallback);
            
            // The lambda reads TotalWin when it runs, not at init, so it passes the latest round's
            // win.
            betOperations.Init(this, chipsConfig, revertButton, clearButton, skipButton, () =>
                AfterWinSpinActions(TotalWin)
            );
            chipsConfig.Init(betOperations);

            lastNumbers.Init();
            
            rouletteTableGenerator.GenerateTable(betOperations);
            
            infoButton.onClick.AddListener(PaytableButtonClick);
            
            spinButtonSaveMouseDown.SetHoldTime(1.25f);
            spinButtonSaveMouseDown.CLICK.AddListener(SpinButtonClick);
            spinButtonSaveMouseDown.HOLD.AddListener(StartAutoSpin);
            spinButtonSaveMouseDown.DOWN.AddListener(() => StopAutoSpin());

            revertButton.onClick.AddListener(betOperations.Revert);
            lastBetButton.onClick.AddListener(betOperations.LoadLastBets);
            clearButton.onClick.AddListener(betOperations.ClearBetsButtonClick);
            
            rouletteWinPopup.Init();
            
            ResetNumberWheelOverlay();

            questSystemTemplate.gameObject.SetActive(false);
            
            // Must run before lastBetButton.interactable is set below, because that depends on the
            // loaded count.
            betOperations.LoadLocalStorageSaveBetsHistory(IsLiveOps ? LastBetsSaveIdLiveOps : LastBetsSaveId);

            if (IsLiveOps)
            {
                // Quest data is looked up by the current slot id. IsLiveOps is then cleared, so
                // the next initialisation is a plain table.
                InitQuestSystem(RouletteDefinitions.GetQuestSystemData(LevelScreenView.Instance._CurrentSlotsDefinition._SlotId));
                IsLiveOps = false;
            }

            revertButton.interactable = false;
            lastBetButton.interactable = betOperations.GetCountOfLastBets() != 0;
            clearButton.interactable = false;
        }

        /// <summary>
        /// Swaps in the blue table background and shows the quest panel. After 0.1 s it runs
        /// ResetUI, which moves the wheel, chips icon and last numbers to their quest-layout
        /// positions.
        /// </summary>
        public void InitQuestSystem(RouletteQuestSystemData data)
        {
            tableBg.sprite = blueTableBg;
            rouletteQuestSystem.Init(data);
            questSystemTemplate.gameObject.SetActive(true);
            CallBackManager.Instance.AddCallBack(0.1f,ResetUI);
        }
        
        /// <summary>
        /// Switches the spin button to its autoplay look and starts the first round through
        /// AutoSpinProcess. Later rounds start from AfterRouletteActions for as long as isAutoSpin
        /// stays true.
        /// </summary>
        public override void StartAutoSpin()
        {
            if (isAutoSpin)
            {
                return;
            }

            spinButtonImage.sprite = spinButtonAutospin;
            spinButtonText.text = "STOP";
            spinButtonSmallText.text = "AUTOPLAY ACTIVE";
            isAutoSpin = true;
            AutoSpinProcess();
        }

        /// <summary>
        /// The parameter is not read here. Spin button interactability is copied from infoButton,
        /// which BottomButtonsInteractable keeps in step with the other bottom buttons. So stopping
        /// mid-spin leaves the spin button disabled, at half alpha, until its state is next set.
        /// </summary>
        public override void StopAutoSpin(bool autoStartAfterAction = false)
        {
            if (!isAutoSpin)
            {
                return;
            }

            spinButtonText.text = "SPIN";
            spinButtonSmallText.text = "HOLD FOR AUTOPLAY";
            spinButtonImage.sprite = spinButtonNormal;
            isAutoSpin = false;
            spinButtonSaveMouseDown.interactable = infoButton.interactable;
            spinButtonImage.color = spinButtonSaveMouseDown.interactable ? Color.white : new Color(1,1,1, 0.5f);
        }

        /// <summary>
        /// Stages bets only when none are placed: the last round's bets if any exist, otherwise the
        /// tutorial bet. The click fires 0.2 s later on a TweensId sequence, so killing those
        /// tweens cancels a pending autoplay round.
        /// </summary>
        private void AutoSpinProcess()
        {
            int save = betOperations.GetCountOfBets();
            if (betOperations.GetCountOfLastBets() == 0)
            {
                if (save == 0)
                {
                    betOperations.AddPlayerBetTutorial();
                }
            }
            else
            {
                if (save == 0)
                {
                    betOperations.LoadLastBets();
                }
            }
            
            DOTween.Sequence().SetId(TweensId).AppendInterval(0.2f).OnComplete(SpinButtonClick);
        }

        private void PaytableButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

            // Tracks the click as "<runtime type name>/PaytableButtonClick", because the method
            // name is read by reflection.
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);

            ScreenHolder.Instance.ShowScreen<PayTablePopupView>();
        }
        
        /// <summary>
        /// Called by the wheel with the landed number. Zero gets the green overlay; other numbers
        /// get black or red by RouletteDefinitions.IsBlack. The overlay fades in after 0.75 s and
        /// the value fades in after it; about 2.5 s after the call the number is added to
        /// lastNumbers. After betOperations.waitBeforeGoBackToTable the game view slides back over
        /// 1 s, and only then do ResetUI and ShowWinPopup run.
        /// </summary>
        public void OnSpinEndCallback(int numberFromRoulette)
        {
            ResetNumberWheelOverlay();
            
            numberWheelOverlayValue.text = numberFromRoulette.ToString();
            numberWheelOverlay.sprite =
                numberFromRoulette == 0 ? wheelOverlayGreen :
                    RouletteDefinitions.IsBlack(numberFromRoulette) ? wheelOverlayBlack : wheelOverlayRed;

            float showNumberWheelOverlayTime = 0.5f;
            
            DOTween.Sequence().SetId(TweensId)
                .AppendInterval(0.75f)
                .Append(numberWheelOverlay.DOFade(1, showNumberWheelOverlayTime))
                .AppendCallback(() =>
                {
                    SoundManager.PlaySFX(
                        gameObject,
                        SoundModel.Instance.rouleteSounds.winNumber);
                })
                .Append(numberWheelOverlayValue.DOFade(1, showNumberWheelOverlayTime))
                .AppendInterval(0.25f)
                .AppendCallback(() =>
                {
                    // These two tweens start from a callback rather than being appended, so they
                    // run together, and the interval of the same length that follows waits for
                    // them. They carry no TweensId.
                    numberWheelOverlay.transform.DOScale(0, showNumberWheelOverlayTime);
                    numberWheelOverlay.DOFade(0, showNumberWheelOverlayTime);
                })
                .AppendInterval(showNumberWheelOverlayTime)
                .OnComplete(() => 
                {
                    lastNumbers.AddLastNumber(numberFromRoulette);
                    
                    DOTween.Sequence().SetId(TweensId).PrependInterval(betOperations.waitBeforeGoBackToTable)
                        .Append(gameView.DOAnchorPosY(0, 1))
                        .OnComplete(() =>
                        {
                            ResetUI();
                            
                            ShowWinPopup(numberFromRoulette);
                        });
                });
        }

        /// <summary>
        /// Makes the overlay and its value fully transparent and restores position and scale,
        /// undoing the previous result's shrink. Runs at init and before each result.
        /// </summary>
        private void ResetNumberWheelOverlay()
        {
            numberWheelOverlay.color = new Color(1, 1, 1, 0);
            numberWheelOverlayValue.color = new Color(1, 1, 1, 0);
            numberWheelOverlay.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            numberWheelOverlay.transform.localScale = Vector2.one;
        }
        
        /// <summary>
        /// Returns the UI to its betting layout over 1 s: the bottom bars go to 0 and the top bar
        /// to 220. With the quest system the chips icon goes to 550, and the wheel and its
        /// background rise to 729 and 584. Otherwise the chips icon goes to 344.
        /// </summary>
        private void ResetUI()
        {
            float time = 1f;
            ListaBot.GetComponent<RectTransform>().DOAnchorPosY(0, time).SetId(TweensId);
            footer.DOAnchorPosY(0, time).SetId(TweensId);

            if (rouletteQuestSystem.IsInitialized)
            {
                chipsConfig.casinoMoneyChipsIcon.transform.DOAnchorPosX(550, time).SetId(TweensId);
                rouletteWheel.transform.DOAnchorPosY(729, 0.5f).SetId(TweensId);
                rouletteWheelBackground.DOAnchorPosY(584, 0.5f).SetId(TweensId);
            }
            else
            {
                chipsConfig.casinoMoneyChipsIcon.transform.DOAnchorPosX(344, time).SetId(TweensId);
            }
            
            ListaTopScript.Instace.transform.DOAnchorPosY(220, time).SetId(TweensId);
            questSystemTemplate.DOAnchorPosY(0, time).SetId(TweensId);
            lastNumbers.RotateToLeftSide(true, time, rouletteQuestSystem.IsInitialized);
        }
        
        /// <summary>
        /// The spin-time counterpart of ResetUI: the bottom bars drop to -200, the top bar moves to
        /// 400 and the quest panel to 200. With the quest system the wheel and its background move
        /// to 622 and 427.5. Without it the chips icon moves to 550, the same spot the quest layout
        /// keeps it at.
        /// </summary>
        private void CleanUI()
        {
            float time = 1f;
            ListaBot.GetComponent<RectTransform>().DOAnchorPosY(-200, time).SetId(TweensId);
            footer.DOAnchorPosY(-200, time).SetId(TweensId);

            if (rouletteQuestSystem.IsInitialized)
            {
                rouletteWheel.transform.DOAnchorPosY(622, 0.5f).SetId(TweensId);
                rouletteWheelBackground.DOAnchorPosY(427.5f, 0.5f).SetId(TweensId);
            }
            else
            {
                chipsConfig.casinoMoneyChipsIcon.transform.DOAnchorPosX(550, time).SetId(TweensId);
            }
            
            ListaTopScript.Instace.transform.DOAnchorPosY(400, time).SetId(TweensId);
            questSystemTemplate.DOAnchorPosY(200, time).SetId(TweensId);
            lastNumbers.RotateToLeftSide(false, time, rouletteQuestSystem.IsInitialized);
        }

        /// <summary>
        /// Entry point for the button and for autoplay, with no override of the AI result.
        /// </summary>
        public override void SpinButtonClick()
        {
            SpinButtonClick(null);
        }

        /// <summary>
        /// A zero total bet never spins: like AutoSpinProcess, it stages last bets or the tutorial
        /// bet and returns, so a second click is needed. Too little soft currency hands off to
        /// ActionNoCredits. Otherwise rouletteAI fixes the result before any animation, the player
        /// is charged, and the wheel spins once the game view has slid down 400 over 1 s.
        /// </summary>
        public void SpinButtonClick(float? rouletteBrainOverride)
        {
            chipsConfig.DisableTooManyChips();
            Bet = betOperations.totalBet;
            
            if (Bet == 0)
            {
                int save = betOperations.GetCountOfBets();
                if (betOperations.GetCountOfLastBets() == 0)
                {
                    if (save == 0)
                    {
                        betOperations.AddPlayerBetTutorial();
                    }
                }
                else
                {
                    if (save == 0)
                    {
                        betOperations.LoadLastBets();
                    }
                }
                
                return;
            }

            // Compares the whole bet with the balance. For example, a balance of 90 against a bet
            // of 100 stops here with nothing deducted.
            if (ProfileHelper.GetSoftCurrency() < Bet)
            {
                GameActionListenerManager.Instance.ActionNoCredits();
                
                return;
            }
            
            BottomButtonsInteractable(false, false);
            
            // Finishes, with callbacks, any tagged tween left from the previous round, so its end
            // state is applied before this round's tweens start.
            DOTween.Complete(TweensId, true);
            RideHelper.RecountGameSessionBeforeSpin();
            
            // Read before the bet is deducted; the same value feeds both currency conversion and
            // experience below.
            long regulatedBetForExp = betOperations.GetRegulatedBetForExp();
            int finalNumber = rouletteAI.GetFinalRouletteNumber(rouletteBrainOverride);
            
            ShowBestNumbers();
            // Sends the quest signals with the result already known, before the wheel has moved.
            QuestSystemProcessEvents(betOperations, finalNumber);
            
            // Reports the balance as it stands before the bet is subtracted below.
            AnalyticsWrapper.ReportSpinStart(ProfileHelper.GetSoftCurrency(), Bet, IsAutoSpin);

            ProfileHelper.ConvertSoftCurrency(regulatedBetForExp, LevelScreenView.Instance._CurrentSlotsDefinition._CurrencyId);
            ProfileHelper.AddExperience(ProfileHelper.GetRewardExperienceByBet(regulatedBetForExp), "Levels/Roulette");

            ProfileHelper.AddSoftCurrency(-Bet, "SLOT_SPIN");
            ProfileHelper.ReportSpin(LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);

            CleanUI();
            
            // Locks table input and, through the setter, the top bar buttons for the spin.
            IsMouseEventsDisabled = true;
            
            DOTween.Sequence().SetId(TweensId).PrependInterval(0f)
                .Append(gameView.DOAnchorPosY(-400, 1))
                .OnComplete(() =>
                {
                    rouletteWheel.Spin(finalNumber);
                });
        }

        /// <summary>
        /// For each slot, takes the AI's number at the same rank and shows the player's direct win
        /// on it plus the AI's cross-combination win. For example, a direct win of 350 and a
        /// combination win of 50 shows 400. The AI list is fetched again on every iteration.
        /// </summary>
        private void ShowBestNumbers()
        {
            for (int i = 0; i < bestWinNumbers.Length; i++)
            {
                List<CombinationBetInfoAI> combinationBetInfoAI = rouletteAI.GetLastWinNumbersSortedFromHighToLowCrossCombination();
                int number = combinationBetInfoAI[i].number;
                long crossCombinationWin = combinationBetInfoAI[i].totalCombinatedWin;
                long winBet = betOperations.GetTotalWinBet(number);
                long totalWin = winBet + crossCombinationWin;
                
                bestWinNumbers[i].Init(number, totalWin, lastNumbers);
            }
        }

        /// <summary>
        /// The parameter hides the field of the same name. Each bet place that has a stake and pays
        /// on the number fires one signal, chosen by the first category it matches in this order:
        /// color, even/odd, high/low, row, number, third. A place matching none of these fires
        /// nothing.
        /// </summary>
        private void QuestSystemProcessEvents(BetOperations betOperations, int winNumber)
        {
            onStartSpinEvent.Dispatch();
            onStartSpinBetEvent.Dispatch(Bet);
            long winSum = betOperations.GetTotalWin(winNumber);
            onStartSpinTotalWinEvent.Dispatch(winSum);
            
            foreach (BetPlace betPlace in betOperations.betPlaces)
            {
                if (betPlace.GetWin(winNumber) > 0 && betPlace.totalBet != 0)
                {
                    if (betPlace.IsColor())
                    {
                        onWinColor.Dispatch();
                    }
                    else if (betPlace.IsEvenOrOdd())
                    {
                        onWinEvenOdd.Dispatch();
                    }
                    else if (betPlace.IsHighOrLow())
                    {
                        onWinHighLow.Dispatch();
                    }
                    else if (betPlace.IsRow())
                    {
                        onWinRow.Dispatch();
                    }
                    else if (betPlace.IsNumber())
                    {
                        onWinNumber.Dispatch();
                    }
                    else if (betPlace.IsThird())
                    {
                        onWinThird.Dispatch();
                    }
                }
            }
        }
        
        /// <summary>
        /// The multiplier is win divided by total bet. With a bet of 100, a win of 1000 (10x) opens
        /// the mega win popup and 500 (5x) the big win popup. Each of these re-enables input, stops
        /// autoplay and returns before the sound and payout below. A win of 300 (exactly 3x) is not
        /// above 3, so it takes the normal path.
        /// </summary>
        private void ShowWinPopup(int numberFromRoulette)
        {
            CurrentWin = betOperations.GetTotalWin(numberFromRoulette);
            TotalWin = CurrentWin;
            
            double winMultiplier = (double) TotalWin / betOperations.GetTotalBet();
            TotalWinMultiplier = (float) winMultiplier;
            
            if (winMultiplier > 8)
            {
                IsMouseEventsDisabled = false;
                ScreenHolder.Instance.ShowScreen<MegaWinPopupView>();
                StopAutoSpin();
                return;
            }

            if (winMultiplier > 3)
            {
                IsMouseEventsDisabled = false;
                ScreenHolder.Instance.ShowScreen<BigWinPopupView>();
                StopAutoSpin();
                return;
            }

            if (TotalWin == 0)
            {
                SoundManager.PlaySFX(SoundModel.Instance.rouleteSounds.loose);
            }
            else
            {
                SoundManager.PlaySFX(SoundModel.Instance.rouleteSounds.win);
            }

            // Music is lowered to 80% of its current volume for two seconds under the result
            // sound, then restored to the value read here. The restore is not tagged with
            // TweensId, so killing those tweens does not leave the music lowered.
            float normalVolume = SoundManager.GetVolumeMusic();
            SoundManager.SetVolumeMusic(normalVolume * 0.8f);
            
            DOTween.Sequence()
                .AppendInterval(2f)
                .OnComplete(() => SoundManager.SetVolumeMusic(normalVolume));
            
            // A zero win pays out at once with no popup. Otherwise the payout on the wheel's last
            // number runs as the popup's callback.
            if (CurrentWin == 0)
            {
                betOperations.PayOut(rouletteWheel.LastNumber);
            }
            else
            {
                rouletteWinPopup.ShowWin(CurrentWin, () => betOperations.PayOut(rouletteWheel.LastNumber), true);
            }
        }
        
        /// <summary>
        /// Locks input and flies TotalWin as coins from the win popup to the top bar coin icon. It
        /// then pays out on the wheel's last number.
        /// </summary>
        protected override void ShowWinCombinations()
        {
            IsMouseEventsDisabled = true;
            EffectHelper.Instance.AddSoftCurrencyAnimated(
                TotalWin,
                rouletteWinPopup.transform.position,
                ListaTopScript.Instace.GetCoinPosition(),
                "DEFAULT");
            
            betOperations.PayOut(rouletteWheel.LastNumber);
        }
        
        /// <summary>
        /// Reached through the callback given to betOperations in RouletteInit. Hides the skip
        /// button; when the quest system is active, it processes the round's bet first and then
        /// calls AfterRouletteActions, otherwise it calls AfterRouletteActions directly.
        /// </summary>
        protected override void AfterWinSpinActions(long lastWinCredits)
        {
            skipButton.gameObject.SetActive(false);

            if (rouletteQuestSystem.IsInitialized)
            {
                rouletteQuestSystem.ProcessQuestSystem(
                    Bet,
                    () => AfterRouletteActions(lastWinCredits));
            }
            else
            {
                AfterRouletteActions(lastWinCredits);
            }
        }

        /// <summary>
        /// Autoplay goes straight into the next round with no popup; a level-up on that path only
        /// animates the reward and refreshes chip bets. Otherwise at most one popup opens, tried in
        /// this order: level-up, piggy bank full, then the rate dialog, which is tried only after a
        /// win.
        /// </summary>
        private void AfterRouletteActions(long lastWinCredits)
        {
            ReportEverySpinAction(false, false, false);

            if (isAutoSpin)	//Must go before check TryShowPiggyBankFull
            {
                if (ProfileHelper.LastLevelUpInfo.IsLevelUp)
                {
                    ListaTopScript.Instace.AnimateLevelUpReward();

                    chipsConfig.RefreshBets();
                }

                AutoSpinProcess();
                return;
            }
                
            // With the quest system active, the bottom buttons are not re-enabled here. When they
            // are, the override flag keeps revert and clear disabled.
            if (!rouletteQuestSystem.IsInitialized)
            {
                BottomButtonsInteractable(true, true);
            }

            if (TryShowLevelUp())
            {
                chipsConfig.RefreshBets();
                return;
            }
            if (TryShowPiggyBankFull())
                return;
            
            if (lastWinCredits > 0 && RateUsMediator.Instance.TryShowRateDialog())
            {
                return;
            }
        }
        
        /// <summary>
        /// Clears the level-up flag after showing the popup, so each level-up opens it only once.
        /// </summary>
        protected override bool TryShowLevelUp()
        {
            bool isShown = false;
            if (ProfileHelper.LastLevelUpInfo.IsLevelUp)
            {
                StopAutoSpin(IsAutoSpin);
                ScreenHolder.Instance.ShowScreen<LevelUpPopupView>();
                isShown = true;
                ProfileHelper.LastLevelUpInfo.IsLevelUp = false;
            }

            return isShown;
        }

        /// <summary>
        /// The spin button stays usable while autoplay runs, so a press can stop autoplay mid-spin;
        /// when disabled it is drawn at half alpha. revertClearDisabledOverride keeps revert and
        /// clear off even when enabling. The back-button spin lock follows this state only when the
        /// quest system is initialised.
        /// </summary>
        public void BottomButtonsInteractable(bool interactable, bool revertClearDisabledOverride = false)
        {
            if (rouletteQuestSystem.IsInitialized)
            {
                ListaTopScript.Instace.DisableSpinOnBackButtonClick = !interactable;
            }
            
            ScreenHolder.Instance.DisableBackButton(!interactable);
            betOperations.canSelectBetPlace = interactable;
            chipsConfig.SetButtonsInteractable(interactable);
            spinButtonSaveMouseDown.interactable = isAutoSpin || interactable;
            spinButtonImage.color = spinButtonSaveMouseDown.interactable ? Color.white : new Color(1,1,1, 0.5f);
            infoButton.interactable = interactable;
            lastBetButton.interactable = interactable;
            revertButton.interactable = !revertClearDisabledOverride && interactable;
            clearButton.interactable = !revertClearDisabledOverride && interactable;
        }

        /// <summary>
        /// Clears the back-button lock and kills every tween tagged with TweensId, including
        /// pending spins, before the quest system is released.
        /// </summary>
        private void OnDisable()
        {
            ListaTopScript.Instace.DisableSpinOnBackButtonClick = false;
            DOTween.Kill(TweensId);
            rouletteQuestSystem.OnDestroy();
        }
    }
}
