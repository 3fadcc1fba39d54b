// Stand-in for the Facebook SDK (Facebook.Unity): only what the game calls. Login signs in a local user whose id comes from SystemInfo.deviceUniqueIdentifier; app events go to the log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Only GET exists here, where the SDK also has POST and DELETE.
    /// </summary>
    public enum HttpMethod
    {
        GET
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    class Result : IGraphResult, ILoginResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public Texture2D Texture { get; set; }
    }

    public class AccessToken
    {
        public string TokenString { get; }
        public string UserId { get; }

        internal AccessToken(string userId)
        {
            UserId = userId;
            // A local string built from the user id, not a token issued by Facebook.
            TokenString = "standin-token-" + userId;
        }

        public static AccessToken CurrentAccessToken
        {
            get { return PlayerPrefs.HasKey(FB.UserKey) ? new AccessToken(PlayerPrefs.GetString(FB.UserKey)) : null; }
        }
    }

    public static class FB
    {
        internal const string UserKey = "FB.UserId";

        static string initializedFor;

        /// <summary>Kept for the data folder it was made in, so that a test starting the game afresh in a new folder starts the SDK again.</summary>
        public static bool IsInitialized
        {
            get { return initializedFor == Application.persistentDataPath; }
        }

        /// <summary>The login is kept in PlayerPrefs, as the SDK keeps its token between runs.</summary>
        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>
        /// onHideUnity is never called here, while the SDK calls it when its own interface hides or
        /// shows the game.
        /// </summary>
        public static void Init(Action onInitComplete, Action<bool> onHideUnity = null)
        {
            Firebase.StubFrames.Later(() =>
            {
                initializedFor = Application.persistentDataPath;
                onInitComplete?.Invoke();
            });
        }

        public static void ActivateApp()
        {
            Debug.Log("[Facebook] ActivateApp");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        /// <summary>
        /// Every login succeeds without a dialog: Cancelled stays false and Error null, and the
        /// requested permissions are only echoed back in the result.
        /// </summary>
        static void LogIn(IEnumerable<string> permissions, Action<ILoginResult> callback)
        {
            Firebase.StubFrames.Later(() =>
            {
                byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier));
                string userId = (BitConverter.ToUInt64(hash, 0) % 1000000000000000UL).ToString();
                PlayerPrefs.SetString(UserKey, userId);
                PlayerPrefs.Save();
                var result = new Result();
                result.ResultDictionary["user_id"] = userId;
                result.ResultDictionary["access_token"] = AccessToken.CurrentAccessToken.TokenString;
                result.ResultDictionary["permissions"] = string.Join(",", permissions ?? Enumerable.Empty<string>());
                result.RawResult = JsonConvert.SerializeObject(result.ResultDictionary);
                callback?.Invoke(result);
            });
        }

        public static void LogOut()
        {
            PlayerPrefs.DeleteKey(UserKey);
            PlayerPrefs.Save();
        }

        /// <summary>Answers "me" queries with the signed-in user; a picture query gets no texture.</summary>
        public static void API(string query, HttpMethod method, Action<IGraphResult> callback)
        {
            Firebase.StubFrames.Later(() =>
            {
                var result = new Result();
                AccessToken token = AccessToken.CurrentAccessToken;
                string path = query.TrimStart('/').Split('?')[0];
                if (token == null)
                {
                    result.Error = "An active access token must be used to query information about the current user.";
                }
                else if (path == "me")
                {
                    result.ResultDictionary["id"] = token.UserId;
                    string fields = query.Contains("fields=") ? query.Substring(query.IndexOf("fields=") + 7).Split('&')[0] : "name";
                    // Unlike the SDK, the profile is fixed: name and first_name are always
                    // "Player" and last_name is empty, whatever the account.
                    var profile = new Dictionary<string, object> { { "name", "Player" }, { "first_name", "Player" }, { "last_name", string.Empty } };
                    foreach (string field in fields.Split(','))
                    {
                        if (profile.ContainsKey(field)) result.ResultDictionary[field] = profile[field];
                    }
                }
                else if (path != "me/picture")
                {
                    result.Error = "Unsupported get request.";
                }
                result.RawResult = result.Error == null ? JsonConvert.SerializeObject(result.ResultDictionary) : null;
                callback?.Invoke(result);
            });
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("[Facebook] LogPurchase " + logPurchase.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + currency + " " + JsonConvert.SerializeObject(parameters));
        }
    }

    public static class Utilities
    {
        public static long TotalSeconds(this DateTime dateTime)
        {
            return (long)(dateTime - new DateTime(1970, 1, 1)).TotalSeconds;
        }
    }
}
