/*
 * Manages sign-in, the per-device cookie of user ids and the user profile, in one MonoBehaviour
 * that persists across scenes. Init starts FirebaseScript and FacebookScript, and once
 * InitComplete has been called twice, TryAutoLogin picks an anonymous or a Facebook login.
 * LogInComplete then loads the cookie, from local storage or from the server by device identifier,
 * and after that the profile. The ...Complete handlers reconcile the server profile, the local
 * copy and the cookie's last user by user id and version, retrying a limited number of times.
 * InitUserProfileComplete then saves the cookie, updates the profile and notifies listeners. After
 * that, Update writes the profile locally and to the server about once per second whenever its
 * Version has grown.
 */
using System;
using System.Linq;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.storage;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model.facebook;
using Assets.Main.src.app.model.firebase;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.inGameNotification;
using Assets.Main.src.app.components;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using Facebook.Unity;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Main.src.app.model.user
{
    /// <summary>
    /// The public methods ending in Complete continue the sequence started by the requests this
    /// class makes to FirebaseScript and FacebookScript, so the order of those calls drives the
    /// whole login flow.
    /// </summary>
    public class UserModel : MonoBehaviour, Scripts.Core.EditorUtils.EditorAtributes.IInspectable
    {
        public static UserModel Instance;
        /// <summary>
        /// Number of InitComplete calls still awaited; Init resets it to 2, one for each script it
        /// starts.
        /// </summary>
        public int WaitInitCount = 2;
        public FirebaseScript FirebaseScript;
        public FacebookScript FacebookScript;
        public CookieVo CookieVo;
        private const string COOKIE_VO_KEY = "CookieVo";
        public UserProfileVo UserProfileVo;
        private const string USER_PROFILE_VO_KEY = "UserProfileVo";
        /// <summary>
        /// Version last written by SaveUserProfile; compared against UserProfileVo.Version to
        /// decide whether anything needs saving.
        /// </summary>
        private long m_lastSavedProfileVersion;
        /// <summary>
        /// Set by InitUserProfileComplete and never cleared here; SaveUserProfile writes nothing
        /// while it is false.
        /// </summary>
        public bool _isProfileInitialized;
        /// <summary>
        /// Seconds left until Update next calls SaveUserProfile.
        /// </summary>
        private float m_saveTime = REFRESH_SAVE_TIME;
        private const float REFRESH_SAVE_TIME = 1f;
        /// <summary>
        /// Retry counters for the two server-read handlers: each is incremented before the check
        /// against 3, so values 1 and 2 retry, 3 falls back and resets to 0, giving two re-reads at
        /// most.
        /// </summary>
        private int _notMyProfileCounter = 0;
        private int _nullProfileFromCookieCounter = 0;
        /// <summary>
        /// Counts InitUserProfileComplete runs since the last FacebookButtonClick; any value above
        /// 1 is reported to analytics.
        /// </summary>
        public int _initProfileCounterWithoutLoginButtonClick = 0;
        /// <summary>
        /// Seconds between the previously stored startup timestamp and this login, set by
        /// LastLoginSecondsRecount; 0 when no earlier timestamp was stored.
        /// </summary>
        public long LastLoginDelaySeconds;

        [ShowAsButton]
        public void ClearProfilePlayePreferencies()
        {
            // Deletes every PlayerPrefs key, not only profile data, and flushes the change to disk
            // immediately.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }


        [ShowAsButton]
        public void SaveProfile()
        {
            UserProfileVo.Save();
        }

        private void Awake()
        {
            // A later Awake would overwrite Instance; DontDestroyOnLoad keeps this object, its
            // login state and its Update save loop alive across scene loads.
            Instance = this;
            DontDestroyOnLoad(this);
        }


        private void Start()
        {
            
        }


        public void Init()
        {
            // Reset before starting both scripts, so a repeated Init again waits for exactly two
            // completions.
            WaitInitCount = 2;
            FirebaseScript.Init();
            FacebookScript.Init();
        }

        public void InitComplete(string source)
        {
            // Only the call that brings the count to exactly 0 starts auto login; any extra call
            // drives it negative and is reported instead of logging in again.
            WaitInitCount--;
            if (WaitInitCount == 0)
            {
                TryAutoLogin();
            }

            if (WaitInitCount < 0)
            {
                AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" + " <0 WaitInitCount:" + WaitInitCount);
            }
        }

        public void TryAutoLogin()
        {
            // A first session (SessionCounter 0 or below) always signs in anonymously and records
            // the first-run analytics events.
            if (GameModel.Instance._GameState.SessionCounter <= 0)
            {
                LoginAnonymous();
                AnalyticsWrapper.TrackFirstRun();
                AnalyticsWrapper.TrackNordedorGames();
            }
            else
            {
                int currentLevel = LocalStorage.Load<int>(AllDefinitions.FACEBOOK_LOGIN_SKIP_LEVEL_ID);

                // A player at or past the stored skip level with no active Facebook session goes
                // anonymous; everyone else gets a Facebook auto-login attempt.
                if (currentLevel >= AllDefinitions.FACEBOOK_LOGIN_SKIP_LEVEL && FB.IsLoggedIn == false )
                {
                    LoginAnonymous();
                }
                else
                {
                    FacebookScript.TryAutoLoginOnLoading();
                }
            }
        }

        private void InitCookies()
        {
            // A stored cookie with at least one user id skips the server read; otherwise the
            // cookie is requested by device identifier and InitUserProfile is left to
            // InitCookieFromServerComplete.
            CookieVo = SimpleLocalStorage.Get<CookieVo>(COOKIE_VO_KEY);

            if (CookieVo.IsNullOrDestroyed() || CookieVo.UserIds.Count <= 0)
            {
                FirebaseScript.ReadCookie(SystemInfo.deviceUniqueIdentifier);
                return;
            }
            InitUserProfile();
        }

        public void InitCookieFromServerComplete(CookieVo cookie)
        {
            // A null server cookie keeps whatever CookieVo already holds, possibly null;
            // SaveCookie later rebuilds a missing one, and profile loading continues either way.
            if (cookie != null)
            {
                CookieVo = cookie;
            }
            InitUserProfile();
        }
        /// <summary>
        /// The current user id is appended only when it differs from the last entry, so the list
        /// records distinct consecutive sign-ins: [A, B] plus A gives [A, B, A], while a further A
        /// leaves it unchanged.
        /// </summary>
        private void SaveCookie()
        {
            if (CookieVo.IsNullOrDestroyed())
            {
                AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" + $" snazil som sa ulozit null cookie({SystemInfo.deviceUniqueIdentifier}) UserProfileVo.UserId: +({UserProfileVo.UserId})");
                CookieVo = new CookieVo(GetCurrentUserId());
            }
            else if (GetCookieLastuserId() != GetCurrentUserId())
            {
                CookieVo.UserIds.Add(GetCurrentUserId());
            }

            // Stored locally first, then written to the server under the device identifier.
            SimpleLocalStorage.Set(COOKIE_VO_KEY,CookieVo);
            FirebaseScript.WriteCookie(SystemInfo.deviceUniqueIdentifier, CookieVo);
        }

        /// <summary>
        /// Returns the newest user id in the cookie, or an empty string when there is no cookie or
        /// it has no ids; callers treat empty as no previous user.
        /// </summary>
        private string GetCookieLastuserId()
        {
            var lastUserId = string.Empty;
            if (!CookieVo.IsNullOrDestroyed() && CookieVo.UserIds.Any())
            {
                lastUserId = CookieVo.UserIds[CookieVo.UserIds.Count - 1];
            }

            return lastUserId;
        }

        public void FacebookButtonClick()
        {
           // Reset so that the profile initialization this click leads to counts as the first one
           // again.
           _initProfileCounterWithoutLoginButtonClick = 0;
            // With no profile or an anonymous one the button logs in to Facebook; with a
            // non-anonymous profile it logs out.
            if (UserProfileVo == null || UserProfileVo.IsAnonymous)
            {
                LoginWithFacebook();
            }
            else
            {
                LogOut();
            }
        }

        private void LoginWithFacebook()
        {
            ScreenHolder.Instance.ShowLoading();
            FacebookScript.CallFBLogin();
        }

        public void LoginAnonymous()
        {
            ScreenHolder.Instance.ShowLoading();
            FirebaseScript.FirebaseLoginAnonymous();
        }

        public void LogInComplete()
        {
            // The bootstrap is notified before the cookie and profile chain starts.
            MainContextBootstrap.Instance.LogInComplete();
            InitCookies();
        }

        private void LogOut()
        {
            // An anonymous Firebase user is not signed out, so for it LogOut does nothing.
            if (!FirebaseScript.User.IsAnonymous)
            {
                FirebaseScript.SignOut();
                FacebookScript.CallFBLogout();
            }
        }

        public void LogOutComplete()
        {
            // Local storage is wiped, then a new anonymous login restarts the whole cookie and
            // profile chain.
            LocalStorage.ClearAllREFACTORING();
            LoginAnonymous();
        }

        public string GetCurrentUserId()
        {
            // Returns the Firebase user's id, or an empty string when no user exists; an empty id
            // is reported but still returned, so callers can receive it.
            var uid = string.Empty;
            if (FirebaseScript.User != null)
            {
                uid = FirebaseScript.User.UserId;
            }
            
            if (string.IsNullOrEmpty(uid))
            {
                AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "/ error: string.IsNullOrEmpty(uid)!!!!", true);
            }

            return uid;
        }

        private void InitUserProfile()
        {
            // The local copy, possibly null, is loaded before the server read so that the server
            // handlers can compare the two.
            UserProfileVo = SimpleLocalStorage.Get<UserProfileVo>(USER_PROFILE_VO_KEY);
            FirebaseScript.ReadUserProfile(GetCurrentUserId());
        }

        /// <summary>
        /// Reconciles the server profile of the current user with the local copy. A null result
        /// first tries the cookie's last user id; failing that, it keeps the local profile (taking
        /// it over under the current id) or creates a new profile and cookie. A matching id takes
        /// the server copy when it is at least as new. A foreign id is re-read twice, then the
        /// local copy is kept if it is the user's own, else the server copy is adopted under the
        /// current id.
        /// </summary>
        public void ReadUserProfileFromServerComplete(UserProfileVo profileVo)
        {
            var lastUserId = GetCookieLastuserId();
            if (profileVo == null)
            {
                if (!string.IsNullOrEmpty(lastUserId))
                {
                    // The second argument marks this as a read for the cookie's last user;
                    // returning here defers InitUserProfileComplete to that read's handler.
                    FirebaseScript.ReadUserProfile(lastUserId, true);
                    return;
                }

                if (!UserProfileVo.IsNullOrDestroyed())
                {
                   
                    // A local profile already owned by the current user is kept as is; another
                    // user's local profile is adopted by rewriting its UserId.
                    if (UserProfileVo.UserId == GetCurrentUserId())
                    {
                        AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" +System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" + $" cookieId({SystemInfo.deviceUniqueIdentifier}) serverProfileId(NULL) currentUserId({GetCurrentUserId()}) localProfileId({UserProfileVo.UserId}) - nemam cookie, nemam profil na serveri, lokalny profil patri mne - nic nrobim necham lokalny profil");
                        
                        // neriesim, je to moj profik, akceptujem local profilik ako aktualny a beriem ho ako nove usera ak niejake data localCookie zmiznu
                    }
                    else
                    {
                        AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" +System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" + $" cookieId({SystemInfo.deviceUniqueIdentifier}) serverProfileId(NULL) currentUserId({GetCurrentUserId()}) localProfileId({UserProfileVo.UserId}) - nemam cookie, nemam profil na serveri, lokalny profil nie je moj - akceptujem lokalny profil a migrujem an svoj");
                        UserProfileVo.UserId = GetCurrentUserId();
                        //neriesim, nie je to moj lokal profilik, akceptujem ho ako nove aktualny profilik a beriem ho ako aktualneho, zmigrujem ho na svoju uid user
                    }
                }
                else
                {
                    AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" +
                                                    System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" +
                                                    " nemam profil na serveri, nemam cookie, nemam lokalny profil, vytvaram noveho usera  gameModelSession: "+GameModel.Instance._GameState.SessionCounter);
                    UserProfileVo = new UserProfileVo(GetCurrentUserId());
                    // A new cookie is created with the new profile; SaveCookie in
                    // InitUserProfileComplete stores it.
                    CookieVo = new CookieVo(GetCurrentUserId());
                    // neriesim nemam profil na serveri, nemam cookie, nemam lokalny profil, vytvaram noveho usera 
                }
            }
            else if (profileVo.UserId == GetCurrentUserId())
            {
                if (UserProfileVo == null)
                {
                    UserProfileVo = profileVo;
                }
                else if (UserProfileVo.UserId == profileVo.UserId)
                {
                    // Equal versions favour the server: server 5 and local 5 replaces the local
                    // copy, while server 4 and local 5 keeps the local copy unless
                    // ForceOverrideVersion is set.
                    if (profileVo.Version >= UserProfileVo.Version || profileVo.ForceOverrideVersion)
                    {
                        UserProfileVo = profileVo;
                    }
                    else
                    {
                        AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" + " error: lokalna verzia profilu je vacsia ako na serveri!");
                    }
                }
                else
                {
                    // A local profile belonging to a different user is replaced by the server
                    // copy.
                    AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" + " error: naposledy tu bol prihlaseny niekto iny nahradim svojim profilom zo serveru");
                    UserProfileVo = profileVo;
                }
            }
            else
            {
                // The server returned a profile with another user's id; the same read is repeated
                // before falling back.
                _notMyProfileCounter++;

                if (_notMyProfileCounter < 3)
                {
                    AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" + $" cookieId({SystemInfo.deviceUniqueIdentifier}) serverProfileId({profileVo.UserId}) currentUserId({GetCurrentUserId()}) - server profil nie je moj loadni este raz tryNo({_notMyProfileCounter})");
                    
                    FirebaseScript.ReadUserProfile(GetCurrentUserId());
                    return;
                }
                _notMyProfileCounter = 0;

                // After the retries, the user's own local copy is kept untouched; otherwise the
                // server profile is taken and rewritten to the current user id.
                if (!UserProfileVo.IsNullOrDestroyed())
                {
                
                    if (UserProfileVo.UserId == GetCurrentUserId())
                    {
                        AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" +System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" + $" cookieId({SystemInfo.deviceUniqueIdentifier}) serverProfileId({profileVo.UserId}) currentUserId({GetCurrentUserId()}) localProfileId({UserProfileVo.UserId}) - server profil nie je moj, nacitam z mojej lokalnej zalohy!");
                    }
                    else
                    {
                        AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" + $" cookieId({SystemInfo.deviceUniqueIdentifier}) serverProfileId({profileVo.UserId}) currentUserId({GetCurrentUserId()}) localProfileId({UserProfileVo.UserId}) - server profil nie je moj, lokalna zaloha nie je moja, akceptujem server profil!");
                        UserProfileVo = profileVo;
                        UserProfileVo.UserId = GetCurrentUserId();
                    }
                       
                }
                else
                {
                    AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" +
                                                    System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" +
                                                    $" cookieId({SystemInfo.deviceUniqueIdentifier}) serverProfileId({profileVo.UserId}) currentUserId({GetCurrentUserId()}) - server profil nie je moj, lokalna zaloha je NULL, akceptujem server profil!");
                    UserProfileVo = profileVo;
                    UserProfileVo.UserId = GetCurrentUserId();
                }

            }
            // Reached by every branch that does not return; retries and the cookie lookup return
            // early and finish through a later handler call.
            InitUserProfileComplete();
        }

        /// <summary>
        /// Handles the profile read for the cookie's last user. A null result with no local copy
        /// re-reads the current user twice, then creates a new profile; an anonymous or own local
        /// copy is adopted under the current id; any other local copy is replaced by a new profile.
        /// A non-null result is taken if it is the user's own, migrated if it is anonymous, and
        /// otherwise leads to a fresh profile or to keeping the user's own local copy.
        /// </summary>
        public void ReadUserProfileCookieFromServerComplete(UserProfileVo profileVo)
        {
            if (profileVo == null)
            {
                if (UserProfileVo == null)
                {
                    _nullProfileFromCookieCounter++;

                    if (_nullProfileFromCookieCounter < 3)
                    {
                        AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" + $" cookieId({SystemInfo.deviceUniqueIdentifier}) serverProfileId(NULL) currentUserId({GetCurrentUserId()}) localProfileId(NULL) - nacitam server profil z cookie ktory neexistuje, skusim nacitat profil aktualnehu usera este raz, pokusNo({_nullProfileFromCookieCounter})");
                        // The retry asks for the current user's profile, not the cookie's last
                        // user.
                        FirebaseScript.ReadUserProfile(GetCurrentUserId());
                        return;
                    }
                    _nullProfileFromCookieCounter = 0;

                    AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" +
                                                    System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" +
                                                    $" cookieId({SystemInfo.deviceUniqueIdentifier}) serverProfileId(NULL) currentUserId({GetCurrentUserId()}) localProfileId(NULL) - nacitam  server profil z cookie na ktory neexistuje, nemam lokalnu zalohu, vytvaram novy profil!!! ");
                    UserProfileVo = new UserProfileVo(GetCurrentUserId());
                
                }
                else if (UserProfileVo.IsAnonymous || UserProfileVo.UserId == GetCurrentUserId())
                {
                    AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" +
                                                    System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" +
                                                    $" cookieId({SystemInfo.deviceUniqueIdentifier}) serverProfileId(NULL) currentUserId({GetCurrentUserId()}) localProfileId({UserProfileVo.UserId}) - nacitam  server profil z cookie ktory neexistuje, mam lokalnu zalohu ktoru si vezmem");
                   UserProfileVo.UserId = GetCurrentUserId();
                }
                else
                {
                    AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" +
                                                    System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" +
                                                    $" cookieId({SystemInfo.deviceUniqueIdentifier}) serverProfileId(NULL) currentUserId({GetCurrentUserId()}) localProfileId({UserProfileVo.UserId}) - nacitam  server profil z cookie ktory neexistuje, mam lokalnu zalohu ktora nie je moja alebo nie je anonymna - vytvaram novy profil");
                    UserProfileVo = new UserProfileVo(GetCurrentUserId());
                }
            }
            else if (profileVo.UserId == GetCurrentUserId())
            {
                // The null-conditional is needed because the local profile may be null on this
                // branch.
                AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" +
                                                System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" +
                                                $" cookieId({SystemInfo.deviceUniqueIdentifier}) serverProfileId({profileVo.UserId}) currentUserId({GetCurrentUserId()}) localProfileId({UserProfileVo?.UserId}) - vratil sa mi moj server profil az z cookie to by sa nemalo diat");
                UserProfileVo = profileVo;
            }
            else if (profileVo.IsAnonymous)
            {
                AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" + "ak bol predo mnou prihlaseny anonym zmigrujem jeho profil na moj profil");
                UserProfileVo = profileVo;
                UserProfileVo.UserId = GetCurrentUserId();
            }
            else if (FirebaseScript.User.IsAnonymous)
            {
                AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" + " ak som tu nebol ja ale nejaky iny facebook user tak si zmazal lokalnu kesku alebo sa odlasil tak pojde odzaciatku");
                UserProfileVo = new UserProfileVo(GetCurrentUserId());
            }
            else if ( !UserProfileVo.IsNullOrDestroyed() && UserProfileVo.UserId == GetCurrentUserId())
            {
                // The other user's server profile is ignored, and the user's own local copy stays
                // as the current profile.
                AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" +
                                                System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" +
                                                $" cookieId({SystemInfo.deviceUniqueIdentifier}) serverProfileId({profileVo.UserId}) currentUserId({GetCurrentUserId()}) localProfileId({UserProfileVo.UserId}) - nacitam z profil z cookie, prisiel profil ktory nie je moj, zachranujem profil z lokalu");
            }
            else
            {
                AnalyticsWrapper.TrackException("" + this.GetType().Name + "/" +
                                                System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" + $" cookieId({SystemInfo.deviceUniqueIdentifier}) serverProfileId({profileVo.UserId}) currentUserId({GetCurrentUserId()}) localProfileId(NULL) - nacitam z profil z cookie, prisiel profil ktory nie je moj a nie je anonymny, ja nie som anonymny, nemam svoju lokalnu zalohu, - vytvaram novy profil!");
                UserProfileVo = new UserProfileVo(GetCurrentUserId());
            }
            InitUserProfileComplete();
        }


        private void InitUserProfileComplete()
        {
            _initProfileCounterWithoutLoginButtonClick++;//pre testovanie
            if (_initProfileCounterWithoutLoginButtonClick > 1)
            {
                AnalyticsWrapper.TrackException(
                    $"" + this.GetType().Name + "/" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "/" +
                    $" error: cookieId({SystemInfo.deviceUniqueIdentifier})  _initProfileCounterWithoutLoginButtonClick > 1  count:" +
                    _initProfileCounterWithoutLoginButtonClick);
            }
            
            AnalyticsWrapper.TrackSessionLogin();
            // The cookie is saved first so that it records the user this profile was initialized
            // for.
            SaveCookie();
            // The anonymous flag and the advertising id are refreshed from the current session on
            // every initialization.
            UserProfileVo.IsAnonymous = FirebaseScript.User.IsAnonymous;
            UserProfileVo.AdvertisingId = AndroidNativeFunctions.AndroidAdvertisementId();

            //ak je profik den2 - bol som zmazany
            if (UserProfileVo.SessionCounter == 0)
            {
                // A SessionCounter of 0 means the profile has never finished initialization, so
                // local storage is wiped before this session is counted.
                LocalStorage.ClearAllREFACTORING();
            }

            UserProfileVo.SessionCounter++;

            // Resetting to 0 makes the next Update tick save the profile whenever its Version is
            // above 0.
            m_lastSavedProfileVersion = 0;
            _isProfileInitialized = true;

            ProfileHelper.SIGNAL_USER_PROFILE_CHANGED.Dispatch();
            ProfileHelper.SIGNAL_SOFTCURRENCY_BALANCE_CHANGED.Dispatch(0, "DEFAULT", false, 0.4f);
            ScreenHolder.Instance.HideLoading();
            // Definitions and TimeManager start only after the profile is settled, because
            // TimeManager takes the profile's saved state, and LastLoginSecondsRecount relies on
            // TimeManager.Instance.
            AllDefinitions.Init();
            TimeManager.Init(UserProfileVo.TimeManagerState, InternetChecker.Instance.ServerTimeUtc);
            LastLoginSecondsRecount();

            // SessionCounter was just incremented, so 1 marks the first initialization of this
            // profile: a new profile at 0 reaches 1 here.
            if (UserProfileVo.SessionCounter == 1)
            {
                UserProfileVo.FirstTimeSetup();
            }

            MainContextBootstrap.Instance.InitUserProfileComplete();
            UserProfileVo.Save();
        }

        public void LastLoginSecondsRecount()
        {
            // A stored startup time of 1000 and a current timestamp of 1600 give a
            // LastLoginDelaySeconds of 600; the stored value then becomes 1600, so the next call
            // measures from this login.
            if (UserProfileVo.ApplicationStartupTimeSeconds == 0)
            {
                LastLoginDelaySeconds = 0;
            }
            else
            {
                LastLoginDelaySeconds = TimeManager.Instance.GetTimeStamp() - UserProfileVo.ApplicationStartupTimeSeconds;
            }
            UserProfileVo.ApplicationStartupTimeSeconds = TimeManager.Instance.GetTimeStamp();
        }

        //local data was cleared if testVar not match
        public void CheckLocalProfileDeleted()
        {
            // Both counters are bumped together on each call, so a local value that differs from
            // the profile's means local storage was lost: a profile at 7 with a wiped local 0
            // reports the clear, resyncs to 7, and both end at 8.
            const string testSessionCounterKey = "LocalProfile-testSessionCounterId";
            var testSessionCounterId = LocalStorage.Load<int>(testSessionCounterKey);

            //user had locadata - reset
            if (testSessionCounterId != UserProfileVo.ClearLocalProfileCounter)
            {
                testSessionCounterId = UserProfileVo.ClearLocalProfileCounter;

                //t1 reset
                AnalyticsWrapper.TrackClearedLocalStorage();
            }

            testSessionCounterId++;
            UserProfileVo.ClearLocalProfileCounter++;
            UserProfileVo.Save();
            LocalStorage.Save(testSessionCounterId, testSessionCounterKey);
        }


        public void SaveUserProfile()
        {
            // Saves only after initialization and only when the version has passed the last saved
            // one; the JSON returned by SimpleLocalStorage.Set is what gets sent to the server.
            if (_isProfileInitialized                     
                && UserProfileVo.Version > m_lastSavedProfileVersion
            )
            {
                //previousUid sa pouziva ked sa zmeni uid ale chcem stale v serveri updatovat predchoddzi profil
                var previousUid = UserProfileVo.UserId;
                var json = SimpleLocalStorage.Set(USER_PROFILE_VO_KEY, UserProfileVo);
                FirebaseScript.WriteUserProfile(GetCurrentUserId(), previousUid, json);
                m_lastSavedProfileVersion = UserProfileVo.Version;
            }
        }

        public void ClearProfile()
        {
            // Wipes the local history, notifications, PlayerPrefs and game model, then replaces
            // the profile and cookie with new ones for the current user and sends both to the
            // server.
            UserSpinCreditHistory.Clear();
            NotificationManager.Instance().Clear();
            PlayerPrefs.DeleteAll();
            GameModel.Instance.Init();
            PlayerPrefs.Save();

            UserProfileVo = new UserProfileVo(GetCurrentUserId());
            CookieVo = new CookieVo(GetCurrentUserId());
            FirebaseScript.ClearProfile(SystemInfo.deviceUniqueIdentifier, CookieVo, GetCurrentUserId(), JsonConvert.SerializeObject(UserProfileVo));
            // Saves stop here because the version check in SaveUserProfile fails for any version
            // up to long.MaxValue; InitUserProfileComplete sets it back to 0.
            m_lastSavedProfileVersion = long.MaxValue;
            ProfileHelper.SIGNAL_USER_PROFILE_CHANGED.Dispatch();
            ProfileHelper.SIGNAL_SOFTCURRENCY_BALANCE_CHANGED.Dispatch(0, "DEFAULT", false, 0.4f);
        }

        public void Update()
        {
            // Counts down in frame time, so SaveUserProfile runs about once per second at any
            // frame rate; the timer restarts at REFRESH_SAVE_TIME and drops any overshoot.
            m_saveTime -= Time.deltaTime;
            if (m_saveTime <= 0)
            {
                m_saveTime = REFRESH_SAVE_TIME;
                SaveUserProfile();
            }
        }
    }
}
