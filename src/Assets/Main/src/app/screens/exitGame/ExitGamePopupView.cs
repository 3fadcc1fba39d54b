/*
 * Asks the player to confirm quitting the game. No closes the popup, Yes records the session end
 * and quits the application, and opening the popup records an exit event and shows an interstitial
 * ad.
 */
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.exitGame
{
	[ScreenViewPath("ExitGamePopup")]
	public class ExitGamePopupView : ScreenView
	{
		// Gameobjects
		public GameObject Panel;

		// Buttons
		public Button YesButton;
		public Button NoButton;

		protected override void Awake()
		{
			base.Awake();

			// Buttons -------------
			YesButton.onClick.AddListener(YesButtonClick);
			NoButton.onClick.AddListener(NoButtonClick);

			// Starts hidden, so the popup appears only when the screen holder shows it.
			gameObject.SetActive(false);
		}

		private void NoButtonClick()
		{
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
			// Each click is tracked under a "ClassName/MethodName" label built by reflection.
			AnalyticsWrapper.TrackButtonClick(string.Concat(GetType().Name, "/",
				System.Reflection.MethodBase.GetCurrentMethod().Name));

			ScreenHolder.Instance.CloseLastPopup();
		}

		private void YesButtonClick()
		{
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
			AnalyticsWrapper.TrackSessionEnd();
			AnalyticsWrapper.TrackButtonClick(string.Concat(GetType().Name, "/",
				System.Reflection.MethodBase.GetCurrentMethod().Name));

			// Application.Quit has no effect when running inside the Unity editor.
			Application.Quit();
		}

		public override void Init()
		{
			base.Init();

			AnalyticsWrapper.TrackSpinEnd("exit_game");
		}

		public override void FadeIn()
		{
			Panel.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

			// Sets the panel to its resting place, then tweens it in from y = -800 with an
			// overshoot.
			Panel.transform.DOLocalMoveY(-800.0f, 0.5f, false).From()
				.SetEase(Ease.OutBack);

			AdsHelper.Instance.Interstitial.Show("POSITION_EXIT_GAME");
		}
	}
}
