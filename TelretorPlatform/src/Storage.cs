/*
 * Thin wrappers: Storage passes integer keys to Unity's PlayerPrefs, and Json turns a TextAsset
 * under Resources into a T with JsonUtility.
 */
using UnityEngine;

namespace Telretor {
    public static class Storage {
        /// <summary>
        /// value is what comes back when key has never been set.
        /// </summary>
        public static int GetInt(string key, int value = 0) {
            return PlayerPrefs.GetInt(key, value);
        }
        public static void SetInt(string key, int value) {
            PlayerPrefs.SetInt(key, value);
        }
        /// <summary>
        /// Writes pending PlayerPrefs changes to disk.
        /// </summary>
        public static void Save() {
            PlayerPrefs.Save();
        }
    }

    public static class Json {
        /// <summary>
        /// Reads Resources/name as JSON; default when there is no such file.
        /// </summary>
        public static T Get<T>(string name) {
            TextAsset asset = Resources.Load<TextAsset>(name);
            return asset ? JsonUtility.FromJson<T>(asset.text) : default(T);
        }
    }
}
