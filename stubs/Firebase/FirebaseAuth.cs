// Stand-in for Firebase Authentication (Firebase.Auth): only what the game calls. The signed-in user is kept in PlayerPrefs.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Auth
{
    public class Credential
    {
        internal readonly string Provider;
        internal readonly string Token;

        internal Credential(string provider, string token)
        {
            Provider = provider;
            Token = token;
        }
    }

    public static class FacebookAuthProvider
    {
        public static Credential GetCredential(string accessToken)
        {
            return new Credential("facebook.com", accessToken);
        }
    }

    public class FirebaseUser
    {
        public string UserId { get; }
        public bool IsAnonymous { get; }

        internal FirebaseUser(string userId, bool isAnonymous)
        {
            UserId = userId;
            IsAnonymous = isAnonymous;
        }
    }

    public class FirebaseAuth
    {
        const string UserKey = "FirebaseAuth.CurrentUser";
        static FirebaseAuth instance;
        FirebaseUser currentUser;
        string loadedPath;

        public event EventHandler StateChanged;
        public event EventHandler IdTokenChanged;

        public static FirebaseAuth DefaultInstance
        {
            get { return instance ?? (instance = new FirebaseAuth()); }
        }

        /// <summary>The user saved in PlayerPrefs, read again when the data folder changes.</summary>
        public FirebaseUser CurrentUser
        {
            get
            {
                if (loadedPath != Application.persistentDataPath)
                {
                    loadedPath = Application.persistentDataPath;
                    currentUser = null;
                    string saved = PlayerPrefs.HasKey(UserKey) ? PlayerPrefs.GetString(UserKey) : string.Empty;
                    int bar = saved.IndexOf('|');
                    if (bar > 0)
                    {
                        currentUser = new FirebaseUser(saved.Substring(bar + 1), saved.Substring(0, bar) == "anonymous");
                    }
                }
                return currentUser;
            }
        }

        /// <summary>Keeps a signed-in anonymous user; otherwise signs in a new one with a new id.</summary>
        public Task<FirebaseUser> SignInAnonymouslyAsync()
        {
            return StubFrames.Complete(() =>
            {
                FirebaseUser user = CurrentUser;
                if (user == null || !user.IsAnonymous)
                {
                    SetUser(new FirebaseUser(Guid.NewGuid().ToString("N").Substring(0, 28), true));
                }
                return currentUser;
            });
        }

        /// <summary>The same credential always gives the same user id.</summary>
        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            return StubFrames.Complete(() =>
            {
                // Only an empty token is refused here; the real service also checks the token with
                // its provider and fails sign-in for an invalid or expired one.
                if (string.IsNullOrEmpty(credential.Token))
                {
                    throw new InvalidOperationException("The supplied auth credential is malformed.");
                }
                // The uid is derived from provider and token, so a new token for the same account
                // gives a different user here, while the real service keeps one uid per linked
                // account.
                byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(credential.Provider + "|" + credential.Token));
                string uid = Convert.ToBase64String(hash).Replace('+', 'A').Replace('/', 'B').Substring(0, 28);
                FirebaseUser user = CurrentUser;
                if (user == null || user.UserId != uid)
                {
                    SetUser(new FirebaseUser(uid, false));
                }
                return currentUser;
            });
        }

        public void SignOut()
        {
            if (CurrentUser != null)
            {
                SetUser(null);
            }
        }

        void SetUser(FirebaseUser user)
        {
            currentUser = user;
            if (user == null)
            {
                PlayerPrefs.DeleteKey(UserKey);
            }
            else
            {
                PlayerPrefs.SetString(UserKey, (user.IsAnonymous ? "anonymous" : "credential") + "|" + user.UserId);
            }
            PlayerPrefs.Save();
            StateChanged?.Invoke(this, EventArgs.Empty);
            IdTokenChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
