/*
 * Save migration from 1.0.1 to 1.0.2. For each level the player has reached whose reward is the
 * Case2 case, it generates that case's loot and appends the level to the LevelRewards_casesGain
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dordevel;

namespace Default.Updates
{
    public class Update0 : IUpdate
    {
        public string From
        {
            get { return "1.0.1"; }
        }

        public string To
        {
            get { return "1.0.2"; }
        }

        public void Action()
        {
            for (int i = 1; i <= PlayerInfo.PlayerLevel.Level; i++)
            {
                var reward = Data.PlayerLevelsList.GetReward(i);
                if (reward == null)
                    continue;
                
                if (reward.Type == Data.LevelReward.RewardType.Case && reward.Value == "Case2")
                {
                    var cs = Data.CaseList.GetCase(reward.Value);
                    if(cs != null)
                        PlayerInfo.PlayerCases.GenerateLoot(cs);
                    // The level is appended even when GetCase returns null and no loot is
                    // generated.
                    List<int> levelRewards = SavePrefs.Get<int[]>("LevelRewards_casesGain", new int[0], true).ToList();
                    levelRewards.Add(i);
                    SavePrefs.Set<int[]>("LevelRewards_casesGain", levelRewards.ToArray(), true);
                }
            }
        }
    }
}
