/*
 * Routes game events to the tutorial and the special-offer system, giving the tutorial priority.
 * Screen changes arrive through ScreenHolder's signal, which the lazily created singleton
 * subscribes to on first access, so ScreenHolder.Instance must exist by then. Other events are
 * called directly. When the tutorial claims an event, or TutorialController.IsRunning is set,
 * waiting special-offer actions are cleared and the offer handler is skipped.
 */
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.startScreen;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.shop;
using Assets.Main.src.app.screens.levleUpPopup;
using Assets.Main.src.app.model;
using Assets.Main.src.app.specialOffer;

namespace Assets.Main.src.app.components {
	public class GameActionListenerManager 	{

		private static GameActionListenerManager _instance;
		private readonly SpecialOfferManager _specialOfferManager;
		private readonly TutorialManager _tutorialManager;

		/// <summary>
		/// Private, so Instance is the only way to create it; both managers are read once here and
		/// kept.
		/// </summary>
		private GameActionListenerManager() {
			_specialOfferManager = SpecialOfferManager.Instance;
			_tutorialManager = TutorialManager.Instance;

			ScreenHolder.Instance.SIGNAL_SCREEN_CHANGED.AddListener(OnScreenChange);
		}

		public static GameActionListenerManager Instance {
			get {
				if (_instance == null) {
					return _instance = new GameActionListenerManager();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Only city-builder, main-menu and level screens trigger an action; any other screen is
		/// ignored.
		/// </summary>
		private void OnScreenChange(ScreenItem screenId) {
			if (screenId.IsScreen<CityBuilderScreenView>()) {
				ActionEnterToCityScreen();
			}

			if (screenId.IsScreen<MainMenuScreenView>()) {
				ActionEnterToMainScreen();
			}

			if (screenId.IsScreen<LevelScreenView>()) {
				ActionEnterToSlotScreen();
			}
		}

		/// <summary>
		/// A true return means the tutorial manager took the event; the offer manager is then left
		/// with no waiting actions and gets no call.
		/// </summary>
		private void ActionEnterToCityScreen() {
			if (_tutorialManager.ActionEnterToCityScreen()) {
				_specialOfferManager.ClearAllWaitActions();
				return;
			}

			_specialOfferManager.ActionEnterToCityScreen();
		}

		private void ActionEnterToMainScreen() {
			if (_tutorialManager.ActionEnterToMainScreen()) {
				_specialOfferManager.ClearAllWaitActions();
				return;
			}

			_specialOfferManager.ActionEnterToMainScreen();
		}

		private void ActionEnterToSlotScreen() {
			if (_tutorialManager.ActionEnterToSlotScreen()) {
				_specialOfferManager.ClearAllWaitActions();
				return;
			}

			_specialOfferManager.ActionEnterToSlotScreen();
		}

		/// <summary>
		/// Both analytics calls run before the tutorial check, so a no-credits event is tracked
		/// even when the tutorial takes it.
		/// </summary>
		public void ActionNoCredits() {
			AnalyticsWrapper.TrackActionNoCredits();
			AnalyticsWrapper.TrackSpinEnd("action_no_credit");
			if (_tutorialManager.ActionNoCredit()) {
				_specialOfferManager.ClearAllWaitActions();
				return;
			}
			_specialOfferManager.ActionNoCredits();
		}

		/// <summary>
		/// From here on the tutorial is not asked to handle the event; TutorialController.IsRunning
		/// alone decides.
		/// </summary>
		public void ActionShopClose() {
			if (TutorialController.IsRunning) {
				_specialOfferManager.ClearAllWaitActions();
				return;
			}

			_specialOfferManager.ActionShopClose();
		}

		public void ActionRespinButttonClick() {
			if (TutorialController.IsRunning) {
				_specialOfferManager.ClearAllWaitActions();
				return;
			}

			_specialOfferManager.ActionRespinButttonClick();
		}

		/// <summary>
		/// Adds a virtual session-start analytics event, then runs the normal start-up path.
		/// </summary>
		public void ActionStartApplicationVirtual() {
			AnalyticsWrapper.TrackSessionStartVirtual();
			ActionStartApplication();
		}

		public void ActionStartApplication() {
			if (_tutorialManager.ActionStartApplication()) {
				_specialOfferManager.ClearAllWaitActions();
				return;
			}
			_specialOfferManager.ActionStartApplication();
		}

		/// <summary>
		/// Returns false while the tutorial runs; otherwise the offer manager's answer is passed
		/// through.
		/// </summary>
		public bool ActionPigyFull() {
			if (TutorialController.IsRunning) {
				_specialOfferManager.ClearAllWaitActions();
				return false;
			}

			return _specialOfferManager.ActionPigyFull();
		}

		public void ActionFocusedApplication() {
			if (TutorialController.IsRunning) {
				_specialOfferManager.ClearAllWaitActions();
				return;
			}

			_specialOfferManager.ActionFocusedApplication();
		}

		/// <summary>
		/// firstLevel and lastLevel reach the offer manager unchanged; false is returned while the
		/// tutorial runs.
		/// </summary>
		public bool ActionLevelUpComplete(int firstLevel, int lastLevel) {
			if (TutorialController.IsRunning) {
				_specialOfferManager.ClearAllWaitActions();
				return false;
			}
			return _specialOfferManager.ActionLevelUpComplete(firstLevel, lastLevel);
		}
	}
}
