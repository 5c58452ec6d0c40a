/*
 * Keeps a fixed number of daily mission slots that are saved to SavePrefs and renewed at most once
 * per calendar day. CheckMissions does the main work. On first use it loads each slot from its
 * saved JSON. Once a day has passed since TimeOfRefresh, it empties finished or unused slots. It
 * then fills each empty slot: first from the predefined templates, in the order given by the
 * persistent MissionIndex, and after that with random missions whose goal, amount and reward
 * depend on whether the slot is hard. The Progress and IsClaimed setters on a live mission raise
 * OnMissionChanged, and the listener added in OnEnable saves that slot again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Dordevel;

namespace Data
{

	[CreateAssetMenu(fileName = "Assets/Resources/DailyMissions", menuName = "GameConfigs/Base/DailyMissions", order = 1)]
	public class DailyMissions : ScriptableObject
	{
		/// <summary>
		/// Passed to Resources.Load, so the asset has to sit at the root of a Resources folder
		/// under this name.
		/// </summary>
		private const string AssetName = "DailyMissions";

		private static DailyMissions _instance;

		[SerializeField]
		private Mission[] predefinedMissions;

		[SerializeField]
		private LevelReward[] rewardsEasy;

		[SerializeField]
		private LevelReward[] rewardsHard;

		[SerializeField]
		private MissionInfo[] missionInfos;

		/// <summary>
		/// Built in OnEnable from missionInfos; if two entries share a goal, the later one replaces
		/// the earlier one.
		/// </summary>
		private Dictionary<Mission.Goal, MissionInfo> typedMissionInfos = new Dictionary<Mission.Goal, MissionInfo>();

		/// <summary>
		/// Runtime slot array, indexed by slot number. It stays null until the first CheckMissions,
		/// and a null entry marks a slot that CheckMissions fills.
		/// </summary>
		private Mission[] missions;
		
		private const string keyMissionIndex = "DailyMissions_MissionIndex";
		
		private const string keyTimeOfRefresh = "DailyMissions_TimeOfRefresh";

		/// <summary>
		/// Raised with a slot index when CheckMissions fills that slot, or when a live mission's
		/// progress or claim state changes.
		/// </summary>
		public readonly UnityEvent<int> OnMissionChanged = new Default.Utils.Event<int>();

		public static DailyMissions Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = Resources.Load<DailyMissions>(AssetName);
				}

				return _instance;
			}
		}

		/// <summary>
		/// The slot array is sized from this only when it is null or empty, so changing it later
		/// does not resize the current slots.
		/// </summary>
		[SerializeField, Range(1, 5)]
		private int missionsPerDay = 2;

		public int MissionsPerDay
		{
			get
			{
				return missionsPerDay;
			}
		}

		/// <summary>
		/// Returns null for a goal with no MissionInfo. CheckMissions reads AmountEasy or
		/// AmountHard from the result without a check, so every goal that can be drawn needs an
		/// entry.
		/// </summary>
		public MissionInfo this[Mission.Goal goal]
		{
			get
			{
				MissionInfo typedMissionInfo;
				return typedMissionInfos.TryGetValue(goal, out typedMissionInfo) ? typedMissionInfo : null;
			}
		}

		/// <summary>
		/// Every read runs the whole of CheckMissions, so reading this property can refill slots,
		/// save them and raise events.
		/// </summary>
		public Mission[] Missions
		{
			get
			{
				CheckMissions();
				return missions;
			}
		}

		/// <summary>
		/// Counts all missions handed out across days, predefined and random alike. While it is
		/// below predefinedMissions.Length, it is the index of the next template to use.
		/// </summary>
		public static int MissionIndex
		{
			get
			{
				return SavePrefs.GetInt(keyMissionIndex, 0, false);
			}
			set
			{
				SavePrefs.SetInt(keyMissionIndex, value, false);
			}
		}

		public bool IsLastMissionPredifined
		{
			get
			{
				// For example, with 3 templates, MissionIndex 3 gives 2 < 3, which is true (the
				// last mission handed out was template 2), and MissionIndex 4 gives 3 < 3, which
				// is false.
				return MissionIndex - 1 < predefinedMissions.Length;
			}
		}

		public bool IsAllMissionPredifined
		{
			get
			{
				return Missions.All(mission => mission.IsPredefined);
			}
		}

		public bool IsAllMissionClaimed
		{
			get
			{
				return Missions.All(mission => mission.IsClaimed);
			}
		}

		public bool IsAnyMissionClaimed
		{
			get
			{
				return Missions.Any(mission => mission.IsClaimed);
			}
		}

		/// <summary>
		/// Written with DateTime.ToString and read back with DateTime.TryParse, both in the current
		/// culture. A missing or unparseable value gives MinValue, which makes NeedRefresh true.
		/// </summary>
		public static DateTime TimeOfRefresh
		{
			get
			{
				DateTime result;
				return DateTime.TryParse(SavePrefs.GetString(keyTimeOfRefresh, string.Empty), out result) ? result : DateTime.MinValue;
			}
			set
			{
				SavePrefs.SetString(keyTimeOfRefresh, value.ToString());
			}
		}

		/// <summary>
		/// CheckMissions stores DateTime.Today, so a refresh at 15:00 on day D stores midnight of
		/// D, and the next one is due at midnight of D+1, whatever the time of the earlier refresh.
		/// </summary>
		public static TimeSpan TimeToRefresh
		{
			get
			{
				return TimeOfRefresh.AddDays(1) - DateTime.Now;
			}
		}

		public static bool NeedRefresh
		{
			get
			{
				return TimeToRefresh < TimeSpan.Zero;
			}
		}

		/// <summary>
		/// Uses integer half of missionsPerDay. With 2 slots, half is 1: normally slot 0 is easy
		/// and slot 1 is hard, and while the last mission handed out was predefined the two are
		/// swapped. With 3 slots, slots 1 and 2 are hard normally. The result depends on the
		/// current MissionIndex, so it can change as more missions are handed out.
		/// </summary>
		public bool IsIndexHard(int i)
		{
			return IsLastMissionPredifined ? i < missionsPerDay / 2 : i >= missionsPerDay / 2;
		}

		public void CheckMissions()
		{
			if (missions == null || missions.Length == 0)
			{
				missions = new Mission[missionsPerDay];
				for (int i = 0; i < missions.Length; i++)
				{
					missions[i] = Mission.Load(i);
				}
			}

			// The new refresh time is stored before the slots are cleared. Predefined missions are
			// dropped only once claimed, so an unclaimed one carries over to later days. Generated
			// missions are also dropped when no progress was made, so a partly done generated
			// mission carries over.
			if (NeedRefresh)
			{
				TimeOfRefresh = DateTime.Today;
				for (int i = 0; i < missions.Length; i++)
				{
					Mission mission = missions[i];
					if (mission != null)
					{
						if (mission.IsPredefined
						    ? mission.IsClaimed
						    : mission.Progress == 0 || mission.IsClaimed)
						{
							missions[i] = null;
						}
					}
				}
			}

			Array values = Enum.GetValues(typeof(Mission.Goal));
			List<Mission.Goal> cachedGoalTypes = new List<Mission.Goal>(3);
			foreach (Mission.Goal item in values)
			{
				cachedGoalTypes.Add(item);
			}

			List<int> updatedMissionIndices = new List<int>();
			for (int i = 0; i < missions.Length; i++)
			{
				Mission mission = missions[i];
				if (mission == null)
				{
					// MissionIndex is read before it is incremented, so it selects the template.
					// MemberwiseClone is shallow, so the clone's Reward object is the same object
					// as the template's.
					if (MissionIndex < predefinedMissions.Length)
					{
						missions[i] = predefinedMissions[MissionIndex].Clone;
						missions[i].Index = i;
						MissionIndex++;
					}
					else
					{
						// Incremented before IsIndexHard, so MissionIndex - 1 is already at least
						// the template count and the normal easy/hard split applies. For example,
						// with 2 templates and MissionIndex going from 2 to 3, the check is 2 < 2,
						// which is false.
						MissionIndex++;

						bool isIndexHard = IsIndexHard(i);
						LevelReward[] rewards = isIndexHard ? rewardsHard : rewardsEasy;

						// Setting Type below also calls HasCondition = true, which rolls a random
						// map or unit condition for that goal.
						missions[i] = new Mission(i);
						if (cachedGoalTypes.Count > 0)
						{
							int randomType = UnityEngine.Random.Range(0, cachedGoalTypes.Count);
							missions[i].Type = cachedGoalTypes[randomType];
							cachedGoalTypes.RemoveAt(randomType);
						}
						else
						{
							missions[i].Type = values.OfType<Mission.Goal>().ElementAtOrDefault(UnityEngine.Random.Range(0, values.Length));
						}
						MissionInfo missionInfo = this[missions[i].Type];
						missions[i].ProgressMax = isIndexHard ? missionInfo.AmountHard : missionInfo.AmountEasy;
						// The reward is cloned so that changes to the mission's reward do not
						// reach the asset's reward arrays.
						missions[i].Reward = rewards[UnityEngine.Random.Range(0, rewards.Length)].Clone;
					}
					// Slots are saved and announced only after the loop, so listeners see every
					// slot already filled.
					updatedMissionIndices.Add(i);

					// Sends one analytics event for each newly filled mission, describing its
					// goal, amount and reward.
					Amplitude.Instance.logEvent("daily_missions_new", new Dictionary<string, object>()
					{
						{ "predefined", missions[i].IsPredefined },
						{ "hard", missions[i].IsHard },
						{ "goal_type", missions[i].Type.ToString() },
						{ "goal_amount", missions[i].ProgressMax },
						{ "reward_type", missions[i].Reward.Type },
						{ "reward_value", missions[i].Reward.Value }
					});
				}
			}

			// The listener from OnEnable reads Missions and so runs CheckMissions again. With
			// every slot filled and the refresh time already stored, that second pass only saves
			// the slot.
			for (int i = 0; i < updatedMissionIndices.Count; i++)
			{
				missions[updatedMissionIndices[i]].Save(updatedMissionIndices[i]);
				OnMissionChanged.Invoke(updatedMissionIndices[i]);
			}
		}

		/// <summary>
		/// Runs when the asset loads. It builds the goal lookup and makes every OnMissionChanged
		/// save the slot it names.
		/// </summary>
		private void OnEnable()
		{
			for (int i = 0; i < missionInfos.Length; i++)
			{
				typedMissionInfos[missionInfos[i].Type] = missionInfos[i];
			}

			OnMissionChanged.AddListener(i =>
				{
					Missions[i].Save(i);
				});
		}

		/// <summary>
		/// Normalizes the templates in the editor. Each template's index becomes its position in
		/// the array, it starts with no progress and unclaimed, and it is flagged as predefined.
		/// The Progress and IsClaimed setters raise no event here, because each template is found
		/// in predefinedMissions.
		/// </summary>
		private void OnValidate()
		{
			for (int i = 0; i < predefinedMissions.Length; i++)
			{
				predefinedMissions[i].Index = i;
				predefinedMissions[i].Progress = 0;
				predefinedMissions[i].IsClaimed = false;
				predefinedMissions[i].IsPredefined = true;
			}
		}

		/// <summary>
		/// One mission's state. Each slot is stored in SavePrefs as the JSON of this object.
		/// </summary>
		[Serializable]
		public class Mission
		{
			public enum Goal
			{
				WinMode,
				WinWithUnit,
				Finish,
				EarnExperience
			}

			[SerializeField]
			private int index;

			[SerializeField]
			private Goal type;

			[SerializeField, Range(0, 1000)]
			private int progressMax = 1;

			[SerializeField]
			private int progress;

			[SerializeField]
			private bool isClaimed;

			/// <summary>
			/// Holds the unit's Name for WinWithUnit and the map ID as text for WinMode; it is null
			/// for the other goals.
			/// </summary>
			[SerializeField]
			private string condition;

			[SerializeField]
			private LevelReward reward;

			[SerializeField]
			private bool isPredefined;

			private const string keyMission = "DailyMissions_Mission_";

			public Mission(int index)
			{
				this.index = index;
			}

			public int Index
			{
				get
				{
					return index;
				}
				set
				{
					index = value;
				}
			}

			/// <summary>
			/// Worked out each time from the slot index and the current MissionIndex, not stored
			/// with the mission.
			/// </summary>
			public bool IsHard
			{
				get
				{
					return Instance.IsIndexHard(index);
				}
			}

			/// <summary>
			/// Setting a goal always rolls a new condition to match it.
			/// </summary>
			public Goal Type
			{
				get
				{
					return type;
				}
				set
				{
					type = value;
					HasCondition = true;
				}
			}

			/// <summary>
			/// Never less than 1, both when read and when set, so IsComplete and the progress ratio
			/// never work against a zero target.
			/// </summary>
			public int ProgressMax
			{
				get
				{
					return Mathf.Max(1, progressMax);
				}
				set
				{
					progressMax = Mathf.Max(1, value);
				}
			}

			public int Progress
			{
				get
				{
					// For example, with ProgressMax 10, a stored 15 reads as 10 and a stored -3
					// reads as 0.
					return Mathf.Clamp(progress, 0, ProgressMax);
				}
				set
				{
					progress = Mathf.Clamp(value, 0, ProgressMax);

					// The implicit Unity bool check guards against a missing or destroyed asset; a
					// scripted template is no slot, so its changes are not announced.
					if (DailyMissions.Instance && !DailyMissions.Instance.predefinedMissions.Contains(this))
					{
						DailyMissions.Instance.OnMissionChanged.Invoke(Index);
					}
				}
			}

			/// <summary>
			/// Divides by the raw field rather than by ProgressMax, and returns 1 when the raw
			/// field is 0 or less. For example, progress 3 of 10 gives 0.3.
			/// </summary>
			public float ProgressNormalized
			{
				get
				{
					return progressMax > 0 ? Progress / (float)progressMax : 1.0f;
				}
			}

			public bool IsComplete
			{
				get
				{
					return Progress >= ProgressMax;
				}
			}

			public bool IsClaimed
			{
				get
				{
					return isClaimed;
				}
				// The setter raises OnMissionChanged even when the value is unchanged, using the
				// same template check as Progress.
				set
				{
					isClaimed = value;

					if (DailyMissions.Instance && !DailyMissions.Instance.predefinedMissions.Contains(this))
					{
						DailyMissions.Instance.OnMissionChanged.Invoke(Index);
					}
				}
			}

			public bool HasCondition
			{
				get
				{
					return !string.IsNullOrEmpty(condition);
				}
				// Setting false clears the condition. Setting true picks a random condition for
				// the current Type: none for Finish and EarnExperience, a map for WinMode, a unit
				// for WinWithUnit.
				set
				{
					if (!value)
					{
						condition = null;
						return;
					}
					
					switch (Type)
					{
					case Goal.Finish:
					case Goal.EarnExperience:
						condition = null;
						break;
					case Goal.WinMode:
						{
							// Only maps the player's level unlocks are drawn. If there are none,
							// ElementAtOrDefault returns null and the condition is cleared.
							IEnumerable<MapInfo> availableMaps = MapList.GetAllMaps().Where(map => map.IsAvailable);
							ConditionMap = availableMaps.ElementAtOrDefault(UnityEngine.Random.Range(0, availableMaps.Count()));
						}
						break;
					case Goal.WinWithUnit:
						{
							var availableUnits = PlayerInfo.Units.GetAllAvailable();
							ConditionUnit = availableUnits[UnityEngine.Random.Range(0, availableUnits.Count)].Info;
							break;
						}
					}
				}
			}

			public UnitsInfo.Unit ConditionUnit
			{
				get
				{
					return UnitsInfo.GetUnit(condition);
				}
				set
				{
					condition = value != null ? value.Name : null;
				}
			}

			/// <summary>
			/// Convert.ToInt32 turns a null condition into 0, so a mission with no condition looks
			/// up map ID 0.
			/// </summary>
			public MapInfo ConditionMap
			{
				get
				{
					return MapList.GetMap(Convert.ToInt32(condition));
				}
				set
				{
					condition = value != null ? value.ID.ToString() : null;
				}
			}

			public string ConditionLocalizedString
			{
				get
				{
					switch (Type)
					{
					case Goal.WinWithUnit:
						return Localizator.s(ConditionUnit.Name);
					case Goal.WinMode:
						return Localizator.s(ConditionMap.Name);
					default:
						return string.Empty;
					}
				}
			}

			/// <summary>
			/// Null and empty count as equal; anything else needs an exact string match. For
			/// example, "5" matches a WinMode mission on map ID 5.
			/// </summary>
			public bool MatchCondition(string condition)
			{
				return string.IsNullOrEmpty(this.condition) && string.IsNullOrEmpty(condition) || this.condition == condition;
			}

			public LevelReward Reward
			{
				get
				{
					return reward;
				}
				set
				{
					reward = value;
				}
			}

			/// <summary>
			/// WinMode missions show their map type's icon, WinWithUnit missions the unit's icon,
			/// and other goals the icon from their MissionInfo.
			/// </summary>
			public Sprite Icon
			{
				get
				{
					switch (Type)
					{
					case Goal.WinMode:
						return MapList.GetMapTypeIcon(ConditionMap.Type);

					case Goal.WinWithUnit:
						return ConditionUnit.Icon;
					}
					return Instance[Type].Icon;
				}
			}

			public bool IsPredefined
			{
				get
				{
					return isPredefined;
				}
				set
				{
					isPredefined = value;
				}
			}

			/// <summary>
			/// Writes the whole mission, including its reward and condition, under the shared key
			/// prefix plus the slot number, and then calls SavePrefs.Save.
			/// </summary>
			public void Save(int slotIndex)
            {
				SavePrefs.SetString(keyMission + slotIndex, JsonUtility.ToJson(this));
				SavePrefs.Save();
            }

			public static Mission Load(int slotIndex)
            {
				return JsonUtility.FromJson<Mission>(SavePrefs.GetString(keyMission + slotIndex));
            }

			/// <summary>
			/// Shallow copy: fields holding objects, such as Reward, point to the same objects as
			/// the source.
			/// </summary>
			public Mission Clone
			{
				get
				{
					return MemberwiseClone() as Mission;
				}
			}
		}

		/// <summary>
		/// Settings for one goal from the inspector: its display icon and colors and the target
		/// amounts for easy and hard slots.
		/// </summary>
		[Serializable]
		public class MissionInfo
		{
			[SerializeField]
			private Mission.Goal type;

			[SerializeField]
			private Sprite icon;

			[SerializeField]
			private Color iconColor;

			[SerializeField]
			private Color iconBackgroundColor;

			[SerializeField, Range(1, 1000)]
			private int amountEasy = 10;

			[SerializeField, Range(1, 1000)]
			private int amountHard = 10;

			public Mission.Goal Type
			{
				get
				{
					return type;
				}
			}

			public Sprite Icon
			{
				get
				{
					return icon;
				}
			}

			public Color IconColor
			{
				get
				{
					return iconColor;
				}
			}

			public Color IconBackgroundColor
			{
				get
				{
					return iconBackgroundColor;
				}
			}

			public int AmountEasy
			{
				get
				{
					return amountEasy;
				}
			}

			public int AmountHard
			{
				get
				{
					return amountHard;
				}
			}
		}
	}
}
