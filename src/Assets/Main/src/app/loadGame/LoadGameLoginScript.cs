/*
 * Login screen with a Facebook button and a guest button that are clickable only while
 * InternetChecker reports a connection. A click plays a sound, logs analytics, disables both
 * buttons and hands off to UserModel for the chosen login. Init calls ResetButtons, which re-syncs
 * the buttons with the current connection state.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.loadGame {
[ScreenViewPath ("LoadGame/LoadGameLogin")]
public class LoadGameLoginScript : ScreenView {
	public Button FbLoginButton;
	public Button GuestButton;

	#region Unity
	protected override void Awake () {
		base.Awake ();
		FbLoginButton.onClick.AddListener (HandlerFbLoginButtonClick);
		GuestButton.onClick.AddListener (HandlerGuestButtonClick);
		// Subscribed in Awake and removed in OnDestroy, so the singleton checker does not keep
		// calling into a destroyed screen.
		InternetChecker.Instance.SignalStatusChanged.AddListener (HandlerSignalStatusChanged);
	}

	/// <summary>
	/// Both buttons follow the flag together: true enables them, false disables them.
	/// </summary>
	private void HandlerSignalStatusChanged (bool isInternetAwailable) {
		if (isInternetAwailable) {
			FbLoginButton.interactable = true;
			GuestButton.interactable = true;
		} else {
			FbLoginButton.interactable = false;
			GuestButton.interactable = false;
		}
	}

	private void HandlerFbLoginButtonClick () {
		SoundManager.PlaySFX (SoundModel.Instance.CommonSounds.ButtonClick);
		AnalyticsWrapper.TrackButtonClick (GetType ().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod ().Name);

		// Both buttons are disabled before the login call so neither can be pressed again while it
		// runs. They come back only through ResetButtons or a connectivity change.
		FbLoginButton.interactable = false;
		GuestButton.interactable = false;

		UserModel.Instance.FacebookButtonClick ();
	}

	private void HandlerGuestButtonClick () {
		SoundManager.PlaySFX (SoundModel.Instance.CommonSounds.ButtonClick);
		AnalyticsWrapper.TrackButtonClick (GetType ().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod ().Name);

		FbLoginButton.interactable = false;
		GuestButton.interactable = false;

		UserModel.Instance.LoginAnonymous ();
	}

	/// <summary>
	/// Applies the current internet state as if a status change had just arrived.
	/// </summary>
	public void ResetButtons () {
		HandlerSignalStatusChanged (InternetChecker.Instance.IsInternetAvailable);
	}

	public override void Init () {
		base.Init ();
		ResetButtons ();
	}

	private void OnDestroy () {
		InternetChecker.Instance.SignalStatusChanged.RemoveListener (HandlerSignalStatusChanged);
	}
	#endregion
}
}
