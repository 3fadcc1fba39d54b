/*
 * Connects the game to Firebase. Init checks the platform dependencies, repairs them if needed,
 * then sets up remote config and the auth listeners and reports completion to UserModel. The login
 * methods sign in anonymously or with a Facebook token, and a change of user is passed to
 * UserModel; SignOut reports the reverse. The database methods check their input, read or write
 * JSON for cookies under "cookies/{id}" and for profiles under "users/{id}", and send results back
 * to UserModel. Task results are handled in ContinueWith callbacks, and cancelled or faulted tasks
 * are logged through AnalyticsWrapper.TrackException rather than thrown.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.model.server;
using Assets.Main.src.app.model.user;
using DG.Tweening;
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.RemoteConfig;
using Newtonsoft.Json;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.model.firebase
{
    public class FirebaseScript : MonoBehaviour
    {
        /// <summary>
        /// Assigned in InitializeLogin, so login and sign-out calls need Init to have finished
        /// first.
        /// </summary>
        public FirebaseAuth Auth;
        /// <summary>
        /// The last user this class has seen. It is compared by reference with Auth.CurrentUser to
        /// detect sign-in and sign-out.
        /// </summary>
        public Firebase.Auth.FirebaseUser User;
        /// <summary>
        /// ClearProfile raises these from inside task callbacks: the first after the cookie write
        /// succeeds, the second after the profile write succeeds.
        /// </summary>
        public Signal ClearProfileCookieCompleted = new Signal();
        public Signal ClearProfileCompleted = new Signal();
        /// <summary>
        /// Treated as unavailable until Init checks it. It is checked again after an attempted
        /// repair.
        /// </summary>
        DependencyStatus m_dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

        ////////////// CONFIG//////////////////////
        Dictionary<string, object> defaultConfig = new Dictionary<string, object>();
        ////////////// CONFIG END/////////////////

        public FirebaseScript()
        {
        }

        public void Init()
        {
            // If dependencies are already available, initialization runs right away. Otherwise it
            // waits for FixDependenciesAsync and checks again before initializing.
            m_dependencyStatus = FirebaseApp.CheckDependencies();
            if (m_dependencyStatus != DependencyStatus.Available)
            {
                // This callback runs later, so Init returns before Firebase is ready. A cancel, a
                // fault or a still-missing dependency is logged and initialization stops, so
                // UserModel never gets its "firebase" completion.
                FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
                {
                    if (task.IsCanceled)
                    {
                        AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error: FixDependenciesAsync was canceled. ", false);
                        return;
                    }
                    if (task.IsFaulted)
                    {
                        AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error: - FixDependenciesAsync encountered an error: " + task.Exception, false);
                        return;
                    }
                    m_dependencyStatus = FirebaseApp.CheckDependencies();
                    if (m_dependencyStatus == DependencyStatus.Available)
                    {
                        InitializeFirebase();
                    }
                    else
                    {
                        AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error: - Could not resolve all Firebase dependencies: " + m_dependencyStatus, false);
                    }
                    return;
                });
            }

            else
            {
                InitializeFirebase();
            }
        }

        void InitializeFirebase()
        {
            InitializeDatabase();
            InitializeRemoteConfig();
            InitializeLogin();
            // Reported last, after remote config and the auth listeners are set up.
            UserModel.Instance.InitComplete("firebase");
        }
        ////////////////// LOGIN /////////////////
        void InitializeLogin()
        {
            Auth = FirebaseAuth.DefaultInstance;
            // Both handlers only log the current user id. The sign-in bookkeeping happens in
            // LogInComplete.
            Auth.StateChanged += AuthStateChanged;
            Auth.IdTokenChanged += IdTokenChanged;

        }
        public void FirebaseLoginAnonymous()
        {
            bool wasLoggedInBefore = Auth.CurrentUser != null && Auth.CurrentUser.IsAnonymous;
            // On success, LogInComplete compares the cached User with Auth.CurrentUser to decide
            // whether a new user signed in.
            Auth.SignInAnonymouslyAsync().ContinueWith(task => {
                if (task.IsCanceled)
                {
                    AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/FirebaseLoginAnonymous task.IsCanceled: ",false);
                    return;
                }
                if (task.IsFaulted)
                {
                    AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/FirebaseLoginAnonymous task.IsFaulted:" + task.Exception, false);
                    return;
                }
               
                if (task.IsCompleted)
                {
                    LogInComplete(wasLoggedInBefore);
                }
                return;
            });
        }
        public void LoginWithFacebookToken(string accessToken)
        {
            // Wraps the Facebook access token as a Firebase credential. A rejected token shows up
            // as a faulted task, which is logged and ends the flow.
            Credential credential =
                    Firebase.Auth.FacebookAuthProvider.GetCredential(accessToken);
            bool wasLoggedInBefore = Auth.CurrentUser != null && !Auth.CurrentUser.IsAnonymous;
            Auth.SignInWithCredentialAsync(credential).ContinueWith(task => {
                if (task.IsCanceled)
                {
                    AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name +  "/ LoginWithFacebookToken error: (task.IsCanceled " + task.Exception, false);
                    return;
                }
                if (task.IsFaulted)
                {
                    AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/LoginWithFacebookToken task.IsFaulted error: " + task.Exception, false);
                    return;
                }
                if (task.IsCompleted)
                {
                        LogInComplete(wasLoggedInBefore);
                    }  
                return;
            });
            
        }

        void LogInComplete(bool wasLoggedInBefore){
            // Only a change from the cached User object does anything here. If the reference is
            // the same, nothing happens.
            if (Auth.CurrentUser != User)
            {
                // signedIn is true when a non-null user has replaced the cached one. A null
                // current user after a cached one is only logged as a sign-out here, and UserModel
                // is not told.
                bool signedIn = User != Auth.CurrentUser && Auth.CurrentUser != null;
                if (!signedIn && User != null)
                {
                    AnalyticsWrapper.TrackDebug(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/Signed out: " + User.UserId);
                }
                User = Auth.CurrentUser;
                if (signedIn)
                {
                    AnalyticsWrapper.TrackDebug(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name +"/Signed in: " + User.UserId);
                    // Called only on sign-in, after User has been updated.
                    UserModel.Instance.LogInComplete();
                }
            }

        }

        public void SignOut()
        {
            AnalyticsWrapper.TrackDebug(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);
            // After signing out, a change from the cached User is expected. If the current user is
            // now null, it is logged as a sign-out, cached, and UserModel is told. If it is a
            // different non-null user, that user is cached and reported as an exception.
            Auth.SignOut();
            if (Auth.CurrentUser != User)
            {
                bool signedIn = User != Auth.CurrentUser && Auth.CurrentUser != null;
                if (!signedIn && User != null)
                {
                    AnalyticsWrapper.TrackDebug(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/Signed out: " + User.UserId);
                    User = Auth.CurrentUser;
                    UserModel.Instance.LogOutComplete();
                }
                if (signedIn)
                {
                    User = Auth.CurrentUser;
                    AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "nepodarilo sa odhlasit " + User.UserId,false);

                }
            }
        }

        // Track state changes of the auth object.
        void AuthStateChanged(object sender, System.EventArgs eventArgs)
        {
            if(Auth.CurrentUser != null){
                AnalyticsWrapper.TrackDebug(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ AuthStateChanged: " + Auth.CurrentUser.UserId);
            }
            else{
                AnalyticsWrapper.TrackDebug(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ AuthStateChanged: Auth.CurrentUser == null");
            }
        }

        void IdTokenChanged(object sender, System.EventArgs e)
        {
            if(Auth.CurrentUser != null){
                AnalyticsWrapper.TrackDebug(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ IdTokenChanged: " + Auth.CurrentUser.UserId);
            }
            else{
                AnalyticsWrapper.TrackDebug(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ IdTokenChanged: Auth.CurrentUser == null");
            }

        }

        ////////////////// LOGIN END/////////////
        ////////////////// DATABASE /////////////
        void InitializeDatabase(){
        }

        public void  ClearProfile(string cookieId, CookieVo cookie, string userId, string serializedProfile){
            // Drops this client's writes that have not been sent yet, so older queued values are
            // not applied after the clear.
            FirebaseDatabase.DefaultInstance.PurgeOutstandingWrites();
            // Writes the cookie first and the profile only after that succeeds. The second
            // argument is the node priority: 0 for the cookie, 1 for the profile. A failure at
            // either step is logged and stops the chain, so ClearProfileCompleted fires only if
            // both writes succeed.
            FirebaseDatabase.DefaultInstance
            .GetReference("cookies")
            .Child(cookieId)
            .SetRawJsonValueAsync(JsonConvert.SerializeObject(cookie), 0)
            .ContinueWith(task =>{
                if(task.IsFaulted || task.IsCanceled){
                    AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ClearProfile cookie write error: " + task.Exception, false);
                    return;
                }
                // Fires as soon as the cookie write finishes, before the profile write starts.
                ClearProfileCookieCompleted.Dispatch();

                FirebaseDatabase.DefaultInstance
                .GetReference("users")
                .Child(userId)
                .SetRawJsonValueAsync(serializedProfile, 1)
                .ContinueWith( task2 =>{
                    if(task2.IsFaulted || task2.IsCanceled){
                        AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ClearProfile profile write error: " + task2.Exception, false);
                        return;
                    }
                    ClearProfileCompleted.Dispatch();
                });
                FirebaseDatabase.DefaultInstance.GetReference("users").Push();

            });
           FirebaseDatabase.DefaultInstance.GetReference("cookies").Child(cookieId).Push();
        }

        public void WriteCookie(string cookieId, CookieVo cookie)
        {

            // An empty id, a null cookie or a cookie with no UserIds is rejected before
            // serializing, so such a cookie is never written over the stored node.
            if (string.IsNullOrEmpty(cookieId))
            {
                AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error:string.IsNullOrEmpty(cookieId)", false);
                return;
            }
            if (cookie == null)
            {
                AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error: cookie == null ("+cookieId+")", false);
                return;
            }
            if (cookie.UserIds.Count<=0)
            {
                AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error: cookie.UserIds.Count <= 0 (" + cookieId + ")", false);
                return;
            }
            string serializedCookie = string.Empty;
            try{
                serializedCookie = JsonConvert.SerializeObject(cookie);
            }catch(Exception e){
                AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error: neslo serializovat cookie(" + cookieId + "): " + e, false);
                return ;
            }
            // Output shorter than 5 characters is refused. For example "{}" has 2 characters and
            // would be rejected.
            if (string.IsNullOrEmpty(serializedCookie) || serializedCookie.Length < 5)
            {
                AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error: string.IsNullOrEmpty(serializedCookie) || serializedCookie.Length < 5 ("+cookieId+")" , false);
                return;
            }
            // Overwrites the whole "cookies/{cookieId}" node. Success needs no action; only cancel
            // and fault are logged.
            FirebaseDatabase.DefaultInstance
           .GetReference("cookies")
           .Child(cookieId)
           .SetRawJsonValueAsync(serializedCookie).ContinueWith(task => {
               if (task.IsCanceled)
               {
                   AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/WriteCookie task.IsCanceled error: " + task.Exception, false);
               }
               else if (task.IsFaulted)
               {
                   AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/WriteCookie task.IsFaulted error: " + task.Exception, false);
               }

               else if (task.IsCompleted)
               {
               }
           });
        }

        public void ReadCookie(string cookieId)
        {
            // If the cookie is missing, UserModel still receives null. A cancel, a fault or an
            // exception while handling the result is only logged, and UserModel is not called.
            FirebaseDatabase.DefaultInstance
                .GetReference("cookies")
                .Child(cookieId)
                .GetValueAsync().ContinueWith(task =>
                {
                    if (task.IsCanceled)
                    {
                        AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ReadCookie("+cookieId+") task.IsCanceled error: " + task.Exception, false);
                    }
                    else if (task.IsFaulted)
                    {
                        AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ ReadCookie("+cookieId+") task.IsFaulted error: " + task.Exception, false);
                    }
                    else if (task.IsCompleted)
                    {
                        try
                        {
                            DataSnapshot snapshot = task.Result;
                            String jsonString = snapshot.GetRawJsonValue();
                            CookieVo cookie = null;
                            // JSON that is empty or under 5 characters counts as no cookie on the
                            // server, so cookie stays null.
                            if (string.IsNullOrEmpty(jsonString) || jsonString.Length<5)
                            {
                                AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ ReadCookie task.IsCompleted string.IsNullOrEmpty(jsonString) || jsonString.Length < 5 ->este nemam cookie na serveri", false);
                            }
                            else
                            {
                                // A parse error here jumps to the catch below, which skips the
                                // UserModel call.
                                cookie = Newtonsoft.Json.JsonConvert.DeserializeObject<CookieVo>(jsonString);
                            }
                            UserModel.Instance.InitCookieFromServerComplete(cookie);
                        }
                        catch (Exception e)
                        {
                            AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ ReadCookie("+cookieId+")  task.IsCompleted error: " + e, false);
                        }
                    }


                }
            );
        }

        public void WriteUserProfile(string userId,string userProfileUserId, string serializedProfile)
        {
            // The checks run in this order: the id is present, the profile text is not null, the
            // profile's own user id matches userId so one user's data is not written under another
            // key, and the text has at least 10 characters.
            if (string.IsNullOrEmpty(userId))
            {
                AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error: string.IsNullOrEmpty(userId)" ,false);
                return;
            }
            if (serializedProfile == null)
            {
                AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error: userProfileVo == null ("+userId+")" ,false);
                return;
            }
            if (userProfileUserId != userId)
            {
                AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error: userProfileVo.UserId != userId ("+userId+")" ,false);
                return;
            }
            // Example: {"a":123} has 9 characters and fails this check.
            if (string.IsNullOrEmpty(serializedProfile) || serializedProfile.Length<10)
            {
                AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error: string.IsNullOrEmpty(serializedProfile) || serializedProfile.Length < 10 ("+userId+")"  ,false);
                return;
            }
            // Overwrites the whole "users/{userId}" node. Only cancel and fault are logged.
            FirebaseDatabase.DefaultInstance
                .GetReference("users")
                .Child(userId)
                .SetRawJsonValueAsync(serializedProfile).ContinueWith(task =>{
                    if (task.IsCanceled)
                    {
                        AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/WriteUserProfile task.IsCanceled error: " + task.Exception, false);
                    }
                    else if (task.IsFaulted)
                    {
                        AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/WriteUserProfile task.IsFaulted error: " + task.Exception, false);
                    }
                    else if (task.IsCompleted)
                    {

                    }
                });
        }
        /// <summary>
        /// isFromCookie only chooses which UserModel callback gets the result. Both get null when
        /// the stored JSON is empty or under 10 characters.
        /// </summary>
        public void ReadUserProfile(string userId, bool isFromCookie = false)
        {
            FirebaseDatabase.DefaultInstance
                .GetReference("users")
                .Child(userId)
                .GetValueAsync().ContinueWith(task =>
                    {
                        if (task.IsCanceled)
                        {
                            AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ ReadUserProfile isFromCookie(" + isFromCookie + ") task.IsCanceled error: " + task.Exception, false);
                        }
                        else if (task.IsFaulted)
                        {
                            AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ ReadUserProfile isFromCookie(" + isFromCookie + ")  task.IsFaulted error: " + task.Exception, false);
                        }
                        else if (task.IsCompleted)
                        {
                            try
                            {
                                DataSnapshot snapshot = task.Result;
                                String jsonString = snapshot.GetRawJsonValue();
                                UserProfileVo profile = null;
                                if (string.IsNullOrEmpty(jsonString) || jsonString.Length < 10)
                                {
                                    AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ ReadUserProfile isFromCookie(" + isFromCookie + ")  task.IsCompleted string.IsNullOrEmpty(jsonString) || jsonString.Length < 10 ->este nemam profil na serveri", false);
                                }
                                else
                                {
                                    // A parse error skips both UserModel callbacks and ends in the
                                    // catch below.
                                    profile = Newtonsoft.Json.JsonConvert.DeserializeObject<UserProfileVo>(jsonString);
                                }
                                if (isFromCookie)
                                {
                                    UserModel.Instance.ReadUserProfileCookieFromServerComplete(profile);
                                }
                                else
                                {
                                    UserModel.Instance.ReadUserProfileFromServerComplete(profile);
                                }
                            }
                            catch (Exception e)
                            {
                                // In this case neither UserModel callback runs for this read.
                                AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ReadUserProfile isFromCookie("+isFromCookie+")  task.IsCompleted error: " + e, false);
                            }
                        }
                });
        }
        ////////////////// DATABASE END/////////////
        ////////////////// CONFIG /////////////////
        void InitializeRemoteConfig() {
            // The only default key is "server_config". It is added with Add, which throws on a
            // duplicate key, so this method must run only once per instance. Until a fetch is
            // activated, GetValue returns this serialized default ServerConfingVO.
            defaultConfig.Add("server_config", JsonConvert.SerializeObject(  ServerConfingVO.GetDefaultConfig()));
            FirebaseRemoteConfig.Settings = new ConfigSettings
            {
                IsDeveloperMode = false
            };
            FirebaseRemoteConfig.SetDefaults(defaultConfig);
            // ServerModel gets a config straight away, from the defaults or from values already
            // active, before the network fetch in FetchData.
            ServerModel.Instance.InitConfig( FirebaseRemoteConfig.GetValue("server_config").StringValue);
            FetchData();
        }

        public void FetchData()
        {
            // A cache expiry of one tick (100 nanoseconds) means cached values count as expired at
            // once, so each call asks the server.
            System.Threading.Tasks.Task fetchTask =
                 FirebaseRemoteConfig.FetchAsync(
                 new TimeSpan(1L));
            // FetchComplete runs when the task ends, whatever the outcome.
            fetchTask.ContinueWith(FetchComplete);
        }

        void FetchComplete(Task task)
        {
            if (task.IsCanceled)
            {
                AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/FetchComplete task.IsCanceled error: " + task.Exception, false);
            }
            else if (task.IsFaulted)
            {
                AnalyticsWrapper.TrackException(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/FetchComplete task.IsFaulted error: " + task.Exception, false);
            }
            else if (task.IsCompleted)
            {
            }
            // The outcome is read from LastFetchStatus, not from the task, so this switch also
            // runs after a cancel or fault has been logged.
            switch (FirebaseRemoteConfig.Info.LastFetchStatus)
            {
                case LastFetchStatus.Success:
                    // Fetched values only become active here. ServerModel then gets the new
                    // "server_config" string through UpdateConfig rather than InitConfig.
                    FirebaseRemoteConfig.ActivateFetched();
                    ServerModel.Instance.UpdateConfig( FirebaseRemoteConfig.GetValue("server_config").StringValue);
                    break;
                // A failed fetch, whether from an error or throttling, and a pending fetch both
                // leave ServerModel on its current config.
                case LastFetchStatus.Failure:
                    switch (FirebaseRemoteConfig.Info.LastFetchFailureReason)
                    {
                        case FetchFailureReason.Error:
                            break;
                        case FetchFailureReason.Throttled:
                            break;
                    }
                    break;
                case LastFetchStatus.Pending:
                    break;
            }
        }
        ////////////////// CONFIG END/////////////
    }
}
