using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// The game's string table, the Resources asset "Localizator".
    /// </summary>
    public class Localizator : ScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public string Key;
            public string Text;
        }

        public Entry[] items;

        private static Dictionary<string, string> texts;

        /// <summary>
        /// The text for key, or the key itself when the table has none.
        /// </summary>
        public static string s(string key)
        {
            if (texts == null)
            {
                texts = new Dictionary<string, string>();
                foreach (Entry entry in Resources.Load<Localizator>("Localizator").items)
                    texts[entry.Key] = entry.Text;
            }

            string text;
            return texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
