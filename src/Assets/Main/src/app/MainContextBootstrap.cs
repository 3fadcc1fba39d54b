/*
 * Bootstraps the app from a single GameObject in stages, creating each service only when its field
 * is null or destroyed, so a rerun stage reuses what already exists. Awake and Start set runtime
 * options, build the analytics, callback, internet-check and screen-holder layer, and then show
 * the intro screen. InitLoadingComplete starts sound and, when online, the server and user models.
 * It also listens for connectivity changes, which either retry that step or fall back to the login
 * screen. InitUserProfileComplete then runs InitScripts and InitGame a single time, guarded by
 * _isProfileInitialized, and that swaps the loading screens for the main menu.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.NordeDor.Unity.Framework.MonoBehaviours;
using Facebook.Unity;
using DG.Tweening;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Main.src.app.components;
using Assets.Main.src.app.components.ads;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.server;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.cityBuilder;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.specialOffer;
using Assets.Main.src.app.screens.winPopup;
using Assets.Main.src.game.common;
using Assets.Main.src.game.engines.Social;
using Assets.Main.src.app.loadGame;
using Assets.Main.src.app.payments;
using Assets.External_Assets.Utils.pool.gameObject;
using UTNotifications;

namespace Assets.Main.src.app
{
    public class MainContextBootstrap : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it points to the most recently awakened instance; other code reaches
        /// this class through it.
        /// </summary>
        public static MainContextBootstrap Instance;

        public GameObject CanvasMain;

        /// <summary>
        /// Can be assigned in the Inspector; when left empty, InitLoading creates a child object
        /// carrying AnalyticsWrapper and initializes it.
        /// </summary>
        public GameObject _AnalyticsWrapper = null;
        public LiveOpsController LiveOpsController = null;

        public GameObject SoundManagerGo = null;
        public GameObject SoundModelGo = null;
        public SoundModelNew SoundModelNewGo = null;
        public GameObject UserModelGo = null;
        public GameObject ScreenHolderGo = null;
        public GameObject PreloaderContainerGo = null;
        public GameObject EffectHelperGo = null;
        public GameObject ObjectPoolGo = null;
        public GameObject TutorialGo = null;
        public GameObject NotificationGo = null;
        public GameObject SocialManagerGo = null;

        /// <summary>
        /// Helpers created lazily by the init stages, mostly as components added to this
        /// GameObject; each is created only while its field is still null or destroyed.
        /// </summary>
        private CallBackManager m_CallBackManager = null;
        private InternetChecker m_InternetChecker = null;
        private GameModel m_GameModel = null;
        private ServerModel m_ServerModel = null;
        private RateUsMediator m_RateUsMediator = null;
        private BrainScript m_BrainScript = null;
        private TimerManazerView m_TimerManazerView = null;
        private PurchaseScript m_PurchaseScript = null;
        private WinPrototypes m_WinPrototypes = null;
        private CrossPromo m_CrossPromo = null;
        private AdsHelper m_AdsHelper = null;
        private OponentsHelper m_OponentsHelper = null;
        private LoopHelper m_LoopsHelper = null;

        /// <summary>
        /// In this class it is set true only by InitUserProfileComplete; while it is false, focus
        /// events are ignored and going offline sends the user to the login screen.
        /// </summary>
        public bool _isProfileInitialized = false;
        public bool _basicModelsInitialized = false;
        /// <summary>
        /// Set at the start of InitBasicModels, while _basicModelsInitialized is set at its end, so
        /// only the first call does any work. If UserModel.Init throws, the started flag stays set
        /// and later calls return without retrying.
        /// </summary>
        private bool _basicModelsInitStarted = false;

        /// <summary>
        /// True while a delayed focus action is queued, so repeated focus gains within its 2 second
        /// delay queue only one.
        /// </summary>
        private bool m_DispatchActionFocusIn = false;

        /// <summary>
        /// Resets both init flags and sets process-wide options; the notification manager is
        /// initialized here, ahead of the whole loading flow.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            _isProfileInitialized = false;
            _basicModelsInitialized = false;

            //Force the application to keep running while in the background.
            Application.runInBackground = true;
            // NeverSleep keeps the device screen from dimming while the app is open.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // init Notification Manager
            Manager.Instance.Initialize(false);
		}

		private void Start()
        {           
            InitLoading();
        }

        /// <summary>
        /// First loading stage: creates the model, analytics, callback and internet-check services.
        /// DOTween is initialized with room for 200 tweens and 20 sequences, logging only errors.
        /// The preloader is built before the screen holder because a newly created ScreenHolder is
        /// handed that preloader.
        /// </summary>
        private void InitLoading()
        {
            // add game model
            if (m_GameModel.IsNullOrDestroyed())
            {
                m_GameModel = gameObject.AddComponent<GameModel>();
            }
            
            // Add Analytics
            if (_AnalyticsWrapper.IsNullOrDestroyed())
            {
                _AnalyticsWrapper = new GameObject("AnalyticsWrapper", typeof(AnalyticsWrapper));
                _AnalyticsWrapper.transform.SetParent(transform);
                _AnalyticsWrapper.GetComponent<AnalyticsWrapper>().InitializeAnalytics();
            }

            // Call Back Manager
            if (m_CallBackManager.IsNullOrDestroyed())
            {
                m_CallBackManager = gameObject.AddComponent<CallBackManager>();
            }

            // Internet  Checker
            if (m_InternetChecker.IsNullOrDestroyed())
            {
                m_InternetChecker = gameObject.AddComponent<InternetChecker>();
            }

            // AllwaysOnlineControler
            AllwaysOnlineControler.Instance.Init();

            // add DoTweenManager
            DOTween.Init(true, false, LogBehaviour.ErrorsOnly).SetCapacity(200, 20);

            // The preloader prefab is loaded from Resources and stretched over the main canvas; a
            // preloader assigned in the Inspector is kept as it is.
            if (PreloaderContainerGo.IsNullOrDestroyed())
            {
                PreloaderContainerGo = LoadResourcesCache.Instance.LoadAndInit<GameObject>("Prefabs/PreloaderContainer");
                PreloaderContainerGo.transform.SetParent(CanvasMain.transform, false);
                ((RectTransform)PreloaderContainerGo.transform).SetAnchor(AnchorPresets.StretchAll, 0, 0);           
            }

            // Add Screen holder
            if (ScreenHolderGo.IsNullOrDestroyed())
            {
                ScreenHolderGo = new GameObject("ScreenHolder", typeof(RectTransform), typeof(ScreenHolder));
                ScreenHolderGo.transform.SetParent(CanvasMain.transform, false);
                ((RectTransform)ScreenHolderGo.transform).SetAnchor(AnchorPresets.StretchAll, 0, 0);
                ScreenHolder.Instance.PreloaderContailer = PreloaderContainerGo;
                // Under a Canvas, later siblings draw on top, so moving the preloader last keeps
                // it above the screens ScreenHolder shows.
                PreloaderContainerGo.transform.SetAsLastSibling();
            }
                

            // Screen : load intro screen
            if (ScreenHolder.Instance.GetScreenById<LoadGameIntroScript>().IsNullOrDestroyed())
            {
                // The intro screen is instantiated from the Resources path ScreenHolder maps to
                // its type and registered once; an already registered one is reused.
                ScreenHolder.Instance.AddCustomScreenItem<LoadGameIntroScript>(new ScreenItem(Instantiate(
                    Resources.Load<LoadGameIntroScript>(ScreenHolder.GetPathId<LoadGameIntroScript>()))));
            }

            ScreenHolder.Instance.ShowScreen<LoadGameIntroScript>();
        }

        /// <summary>
        /// Call after intro animation is done..
        /// </summary>
        public void InitLoadingComplete()
        {
            // init sound manager
            if (SoundManagerGo.IsNullOrDestroyed())
            {
                // The cross duration of 1.5 and music volume of 0.8 are applied only when
                // SoundManager is first created here.
                SoundManagerGo = new GameObject("SoundManager", typeof(SoundManager));
                SoundManagerGo.transform.SetParent(transform);
                SoundManagerGo.GetComponent<SoundManager>().showDebug = false;
                SoundManager.SetCrossDuration(1.5f);
                SoundManager.SetVolumeMusic(0.8f);
            }

            // sound model for new GDD sound handling
            if (SoundModelNewGo.IsNullOrDestroyed())
            {
                SoundModelNewGo = LoadResourcesCache.Instance.LoadAndInit<SoundModelNew>("LoadGame/SoundModelNew");
                SoundModelNewGo.transform.SetParent(transform);
            }

            // sound
            if (SoundModelGo.IsNullOrDestroyed())
            {
                SoundModelGo = LoadResourcesCache.Instance.LoadAndInit<GameObject>("LoadGame/SoundModel");
                SoundModelGo.transform.SetParent(transform);
            }
            SoundManager.Play(SoundModel.Instance.Soundtrack.SoundtrackMenu, true, 1.5f);

            // init basic models
            if (InternetChecker.Instance.IsInternetAvailable)
            {
                InitBasicModels();
            }
            else
            {
                // Offline with both flags still false, the handler shows the login screen; the
                // status listener added next retries once connectivity returns.
                HandlerSignalInternetStatusChanged(false);
            }

            // if internet status is changed..
            InternetChecker.Instance.SignalStatusChanged.AddListener(HandlerSignalInternetStatusChanged);
        }

        /// <summary>
        /// Online with models not yet built, it closes popups, shows loading and runs
        /// InitBasicModels. Online with models built but no profile, it shows loading and retries
        /// auto login. Offline while either flag is false, it shows the login screen. Once both
        /// flags are true, every status change is ignored.
        /// </summary>
        private void HandlerSignalInternetStatusChanged(bool isInternetAwailable)
        {
            if (isInternetAwailable)
            {
                if (_basicModelsInitialized == false)
                {
                    ScreenHolder.Instance.CloseAllPopups();
                    ScreenHolder.Instance.ShowLoading();
                    InitBasicModels();
                }
                else if (_isProfileInitialized == false)
                {
                    ScreenHolder.Instance.ShowLoading();
                    UserModel.Instance.TryAutoLogin();
                }
            }
            else
            {
                // Client and Remote configs have not been downloaded
                if (_isProfileInitialized == false || _basicModelsInitialized == false)
                {
                    ShowLoginScreenOnLoading();
                }
            }
        }

        /// <summary>
        /// Creates the ServerModel component and a UserModel object. The Firebase and Facebook
        /// scripts are attached to that object before UserModel.Init, so both are set when Init
        /// runs; the models are then marked initialized.
        /// </summary>
        private void InitBasicModels()
        {
            if (_basicModelsInitStarted)
            {
                return;
            }

            _basicModelsInitStarted = true;

            if (m_ServerModel.IsNullOrDestroyed())
            {
                m_ServerModel = gameObject.AddComponent<ServerModel>();
            }

            // add user model
            if (UserModelGo.IsNullOrDestroyed())
            {
                UserModelGo = new GameObject("UserModel", typeof(RectTransform), typeof(UserModel));
                UserModelGo.transform.SetParent(transform);
            }

            if (UserModel.Instance.FirebaseScript.IsNullOrDestroyed())
            {
                UserModel.Instance.FirebaseScript = UserModelGo.AddComponent<model.firebase.FirebaseScript>();
            }

            if(UserModel.Instance.FacebookScript.IsNullOrDestroyed())
            {
                UserModel.Instance.FacebookScript = UserModelGo.AddComponent<model.facebook.FacebookScript>();
            }

            UserModel.Instance.Init();

            // flag
            _basicModelsInitialized = true;
        }

        /// <summary>
        /// Loading is hidden even when the profile is already initialized; that case then returns
        /// without showing the login screen.
        /// </summary>
        public void ShowLoginScreenOnLoading()
        {
            ScreenHolder.Instance.HideLoading();

            // if user profile is already inited - do nothing.
            if (_isProfileInitialized)
            {
                return;
            }

            if (ScreenHolder.Instance.GetScreenById<LoadGameLoginScript>().IsNullOrDestroyed())
            {
                ScreenHolder.Instance.AddCustomScreenItem<LoadGameLoginScript>(new ScreenItem(Instantiate(
                    Resources.Load<LoadGameLoginScript>(ScreenHolder.GetPathId<LoadGameLoginScript>()))));
            }

            ScreenHolder.Instance.ShowScreen<LoadGameLoginScript>();
        }

        /// <summary>
        /// Returns without action once the intro screen is gone, which InitGame causes by
        /// destroying it, so a late login callback cannot bring back the loading screen.
        /// </summary>
        public void LogInComplete()
        {
            if (ScreenHolder.Instance.GetScreenById<LoadGameIntroScript>().IsNullOrDestroyed())
            {
                return;
            }

            if (ScreenHolder.Instance.GetScreenById<LoadGameLoading>().IsNullOrDestroyed())
            {
                ScreenHolder.Instance.AddCustomScreenItem<LoadGameLoading>(new ScreenItem(Instantiate(
                    Resources.Load<LoadGameLoading>(ScreenHolder.GetPathId<LoadGameLoading>()))));
            }

            ScreenHolder.Instance.ShowScreen<LoadGameLoading>();
        }

        /// <summary>
        /// The save listener, lucky wheel refresh and TimerManazerView check run on every call, so
        /// each call adds another save-on-time-change listener; only the first call reaches
        /// InitScripts and InitGame.
        /// </summary>
        public void InitUserProfileComplete()
        {
            TimeManager.Instance.SignalTimeManagerChanged.AddListener(() => GameModel.Instance.Save());

            if (!LuckyWheelButtonScript.Instance.IsNullOrDestroyed())
            {
                LuckyWheelButtonScript.Instance.RefreshOnTimeManagerInit();
            }

            // time manager view script
            if (m_TimerManazerView.IsNullOrDestroyed())
            {
                m_TimerManazerView = gameObject.AddComponent<TimerManazerView>();
            }

            // Init Scripts And Start Game
            if (_isProfileInitialized)
            {
                return;
            }

            // Set before the heavy init, so a call made during InitScripts or InitGame returns at
            // the guard above.
            _isProfileInitialized = true;
            
            InitScripts();
            InitGame();
        }

        /// <summary>
        /// Builds gameplay services in order: the slot factory from the profile's test group comes
        /// first, then the pool, ads, helper components, effect and tutorial layers, cross promo
        /// and screens. Banner setup is last and runs only when banners are enabled. ObjectPoolGo
        /// and EffectHelperGo must exist after this, since InitGame reorders them.
        /// </summary>
        private void InitScripts()
        {
            SlotsFactory.Init(UserModel.Instance.UserProfileVo.TestGroup);

            // init object pool
            if (ObjectPoolGo.IsNullOrDestroyed())
            {
                ObjectPoolGo = new GameObject("ObjectPoolGo", typeof(RectTransform), typeof(ObjectPoolGO));
                ObjectPoolGo.transform.SetParent(CanvasMain.transform, false);
                ((RectTransform)ObjectPoolGo.transform).SetAnchor(AnchorPresets.StretchAll, 0, 0);
            }

            // init ads helper
            InitAds();

            // rateUs script..
            if (m_RateUsMediator.IsNullOrDestroyed())
            {
                m_RateUsMediator = gameObject.AddComponent<RateUsMediator>();
            }

            // brain script..
            if (m_BrainScript.IsNullOrDestroyed())
            {
                m_BrainScript = gameObject.AddComponent<BrainScript>();
            }

            // purchase script
            if (m_PurchaseScript.IsNullOrDestroyed())
            {
                m_PurchaseScript = gameObject.AddComponent<PurchaseScript>();
            }

            // WinPrototypes script
            if (m_WinPrototypes.IsNullOrDestroyed())
            {
                // WinPrototypes is a plain object rather than a component; the same null check
                // covers it.
                m_WinPrototypes = new WinPrototypes();
            }

            // LiveOpsController script
            if (LiveOpsController.IsNullOrDestroyed())
            {
                LiveOpsController = gameObject.AddComponent<LiveOpsController>();
            }

            // Oponents Helper script
            if (m_OponentsHelper.IsNullOrDestroyed())
            {
                m_OponentsHelper = LoadResourcesCache.Instance.LoadAndInit<OponentsHelper>("Prefabs/OponentsHelper");
            }

            // LoopHelper script
            if (m_LoopsHelper.IsNullOrDestroyed())
            {
                m_LoopsHelper = gameObject.AddComponent<LoopHelper>();
            }

            // Effect Helper container
            if (EffectHelperGo.IsNullOrDestroyed())
            {
                EffectHelperGo = new GameObject("EffectHelper", typeof(RectTransform), typeof(EffectHelper));
                EffectHelperGo.transform.SetParent(CanvasMain.transform, false);
                ((RectTransform)EffectHelperGo.transform).SetAnchor(AnchorPresets.StretchAll, 0, 0);
            }

            // Tutorial controller
            if (TutorialGo.IsNullOrDestroyed())
            {
                TutorialGo = new GameObject("Tutorial", typeof(RectTransform), typeof(TutorialController));
                TutorialGo.transform.SetParent(CanvasMain.transform, false);
                ((RectTransform)TutorialGo.transform).SetAnchor(AnchorPresets.StretchAll, 0, 0);
            }

            if (m_CrossPromo.IsNullOrDestroyed())
            {
                // CrossPromo is taken from its singleton instead of being created here.
                m_CrossPromo = CrossPromo.Instance;
            }

            ScreenHolder.Instance.InitScreensAfterLoading();

            // banner controler init
            if (Banner.IsBannerEnabled())
            {
                BannerControler.Instance.Init();
            }
        }

        private void InitNotifications()
        {
            if (NotificationGo.IsNullOrDestroyed())
            {
                NotificationGo = LoadResourcesCache.Instance.LoadAndInit<GameObject>("LoadGame/NotificationManager");
                NotificationGo.transform.SetParent(transform);
                ((RectTransform)NotificationGo.transform).SetAnchor(AnchorPresets.StretchAll, 0, 0);
            }
        }

        private void InitSocial()
        {
            if (SocialManagerGo.IsNullOrDestroyed())
            {
                SocialManagerGo = LoadResourcesCache.Instance.LoadAndInit<GameObject>("Prefabs/Social/SocialManager");
                SocialManagerGo.transform.SetParent(transform);
                ((RectTransform)SocialManagerGo.transform).SetAnchor(AnchorPresets.StretchAll, 0, 0);
            }
        }

        private void InitAds()
        {
            if (m_AdsHelper.IsNullOrDestroyed())
            {
                m_AdsHelper = gameObject.AddComponent<AdsHelper>();
            }
        }

        /// <summary>
        /// Counts the session and saves before anything else, and seeds a default city when none is
        /// stored. It then reorders the canvas layers, shows the main menu and destroys the three
        /// loading screens.
        /// </summary>
        private void InitGame()
        {
            GameModel.Instance._GameState.SessionCounter++;
            GameModel.Instance._GameState.CanAutoSetbetOnStart = true;
            GameModel.Instance.Save();

            var cityBuilderGameState = UserModel.Instance.UserProfileVo.CityBuilderState;
            // A UniqIdCounter of zero is treated as no saved city. The default city JSON and its
            // default timers are loaded, and the counter is raised by one right after loading. The
            // profile is then saved so the seeded city and timers persist.
            if (cityBuilderGameState.UniqIdCounter == 0)
            {
                cityBuilderGameState = JsonConvert.DeserializeObject<CityBuilderStorageVO>(CityBuilderGameLogic.DEFAULT_CITY);
                UserModel.Instance.UserProfileVo.CityBuilderState = cityBuilderGameState;
                cityBuilderGameState.UniqIdCounter++;

                var timers = JsonConvert.DeserializeObject<Dictionary<string, TimerInfoVO>>(CityBuilderGameLogic.DEFAULT_CITY_TIMERS);
                UserModel.Instance.UserProfileVo.TimeManagerState._RunningTimer.Merge(timers, true);

                UserModel.Instance.UserProfileVo.Save();
            }

            BuildingFactory.Init(cityBuilderGameState);
            // Before the lobby shows, so that the tournament tile finds its manager.
            InitSocial();

            // Each SetAsFirstSibling moves its object to index 0, so after the four calls the
            // canvas begins with ScreenHolder, preloader, effect helper and object pool. Other
            // children, such as the tutorial layer, keep their order after them and draw on top.
            ObjectPoolGo.transform.SetAsFirstSibling();
            EffectHelperGo.transform.SetAsFirstSibling();
            PreloaderContainerGo.transform.SetAsFirstSibling();
            ScreenHolderGo.transform.SetAsFirstSibling();

            // handle loading status

            ScreenHolder.Instance.ShowScreen<MainMenuScreenView>();

            // The loading screens are destroyed only after the main menu is shown; LogInComplete
            // relies on the intro screen being gone to do nothing.
            ScreenHolder.Instance.DestroyScreen<LoadGameIntroScript>();
            ScreenHolder.Instance.DestroyScreen<LoadGameLoginScript>();
            ScreenHolder.Instance.DestroyScreen<LoadGameLoading>();
            
            // load notifications.
            InitNotifications();
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.WelcomeSound);
            UserModel.Instance.CheckLocalProfileDeleted();
        }

        /// <summary>
        /// Ignored until the profile is initialized. Losing focus starts a 600 second timer. On
        /// regaining focus, the next server time refresh syncs TimeManager; if that timer has
        /// expired and the app has run at least 120 seconds, a virtual session starts. For example,
        /// coming back after 11 minutes starts a new virtual session, while coming back after 5
        /// minutes does not.
        /// </summary>
        private void OnApplicationFocus(bool hasFocus)
        {
            if (_isProfileInitialized == false)
            {
                return;
            }

            const string TIMER_ID = "ApplicationFocusLostTimerId";

            if (hasFocus)
            {
                InternetChecker.Instance.SignalRefreshServerTime.AddOnce(()=>
                {
                    TimeManager.Instance.SynchServerTime(InternetChecker.Instance.ServerTimeUtc);

                    // check for active session
                    if (TimeManager.Instance.IsExpired(TIMER_ID) && Time.realtimeSinceStartup >= 120.0f)
                    {
                        GameActionListenerManager.Instance.ActionStartApplicationVirtual();
                        AnalyticsWrapper.TrackSpinEnd("start_virtual_session");
                    }
                });

                // The focus action fires 2 seconds later, and the flag keeps further focus gains
                // in that window from queuing a second one; the callback clears it.
                if (m_DispatchActionFocusIn == false)
                {
                    CallBackManager.Instance.AddCallBack(2f, () =>
                    {
                        GameActionListenerManager.Instance.ActionFocusedApplication();
                        m_DispatchActionFocusIn = false;
                    });

                    m_DispatchActionFocusIn = true;
                }
            }
            else
            {
                TimeManager.Instance.CreateTimer(TIMER_ID, 600f);
            }
        }

        private void Update()
        {
            TryToSetFirstSessionTime();
        }

        /// <summary>
        /// Runs every frame from Update. It stores the server time as the first start time only
        /// when all of these hold: both singletons exist, the user profile is initialized, the
        /// first internet check has ended, and the session counter is at most 1. The stored first
        /// start must also have negative total seconds, which counts as not yet set.
        /// </summary>
        private void TryToSetFirstSessionTime()
        {
            if (InternetChecker.Instance != null && UserModel.Instance != null && UserModel.Instance._isProfileInitialized && InternetChecker.Instance.FirstCheckingInProgress == false &&
            UserModel.Instance.UserProfileVo.SessionCounter <= 1 && UserModel.Instance.UserProfileVo.ApplicationFirstTimeStart.TotalSeconds() < 0)
            {
                UserModel.Instance.UserProfileVo.ApplicationFirstTimeStart = InternetChecker.Instance.ServerTimeUtc;
            }
        }

        #region MIRRORS

        private static Action adm;
        #endregion
    }
}
