/*
 * Popup that advertises the roulette live-ops slot, showing the player's quest progress as a bar
 * and a countdown to the event's end. Awake records the bar's full width. OnEnable wires both
 * buttons and scales the bar, Update refreshes the timer each frame, and OnDisable unwires the
 * buttons. The main button closes every popup, routes the player by the slot definition's level
 * and jackpot rules, and then marks the roulette engine as live-ops.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.screens.jackpot;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.needLevelPopUp;
using Assets.Main.src.app.screens.paytablePopup;
using Assets.Main.src.app.screens.roullete;
using Assets.Main.src.app.utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.slotGamesScroller
{
    [ScreenViewPath("Prefabs/LiveOps/LiveOpsRoulettelPopup")]
    public class LiveOpsRoulettePopup : ScreenView
    {
        [SerializeField]
        private RectTransform m_Panel;

        [SerializeField]
        private Button m_Button;

        [SerializeField]
        private Button m_CloseButton;

        [SerializeField]
        private RectTransform m_ProgressMask;

        [SerializeField]
        private Text      m_Timer;

        /// <summary>
        /// Full width of the progress mask as laid out in the prefab; the bar is always drawn as a
        /// fraction of this value.
        /// </summary>
        private float m_MaxProgrresbarWidth;

        protected override void Awake()
        {
            base.Awake();
            // Read in Awake, before the first OnEnable resizes the mask, so later enables scale
            // from the full width and not from a bar that is already shrunk.
            m_MaxProgrresbarWidth = m_ProgressMask.sizeDelta.x;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Listeners are added on each enable and removed in OnDisable, so showing the popup
            // again does not register them twice.
            m_Button.onClick.AddListener(OnButtonClicked);
            m_CloseButton.onClick.AddListener(OnCloseButtonClicked);

            float progress = RouletteDefinitions.GetQuestSystemData("SlotRouletteLiveOps").ProgressPercentage;
            Vector2 rect = m_ProgressMask.sizeDelta;
            // Example: a full width of 300 and progress 0.5 give a mask 150 wide; only x changes
            // and the height is kept.
            rect.x = m_MaxProgrresbarWidth * progress;
            m_ProgressMask.sizeDelta = rect;
        }

        protected override void OnDisable()
        {
            m_Button.onClick.RemoveListener(OnButtonClicked);
            m_CloseButton.onClick.RemoveListener(OnCloseButtonClicked);
            base.OnDisable();
        }

        public override void FadeIn()
        {
            // From() starts the panel at local y 800 and moves it to its laid-out position over
            // 0.4 s after a 0.2 s delay, with OutBack overshooting slightly at the end.
            m_Panel.DOLocalMoveY(800,0.4f ).From().SetEase(Ease.OutBack).SetDelay(0.2f).OnComplete(()=>{;});
        }
        protected override void Update()
        {
            base.Update();
            // Read every frame so the countdown to the "LiveOpsEnd" timer stays current while the
            // popup is open.
            string txt = TimeManager.Instance.GetTimerInfoExpireteTimeFormat("LiveOpsEnd", DateTimeHelper.FormatType.SUFFIX);
            m_Timer.text = txt;
        }

        private void OnButtonClicked()
        {
            ScreenHolder.Instance.CloseAllPopups();
            SlotsDefinition definition = SlotsFactory.GetDefinition("SlotRouletteLiveOps");
            ItemPlayButtonClick(definition);
            RouletteEngine.IsLiveOps = true;

        }
        private void ItemPlayButtonClick(SlotsDefinition definition)
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);
            // A player below the slot's required level gets the need-level popup. A slot without a
            // jackpot definition opens directly. The sizzling jackpot slot with free spins left
            // opens with the free-spins bet chosen. Any other jackpot slot goes through the
            // jackpot entry popup.
            if (definition._LevelNeed > ProfileHelper.GetPlayerLevel())
            {
                ScreenHolder.Instance.ShowScreen<NeedLevelPopupView>((popup) =>
                    {
                        popup.SetParams( definition._LevelNeed, string.Format ( "You need Level {0}.\n Keep playing!", definition._LevelNeed ) );
                    } );
            }
            else if (definition._JackpotDefinitionId == null)
            {
                LevelScreenView.Instance._CurrentSlotsDefinition = definition;
                ScreenHolder.Instance.CloseLastPopup ( false );
                ScreenHolder.Instance.ShowScreen<LevelScreenView>();
            }
            else if (definition._SlotId == "SlotDefSizzlingJackpot" && UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins > 0)
            {
                LevelScreenView.Instance._CurrentSlotsDefinition = definition;
                GameModel.Instance._GameState.CurrentSelectedBet = UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpinsBet;
                ScreenHolder.Instance.CloseLastPopup ( false );
                ScreenHolder.Instance.ShowScreen<LevelScreenView>();
            }
            else
            {                
                ScreenHolder.Instance.ShowScreen<EnterToJackpotPopupView>( ( popup ) =>
                    {
                        popup.SetParams(definition);
                    } );
            }
        }

        private void OnCloseButtonClicked()
        {
            ScreenHolder.Instance.CloseLastPopup(forceClose: false);
        }
    }
}
