/*
 * Saves and loads objects as JSON, one file per id, in a LocalStorage folder under
 * Application.persistentDataPath. Save and Load create that folder first if it is missing, and
 * both use shared serializer settings that embed type names, so Load can rebuild concrete types.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.External_Assets.Utils.storage {
    /// <summary>
    /// Simple local storage
    /// to bring it - put there any serializible object, which you want to save locally.
    /// It's stores data in singlular files, named by string Id
    /// </summary>

    public static class LocalStorage {
        /// <summary>
        /// The id is used as the file name unchanged, so "player" maps to PATH + "player.json".
        /// </summary>
        private static string GetFilePathFromId(string saveId) {
            return PATH + saveId + ".json";
        }

        public static void Clear(string saveId) {
            if (!Directory.Exists(PATH)) {
                return;
            }

            if (File.Exists(GetFilePathFromId(saveId))) {
                File.Delete(GetFilePathFromId(saveId));
            }
        }


        /// <summary>
        /// Deletes every file and subfolder inside the LocalStorage folder but keeps the folder
        /// itself.
        /// </summary>
        public static void ClearAll() {
            if (!Directory.Exists(PATH)) {
                return;
            }

            DirectoryInfo dir = new DirectoryInfo(PATH);
            foreach (FileInfo file in dir.GetFiles()) {
                file.Delete();
            }

            foreach (DirectoryInfo subDirectory in dir.GetDirectories()) {
                subDirectory.Delete(true);
            }
        }

        private static readonly string PATH = Application.persistentDataPath + "/LocalStorage/";

        /// <summary>
        /// TypeNameHandling.Objects writes a $type entry for each object, and Load reads with the
        /// same settings so derived types come back as themselves.
        /// </summary>
        private static JsonSerializerSettings m_Settings = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.Objects };
        
        public static void Save(object obj, string saveId) {
            CreatePathIfNon();

            var data = JsonConvert.SerializeObject(obj, Formatting.None, m_Settings);
            string path = GetFilePathFromId(saveId);
            File.WriteAllText(path, data);
        }

        public static T Load<T>(string saveId) {
            CreatePathIfNon();

            string path = GetFilePathFromId(saveId);
            if (File.Exists(path)) {
                string data = File.ReadAllText(path);
                var result = JsonConvert.DeserializeObject<T>(data, m_Settings);

                return result;
            }

            // When no file exists for the id, this returns null for reference types and zero or
            // the default value for value types.
            return default(T);
        }

        private static void CreatePathIfNon() {
            if (!Directory.Exists(PATH)) {
                Directory.CreateDirectory(PATH);
            }
        }

        /// <summary>
        /// Unlike ClearAll, this empties all of Application.persistentDataPath, including files
        /// that are not in the LocalStorage folder.
        /// </summary>
        public static void ClearAllREFACTORING() {
            DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);
            foreach (FileInfo file in dir.GetFiles()) {
                file.Delete();
            }

            foreach (DirectoryInfo subDirectory in dir.GetDirectories()) {
                subDirectory.Delete(true);
            }
        }
    }
}
