using Facebook.Unity;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Reflection;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model.user;

namespace Assets.Main.src.app.model.facebook
{
	/// <summary>
	/// Facebook script class - singleton
	/// </summary>
	public class FacebookScript : MonoBehaviour
	{
		/// <summary>
		/// Self instance
		/// </summary>
		public static FacebookScript Instance;

		/// <summary>
		/// FB response value var
		/// </summary>
		public string LastResponse;
	
		/// <summary>
		/// response status
		/// </summary>
		public string Status;

		/// <summary>
		/// Last response texture
		/// </summary>
		public Texture2D LastResponseTexture;

		/// <summary>
		/// FB inited check var
		/// </summary>
		private bool m_isInitializing = false;
		/// <summary>
		/// Raised after the name arrives and again after the picture arrives, so listeners may run
		/// twice for one login.
		/// </summary>
		public Signal SignalFbProfileChanged = new Signal();

		/// <summary>
		/// FB name field
		/// </summary>
		public string FBName;

		/// <summary>
		/// FB part first name
		/// </summary>
		public string FirstName;

		/// <summary>
		/// FB string last name
		/// </summary>
		public string LastName;

		/// <summary>
		/// FB profile picture
		/// </summary>
		public Sprite ProfilePictureSprite;

		/// <summary>
		/// The awake.
		/// </summary>
		private void Awake()
		{
			// The last instance to wake replaces any earlier one. Nothing prevents a second object
			// from existing.
			Instance = this;
		}

		private void Start()
		{
			
		}

		/// <summary>
		/// Inits the fb part
		/// </summary>
		public void Init()
		{
			if (!FB.IsInitialized) {
				// Initialize the Facebook SDK
				m_isInitializing = true;
				// OnHideUnity is registered but empty, so the SDK hiding the game changes nothing
				// here.
				FB.Init(InitCallback, OnHideUnity);
			} else {
				// Already initialized, signal an app activation App Event
				FB.ActivateApp();
			}
		}

		private void InitCallback()
		{
			if (FB.IsInitialized) {
				// Signal an app activation App Event
				FB.ActivateApp();
				// Runs only on successful initialization. On failure the exception is tracked and
				// UserModel is never told init finished.
				UserModel.Instance.InitComplete("facebook");
			} else {
				AnalyticsWrapper.TrackException (GetType().Name + "/" + MethodBase.GetCurrentMethod().Name + "/ error: Failed to Initialize the Facebook SDK ", true);
			}

			// Cleared on both outcomes, so a failed init can be retried on the next resume.
			m_isInitializing = false;
		}

		private void OnHideUnity(bool isGameShown)
		{
		}

		private void OnApplicationPause(bool pauseStatus)
		{
			// Re-runs Init on resume. The flag stops a second FB.Init while the first is still
			// pending. Once the SDK is ready, this only logs an app activation.
			if (!pauseStatus && !m_isInitializing)
			{
				// Check the pause status to reinit
				Init();
			}
		}
		
		/// <summary>
		/// Calls the FB login.
		/// </summary>
		public void CallFBLogin()
		{
			List<string> perms = new List<string>(){"public_profile", "email", "user_friends"};
			FB.LogInWithReadPermissions(perms, AuthCallback);
		}

		public void CallFBLoginForPublish()
		{
			List<string> perms = new List<string>(){"publish_actions"};
			FB.LogInWithPublishPermissions(perms, AuthCallback);
		}
		
		private void AuthCallback (ILoginResult result) {
			if (FB.IsLoggedIn) {
				// FB.IsLoggedIn is checked rather than the result, so a cancelled login with an
				// older valid session still proceeds.
				AccessToken token = AccessToken.CurrentAccessToken;
				// AccessToken class will have session details

				UserModel.Instance.FirebaseScript
				         .LoginWithFacebookToken (token.TokenString);
				
				// The backend login and both Graph requests start together, and no ordering
				// between their completions is assumed.
				RequestUserData ();
				RequestProfilePicture ();
			} else {
				MainContextBootstrap.Instance.ShowLoginScreenOnLoading();
			}
		}
		
		//auto login later
		public void TryAutoLoginOnLoading()
		{
			if (FB.IsLoggedIn) {
				UserModel.Instance.FirebaseScript.LoginWithFacebookToken (AccessToken.CurrentAccessToken.TokenString);
			} else {
				MainContextBootstrap.Instance.ShowLoginScreenOnLoading();				
			}
		}
		
		//Request user data
		private void RequestUserData() {
			if(FB.IsLoggedIn) {
				FB.API("me?fields=name,first_name,last_name",HttpMethod.GET, RequestUserDataComplete);
			}else{
				Debug.LogError("Najprv sa musis prihlasit na FB");
			}
		}

		private void RequestUserDataComplete(IGraphResult result){
			// The indexer throws KeyNotFoundException if the request failed or a field is missing,
			// and the profile signal is not sent.
			FBName = result.ResultDictionary["name"].ToString();
			FirstName = result.ResultDictionary["first_name"].ToString();
			LastName = result.ResultDictionary["last_name"].ToString();
				
			Debug.Log("name: " + FBName + " first_name:" + FirstName + " last_name:" + LastName);
			
			SignalFbProfileChanged.Dispatch();			
		}

		//Call picture
		private void RequestProfilePicture() {
			if (FB.IsLoggedIn) {
				FB.API("/me/picture?type=square&height=50&width=50", HttpMethod.GET, RequestProfilePictureComplete);
			} else {
				Debug.LogError ("Najprv sa musis prihlasit na FB");
			}
		}

		private void RequestProfilePictureComplete (IGraphResult result)
		{
			if (result.Texture != null)
			{
				// The rect is fixed at 50x50 to match the requested size. A larger returned
				// texture would be cropped; a smaller one makes Sprite.Create fail.
				// Pixels-per-unit is 1.
				ProfilePictureSprite = Sprite.Create (result.Texture, new Rect (0f, 0f, 50f, 50f), new Vector2 (0.5f, 0.5f), 1f);
				SignalFbProfileChanged.Dispatch ();
			}
				
		}


		/// <summary>
		/// Calls the FB logout.
		/// </summary>
		public void CallFBLogout()
		{
			FB.LogOut();
		}

		/// <summary>
		/// handling results
		/// </summary>
		/// <param name="result">Result.</param>
		protected void HandleResult(IResult result)
		{
			// Null only sets LastResponse and leaves Status and LastResponseTexture from the
			// previous result.
			if (result == null)
			{
				LastResponse = "Null Response\n";
				return;
			}

			LastResponseTexture = null;
			// Checked in order error, cancelled, body, so an error wins even when RawResult is
			// present. An empty success leaves Status unchanged.
			if (!string.IsNullOrEmpty(result.Error))
			{
				Status = "Error - Check log for details";
				LastResponse = "Error Response:\n" + result.Error;
			}
			else if (result.Cancelled)
			{
				Status = "Cancelled - Check log for details";
				LastResponse = "Cancelled Response:\n" + result.RawResult;
			}
			else if (!string.IsNullOrEmpty(result.RawResult))
			{
				Status = "Success - Check log for details";
				LastResponse = "Success Response:\n" + result.RawResult;
			}
			else
			{
				LastResponse = "Empty Response\n";
			}
		}

		// Update is called once per frame
	void Update () {
			
		}
	}
}
