/*
 * Scene singleton that starts the AdColony, AppLovin, Google Mobile Ads and Unity Ads SDKs and
 * owns the rewarded video, interstitial and banner wrappers reached through Instance. Instance is
 * set in Awake, but the wrappers are built in Start only after every SDK setup call, so the
 * Banner, Interstitial and RewardedVideo properties return null until Start has run. AppLovin
 * events reach this object by message and go to the rewarded video wrapper.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Assets.Main.src.app.components.ads;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.model.server;
using Assets.Main.src.app.model.user;
using Assets.External_Assets.Utils.extensions;

namespace Assets.Main.src.app.components {
    public class AdsHelper : MonoBehaviour {
        public static AdsHelper Instance;

        public const string POSITION_BACK_BUTTON = "POSITION_BACK_BUTTON";
        public const string POSITION_EXIT_GAME = "POSITION_EXIT_GAME";
        public const string POSITION_MEGA_WIN = "POSITION_MEGA_WIN";
        public const string POSITION_BIG_WIN = "POSITION_BIG_WIN";
        public const string POSITION_LEVEL_UP = "POSITION_LEVEL_UP";
        public const string POSITION_WATCH_AD_COINS = "POSITION_WATCH_AD_COINS";
        public const string POSITION_INTERESTIAL_TEST = "POSITION_INTERESTIAL_TEST";

        private InterstitialAd m_AdmobIterestial;
        private Banner m_Banner;
        private RewardedVideo m_RewardedVideo;
        private Interstitial m_Interstitial;


        void Awake () {
            Instance = this;

        }

        void Start () {
            SetupAdColony();
            SetupAppLovin();

            SetupAdmob();

            SetupUnityAds();

            m_RewardedVideo = new RewardedVideo();
            m_Interstitial = new Interstitial();
            m_Banner = new Banner();
        }

        public Banner Banner
        {
            get
            {
                return m_Banner;
            }
        }

        public Interstitial Interstitial
        {
            get
            {
                return m_Interstitial;
            }
        }

        public RewardedVideo RewardedVideo
        {
            get
            {
                return m_RewardedVideo;
            }
        }


        void SetupAdmob()
        {

            MobileAds.Initialize("YOUR_ADMOB_APP_ID");
        }

        void SetupAppLovin()
        {
            AppLovin.InitializeSdk();
            AppLovin.SetSdkKey(SettingsConstats.APPLOVIN_SDK_KEY);
            // Registers this GameObject's name as the receiver of AppLovin SDK messages, which is
            // why onAppLovinEventReceived must keep its exact name.
            AppLovin.SetUnityAdListener(gameObject.name);
        }

        /// <summary>
        /// Forwards the raw AppLovin event string, unparsed, to the rewarded video wrapper.
        /// </summary>
        void onAppLovinEventReceived(string ev)
        {
            m_RewardedVideo._OnVideoResultAdApplovin(ev);
        }

        void SetupUnityAds()
        {
            // Skips initialization on platforms Unity Ads does not support and when it is already
            // initialized.
            if (Advertisement.isSupported && !Advertisement.isInitialized)
            {
                Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
            }
        }

        void SetupAdColony()
        {
            // Passes the current user id to AdColony and allows ads in any orientation; the zone
            // ids listed in Configure are the zones the AdColony units request by id.
            AdColony.AppOptions appOptions = new AdColony.AppOptions { UserId = UserModel.Instance.GetCurrentUserId(), AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll };
            appOptions.GdprRequired = false;
            appOptions.GdprConsentString = "0";

             AdColony.Ads.Configure("YOUR_ADCOLONY_APP_ID", appOptions, new string[] { "YOUR_ADCOLONY_ZONE_ID_1","YOUR_ADCOLONY_ZONE_ID_2"});
        }
    
    }
}
