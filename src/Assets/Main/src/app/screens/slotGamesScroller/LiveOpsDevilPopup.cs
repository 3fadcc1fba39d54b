/*
 * Popup that advertises the devil slot event. It slides its panel in, shows the devil's current HP
 * and keeps the event countdown current every frame. Its main button clears the popup stack and
 * routes the player toward the SlotDefDevil slot. Depending on the checks, the player gets a level
 * notice, the level screen or the jackpot entry popup. The close button only closes the topmost
 * popup.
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
	[ScreenViewPath("Prefabs/LiveOps/LiveOpsDevilPopup")]
	public class LiveOpsDevilPopup : ScreenView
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

			// Handlers are attached per enable and detached in OnDisable, so repeated showings
			// never stack duplicate listeners.
			m_Button.onClick.AddListener(OnButtonClicked);
            m_CloseButton.onClick.AddListener(OnCloseButtonClicked);

            Progress.RefreshLife(UserModel.Instance.UserProfileVo.DevilHPCurrent, true, false);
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

            // The LiveOpsEnd timer is read again every frame, so the text tracks the remaining
            // event time for as long as the popup is visible.
            string timerText= TimeManager.Instance.GetTimerInfoExpireteTimeFormat("LiveOpsEnd", DateTimeHelper.FormatType.SUFFIX);
            m_Timer.text = timerText;
        }

        public override void FadeIn()
		{
			// Because of From(), the panel begins 800 units higher and drops into its laid-out
			// place after 0.2 seconds, overshooting slightly at the end.
			m_Panel.DOLocalMoveY(800f, 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.2f).OnComplete(delegate
			{
			});
		}

		private void OnButtonClicked()
		{
            // The popup stack is emptied first, so whichever screen ItemPlayButtonClick opens is
            // the only popup shown.
            ScreenHolder.Instance.CloseAllPopups();

            SlotsDefinition definition = SlotsFactory.GetDefinition("SlotDefDevil");

            ItemPlayButtonClick(definition);
        }

        private void ItemPlayButtonClick(SlotsDefinition definition)
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodInfo.GetCurrentMethod().Name);


            // When the player's level is below _LevelNeed, only the notice popup appears and the
            // slot is not entered.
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
                // A definition with no jackpot id opens the level screen directly, after that
                // screen is given the definition to load.
                if (definition._JackpotDefinitionId == null)
                {
                    LevelScreenView.Instance._CurrentSlotsDefinition = definition;
                    ScreenHolder.Instance.CloseLastPopup(false);
                    ScreenHolder.Instance.ShowScreen<LevelScreenView>();
                }
                else
                {
                    // Leftover sizzling jackpot free spins restore the bet saved with them and
                    // bypass the jackpot entry popup.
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
