/*
 * Stores objects in PlayerPrefs as JSON strings produced by JsonUtility under the given key, and
 * reads them back into a requested type.
 */
using System;
using UnityEngine;

namespace Assets.NordeDor.Unity.Framework.Utils
{
    public static class SimpleJsonLocalStorage
    {
        public static void Set(string key, object value)
        {
            PlayerPrefs.SetString(key, JsonUtility.ToJson(value));
        }

        public static T Get<T>(string key)
        {
            // Unlike GetOrNull, this neither checks that the key exists nor catches parse errors,
            // so a failure inside FromJson reaches the caller.
            var jsonString = PlayerPrefs.GetString(key);
            return JsonUtility.FromJson<T>(jsonString);
        }

        public static T GetOrNull<T>(string key)
        {
            // A missing key and any exception while parsing both yield default(T), which is null
            // for reference types.
            try
            {
                if (PlayerPrefs.HasKey(key))
                {
                    var jsonString = PlayerPrefs.GetString(key);
                    return JsonUtility.FromJson<T>(jsonString);
                }
                else
                {
                    return default(T);
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        public static bool Exists(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public static void Delete(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }
    }
}
