/*
 * Applies save migrations as a chain starting from the stored version. Each pass runs the first
 * update whose From matches, then stores its To as the new version and starts over; the chain
 * stops when no update matches. Afterwards the stored version is set to the running application
 * version.
 */
using UnityEngine;
using Dordevel;

namespace Default.Updates
{
    public static class UpdateLauncher
    {
        /// <summary>
        /// Used when nothing is stored, so a fresh save also runs Update0: 1.0.1 becomes 1.0.2, and
        /// then no update matches.
        /// </summary>
        private const string defaultVersion = "1.0.1";
        private const string savePref = "update_version";
        
        private static IUpdate[] updates = new IUpdate[]
        {
            new Update0()
        };

        public static void Check()
        {
            string currentVersion = SavePrefs.GetString(savePref, defaultVersion, true);
            bool applied = false;
            do
            {
                applied = false;
                for(int i = 0; i < updates.Length && !applied; i++)
                {
                    if(updates[i].From == currentVersion)
                    {
                        updates[i].Action();
                        
                        currentVersion = updates[i].To;
                        SavePrefs.SetString(savePref, currentVersion, true);
                        SavePrefs.Save();
                        applied = true;
                    }
                }
            }
            while (applied);
            
            SavePrefs.SetString(savePref, Application.version, true);
            SavePrefs.Save();
        }
    }
}
