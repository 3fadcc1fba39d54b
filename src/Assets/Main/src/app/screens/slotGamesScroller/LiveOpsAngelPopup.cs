/*
 * Popup that advertises the angel slot event. It slides its panel in, shows the collected angel
 * symbols and rewrites the event countdown every frame. Its main button closes all popups and
 * sends the player toward the SlotDefAngel slot through a chain of checks. Depending on those
 * checks the player gets a level notice, a direct jump to the level screen, or the jackpot entry
 * popup. The close button closes only the top popup.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.needLevelPopUp;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.jackpot;
using Assets.Main.src.game.engines.devil;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.slotGamesScroller
{
	[ScreenViewPath("Prefabs/LiveOps/LiveOpsAngelPopup")]
	public class LiveOpsAngelPopup : ScreenView
	{
		[SerializeField]
		private RectTransform m_Panel;

		[SerializeField]
		private Button m_Button;

        [SerializeField]
        private Button m_CloseButton;

        [SerializeField]
        private Text m_Timer;

        [SerializeField]
        private LifeComponentScript Progress;


        protected override void Awake()
		{
            base.Awake();

            Progress.Init();
        }

        protected override void OnEnable()
		{
			base.OnEnable();

			// Listeners are added on each enable and removed in OnDisable, so showing the popup
			// again does not attach a second copy of either handler.
			m_Button.onClick.AddListener(OnButtonClicked);
            m_CloseButton.onClick.AddListener(OnCloseButtonClicked);

            Progress.RefreshLife(UserModel.Instance.UserProfileVo.AngelJackpotCollectedSymbols.Count, true, false);
        }

		protected override void OnDisable()
		{
			m_Button.onClick.RemoveListener(OnButtonClicked);
            m_CloseButton.onClick.RemoveListener(OnCloseButtonClicked);

            base.OnDisable();
		}

        protected override void Update()
        {
            base.Update();

            // Reads the remaining time of the timer registered as LiveOpsEnd each frame, so the
            // label keeps counting down while the popup is open.
            string timerText= TimeManager.Instance.GetTimerInfoExpireteTimeFormat("LiveOpsEnd", DateTimeHelper.FormatType.SUFFIX);
            m_Timer.text = timerText;
        }

        public override void FadeIn()
		{
			// From() makes the panel start 800 units up and settle at its laid-out position. It
			// moves after a 0.2 second delay with an overshooting ease.
			m_Panel.DOLocalMoveY(800f, 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.2f).OnComplete(delegate
			{
			});
		}

		private void OnButtonClicked()
		{
            // All popups are closed before the slot is chosen, so any popup shown by
            // ItemPlayButtonClick opens on a clear stack.
            ScreenHolder.Instance.CloseAllPopups();

            SlotsDefinition definition = SlotsFactory.GetDefinition("SlotDefAngel");

            ItemPlayButtonClick(definition);
        }

        private void ItemPlayButtonClick(SlotsDefinition definition)
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodInfo.GetCurrentMethod().Name);


            // A player below the slot's required level gets only the level notice and never
            // reaches the slot.
            if (definition._LevelNeed > ProfileHelper.GetPlayerLevel())
            {
                // alert need level
                ScreenHolder.Instance.ShowScreen<NeedLevelPopupView>((NeedLevelPopupView popup) =>
                {
                    popup.SetParams(definition._LevelNeed, $"You need Level {definition._LevelNeed}.\n Keep playing!");
                });
            }
            else
            {
                // Slots without a jackpot definition go straight to the level screen, which is
                // handed the definition just before it is shown.
                if (definition._JackpotDefinitionId == null)
                {
                    LevelScreenView.Instance._CurrentSlotsDefinition = definition;
                    ScreenHolder.Instance.CloseLastPopup(false);
                    ScreenHolder.Instance.ShowScreen<LevelScreenView>();
                }
                else
                {
                    // With sizzling jackpot free spins left, the current bet is set to the bet
                    // saved for those spins and the jackpot entry popup is skipped.
                    if (definition._SlotId == "SlotDefSizzlingJackpot" &&
                        UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins > 0)
                    {
                        LevelScreenView.Instance._CurrentSlotsDefinition = definition;
                        GameModel.Instance._GameState.CurrentSelectedBet = UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpinsBet;
                        ScreenHolder.Instance.CloseLastPopup(false);
                        ScreenHolder.Instance.ShowScreen<LevelScreenView>();
                    }
                    else
                    {
                        ScreenHolder.Instance.ShowScreen<EnterToJackpotPopupView>((EnterToJackpotPopupView popup) =>
                      {
                          popup.SetParams(definition);
                      });
                    }
                }

            }
        }

        private void OnCloseButtonClicked()
        {
            ScreenHolder.Instance.CloseLastPopup(false);
        }
    }
}
