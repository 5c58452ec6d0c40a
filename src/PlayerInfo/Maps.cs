/*
 * Keeps the set of unlocked map IDs and persists it in SavePrefs. Init must run before IsAvailable
 * or UnlockMap, because the list stays null until Init loads it. Map 0 is the default when nothing
 * is saved.
 */
using System.Collections.Generic;
using Data;
using Dordevel;

namespace PlayerInfo
{
    public static class Maps
    {
        private static List<int> availableMaps;
        
        public static void Init()
        {
	        int[] loaded = SavePrefs.Get("playerInfo_availableMaps", new int[]{0});
	        availableMaps = new List<int>();
	        // Drops repeated IDs from the saved data while keeping the order of first appearance.
	        for (int i = 0; i < loaded.Length; i++)
	        {
		        if (!availableMaps.Contains(loaded[i]))
		        {
			        availableMaps.Add(loaded[i]);
		        }
	        }
        }

        public static bool IsAvailable(int mapId)
        {
	        return availableMaps.Contains(mapId);
        }

        /// <summary>
        /// Ignores IDs that are already unlocked or unknown to MapList, so it saves only when the
        /// set actually grows.
        /// </summary>
        public static void UnlockMap(int mapId)
        {
            if (availableMaps.Contains(mapId))
                return;
            var map = MapList.GetMap(mapId);
            if (map == null)
                return;
            availableMaps.Add(mapId);
            Save();
        }

        private static void Save()
        {
            // An empty list is never written, so an empty list is never saved over the stored one.
            if (availableMaps != null && availableMaps.Count > 0)
            {
                SavePrefs.Set("playerInfo_availableMaps", availableMaps.ToArray());
            }
        }
    }
}
