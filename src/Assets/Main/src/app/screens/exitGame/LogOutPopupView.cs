/*
 * Confirmation popup that starts hidden. Yes calls the same UserModel Facebook action as the login
 * screen and then closes; No only closes. FadeIn slides the panel in and asks for an interstitial
 * ad.
 */
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.exitGame {

[ScreenViewPath ("LogOutPopup")]
public class LogOutPopupView : ScreenView {
	public GameObject Panel;
	public Button YesButton;
	public Button NoButton;

	#region UNITY
	protected override void Awake () {
		base.Awake ();
		YesButton.onClick.AddListener (YesButtonClick);
		NoButton.onClick.AddListener (NoButtonClick);

		// Deactivated in Awake so the popup stays hidden until it is shown.
		gameObject.SetActive (false);
	}

	private void NoButtonClick () {
		SoundManager.PlaySFX (SoundModel.Instance.CommonSounds.ButtonClick);
		AnalyticsWrapper.TrackButtonClick (GetType ().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod ().Name);

		ScreenHolder.Instance.CloseLastPopup (false);
	}

	private void YesButtonClick () {
		// The UserModel call runs before the sound, analytics and closing of the popup.
		UserModel.Instance.FacebookButtonClick ();
		SoundManager.PlaySFX (SoundModel.Instance.CommonSounds.ButtonClick);
		AnalyticsWrapper.TrackButtonClick (GetType ().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod ().Name);

		ScreenHolder.Instance.CloseLastPopup (false);
	}

	public override void FadeIn () {
		Panel.transform.localPosition = new Vector3 (0, 0, 0);

		// From() makes -800 the start point, so the panel rises from 800 units below to the zero
		// position set just above.
		Panel.transform.DOLocalMoveY (-800f, 0.5f).From ().SetEase (Ease.OutBack);
		AdsHelper.Instance.Interstitial.Show ("POSITION_EXIT_GAME");
	}


	#endregion UNITY
}
}
