using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.External_Assets.Utils.storage {
    /// <summary>
    /// Simple local storage
    /// to bring it - put there any serializible object, which you want to save locally.
    /// It's stores serialized data in local PlayerPrefs storage
    /// </summary>
    public static class SimpleLocalStorage {
        /// <summary>
        /// Flushed to disk right away. Returns the JSON that was stored.
        /// </summary>
        public static string Set(string key, object value) {
            var serialized = JsonConvert.SerializeObject(value);
            PlayerPrefs.SetString(key, serialized);
            PlayerPrefs.Save();

            return serialized;
        }

        /// <summary>
        /// Uses default Json settings, unlike LocalStorage, so polymorphic fields come back as
        /// their declared types.
        /// </summary>
        public static T Get<T>(string key) {
            var serializedData = PlayerPrefs.GetString(key);
            var result = JsonConvert.DeserializeObject<T>(serializedData);
            return result;
        }

        public static bool Exists(string key) {
            return PlayerPrefs.HasKey(key);
        }

        public static void Delete(string key) {
            PlayerPrefs.DeleteKey(key);
        }
    }
}
