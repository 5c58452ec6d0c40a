using UnityEngine;

namespace Dordevel.ReferrerReceiver
{
    /// <summary>
    /// The install referrer that the platform left for the game in PlayerPrefs, such as
    /// "utm_source=google-play&amp;utm_medium=organic".
    /// </summary>
    public class ReferrerReceiver
    {
        private const string referrerPref = "install_referrer";
        private const string sourceParameter = "utm_source=";

        public string GetFullReferrerString
        {
            get { return PlayerPrefs.GetString(referrerPref, string.Empty); }
        }

        /// <summary>
        /// The referrer's utm_source, empty when it has none.
        /// </summary>
        public string GetTypeReferrer
        {
            get
            {
                foreach (string parameter in GetFullReferrerString.Split('&'))
                {
                    if (parameter.StartsWith(sourceParameter))
                        return parameter.Substring(sourceParameter.Length);
                }
                return string.Empty;
            }
        }
    }
}
