/*
 * MapInfo describes one map. MapList is the asset listing all maps; it is loaded lazily from
 * Resources, and on that first load it builds two static lookups, one by map ID and one from map
 * type to icon. Every public static getter calls Init first, so callers need no setup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    [Serializable]
    public class MapInfo
    {
        public enum MapType
        {
            TeamDeathMatch,
            Crystals,
            HoldPoint,
        }

        public string Name;
        public int ID;

		public string Description;

        public string SceneName;

        public Sprite Icon;

        public MapType Type;

        public int LevelRequired;

        /// <summary>
        /// Depends only on the player's level, not on the unlocked-map list kept in
        /// PlayerInfo.Maps.
        /// </summary>
        public bool IsAvailable
		{
			get
			{
                return PlayerInfo.PlayerLevel.Level >= LevelRequired;
			}
        }
    }
    
    [CreateAssetMenu(fileName = "Assets/Resources/MapList", menuName = "GameConfigs/Base/MapList", order = 1)]
    public class MapList : ScriptableObject
    {
        private static MapList instance;

        public MapInfo[] items;

        [Serializable]
        public class MapTypeIcon
        {
            public MapInfo.MapType Type;
            public Sprite Icon;
        }

        public MapTypeIcon[] mapTypes;

        private static Dictionary<int, MapInfo> maps;

        private static Dictionary<MapInfo.MapType, Sprite> mapTypeIcons;
        
        /// <summary>
        /// Does nothing after the first load. Dictionary.Add throws on a repeated map ID or map
        /// type, so those must be unique in the asset.
        /// </summary>
        public static void Init()
        {
            if (instance != null)
                return;
            instance = Resources.Load<MapList>("MapList");
            instance.FillDictionaries();
            
        }

        private void FillDictionaries()
        {
            maps = new Dictionary<int, MapInfo>();
            for (int i = 0; i < items.Length; i++)
            {
                maps.Add(items[i].ID, items[i]);
            }

            mapTypeIcons = new Dictionary<MapInfo.MapType, Sprite>();
            for (int i = 0; i < mapTypes.Length; i++)
            {
                mapTypeIcons.Add(mapTypes[i].Type, mapTypes[i].Icon);
            }
            
        }

        public static MapInfo[] GetAllMaps()
        {
            Init();
            return instance.items;
        }

        /// <summary>
        /// Returns null for an unknown ID rather than throwing.
        /// </summary>
        public static MapInfo GetMap(int id)
        {
            Init();
            if (maps.ContainsKey(id))
                return maps[id];
            return null;
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for a map type that has no icon entry.
        /// </summary>
        public static Sprite GetMapTypeIcon(MapInfo.MapType type)
        {
	        Init();
	        return mapTypeIcons[type];
        }
    }
}
