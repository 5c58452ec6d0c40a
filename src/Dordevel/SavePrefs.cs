using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// The game's save store. Values are held as text by key, and the whole set is kept in
    /// PlayerPrefs under one key: every Set reaches PlayerPrefs at once, Save writes it to disk.
    /// Callers pass a trailing bool; each passes the same value on get and set, and nothing in the
    /// game's files shows what it changes, so it is accepted and not used.
    /// </summary>
    public static class SavePrefs
    {
        private const string prefsKey = "SavePrefs";

        [Serializable]
        private class Saved
        {
            public List<string> keys = new List<string>();
            public List<string> values = new List<string>();
        }

        [Serializable]
        private class Box<T>
        {
            public T value;
        }

        private static Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>
        /// Loads the saved values; the boot calls it before anything reads them.
        /// </summary>
        public static void Init()
        {
            values = new Dictionary<string, string>();
            Saved saved = JsonUtility.FromJson<Saved>(PlayerPrefs.GetString(prefsKey));
            if (saved == null)
                return;
            for (int i = 0; i < saved.keys.Count; i++)
                values[saved.keys[i]] = saved.values[i];
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue = "", bool flag = false)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value, bool flag = false)
        {
            values[key] = value;
            Saved saved = new Saved();
            foreach (KeyValuePair<string, string> pair in values)
            {
                saved.keys.Add(pair.Key);
                saved.values.Add(pair.Value);
            }
            PlayerPrefs.SetString(prefsKey, JsonUtility.ToJson(saved));
        }

        public static int GetInt(string key, int defaultValue = 0, bool flag = false)
        {
            int value;
            return int.TryParse(GetString(key), out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value, bool flag = false)
        {
            SetString(key, value.ToString());
        }

        public static T Get<T>(string key, T defaultValue, bool flag = false)
        {
            return HasKey(key) ? JsonUtility.FromJson<Box<T>>(values[key]).value : defaultValue;
        }

        public static void Set<T>(string key, T value, bool flag = false)
        {
            SetString(key, JsonUtility.ToJson(new Box<T> { value = value }));
        }
    }
}
