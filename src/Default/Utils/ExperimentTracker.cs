/*
 * Holds on/off experiment flags, built once on first use. Experiments listed in
 * inactiveExperiments are off and skip saved prefs. Any other experiment is read from a saved
 * pref. That pref is rolled when first seen: on with even odds, and only if no game has been
 * started yet. The result is then sent to Amplitude as a user property. SetExperiment overwrites
 * both the pref and the cached flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dordevel;

namespace Default.Utils
{
    public static class ExperimentTracker
    {
        public enum ExperimentType
        {
            NoAbility,
            NoTutorial
        }

        /// <summary>
        /// Both enum values are listed here, so Init sets every experiment to false.
        /// </summary>
        static ExperimentType[] inactiveExperiments = new[] { ExperimentType.NoAbility, ExperimentType.NoTutorial };

        private static Dictionary<ExperimentType, bool> experiments;
        private static bool initialized = false;

        public static void Init()
        {
            if (initialized)
                return;

            experiments = new Dictionary<ExperimentType, bool>();
            var types = Enum.GetValues(typeof(ExperimentType));
            for (int i = 0; i < types.Length; i++)
            {
                ExperimentType type = (ExperimentType)types.GetValue(i);
                if(inactiveExperiments.Contains(type))
                {
                    experiments.Add(type, false);
                    continue;
                }    

                string savePref = "experiment_" + type;
                if (!SavePrefs.HasKey(savePref))
                {
                    // For example, a player with GameStart 0 gets 1 on about half of the rolls,
                    // while anyone who has already started a game gets 0.
                    SavePrefs.SetInt(savePref, PlayerInfo.PlayerStatistics.Get(PlayerInfo.PlayerStatistics.ParamType.GameStart) == 0 &&
                        UnityEngine.Random.value > 0.5f ? 1 : 0);
                    SavePrefs.Save();
                }
                experiments.Add(type, SavePrefs.GetInt(savePref) == 1);
                Amplitude.Instance.setUserProperty(savePref, experiments[type]);
            }
            initialized = true;
        }

        public static bool GetExperiment(ExperimentType type)
        {
            Init();
            return experiments[type];
        }

        /// <summary>
        /// Does not update the Amplitude property.
        /// </summary>
        public static void SetExperiment(ExperimentType type, bool state)
        {
            Init();
            string savePref = "experiment_" + type;
            SavePrefs.SetInt(savePref, state ? 1 : 0);
            SavePrefs.Save();

            experiments[type] = state;
        }
    }
}
