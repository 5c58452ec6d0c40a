/*
 * Drives the daily missions through boots, restarts and faked day changes, and checks how the
 * slots are filled, saved and replaced. A fresh save deals predefined missions into the three
 * slots; on a new day a claimed mission, or a random one with no progress, is swapped while the
 * others stay. Progress and claims are saved per slot. NextDay only backdates the refresh time, so
 * the refresh itself happens when the missions are next read.
 */
using System;
using System.Linq;
using System.Reflection;
using Data;
using Dordevel;
using PlayerInfo;
using Xunit;
using Goal = Data.DailyMissions.Mission.Goal;

public class DailyMissionsTests : GameTest
{
    private static void NextDay()
    {
        DailyMissions.TimeOfRefresh = DateTime.Today.AddDays(-1);
    }

    [Fact]
    public void FreshSaveFillsTheSlotsWithPredefinedMissionsAndKeepsThemAfterARestart()
    {
        Boot();
        DailyMissions.Mission[] missions = DailyMissions.Instance.Missions;

        Assert.Equal(new[] { Goal.Finish, Goal.WinMode, Goal.EarnExperience }, missions.Select(mission => mission.Type));
        Assert.All(missions, mission => Assert.True(mission.IsPredefined));
        // One daily_missions_new event is logged for each of the three dealt slots.
        Assert.Equal(3, log.Count(line => line.StartsWith("Amplitude event daily_missions_new")));
        // The editor validates the asset after an edit; its four scripted templates are no slots.
        typeof(DailyMissions).GetMethod("OnValidate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(DailyMissions.Instance, null);

        // Progress and claim are set on the live missions, and after the restart they come back
        // from the save.
        missions[2].Progress = 40;
        missions[0].IsClaimed = true;
        Restart();
        DailyMissions.Mission[] loaded = DailyMissions.Instance.Missions;

        Assert.Equal(missions.Select(mission => mission.Type), loaded.Select(mission => mission.Type));
        Assert.Equal(40, loaded[2].Progress);
        Assert.True(loaded[0].IsClaimed);
    }

    [Fact]
    public void EveryGoalHasItsConditionTextAndIcon()
    {
        Boot();
        Money.Set(Money.Param.Experience, 0);
        // Sized for four goals and indexed by enum value; by the expected icons WinMode is 0,
        // WinWithUnit 1, Finish 2 and EarnExperience 3.
        string[] texts = new string[4];
        string[] icons = new string[4];
        foreach (Goal goal in Enum.GetValues(typeof(Goal)))
        {
            DailyMissions.Mission mission = new DailyMissions.Mission(0) { Type = goal };
            texts[(int)goal] = mission.ConditionLocalizedString;
            icons[(int)goal] = mission.Icon.name;
        }

        // Goals with no condition give an empty text.
        Assert.Equal(new[] { "Desert Outpost", "Scout Mech", "", "" }, texts);
        Assert.Equal(new[] { "mode_team_death_match", "unit_scout", "mission_finish", "mission_earn_experience" }, icons);
    }

    [Fact]
    public void RandomMissionsHaveDistinctGoalsAndTheirAmountAndRewardFollowHardOrEasy()
    {
        Boot();
        // Set before the first read of Missions, so the slots dealt at the next line are the
        // random kind this test checks.
        DailyMissions.MissionIndex = 4;
        DailyMissions daily = DailyMissions.Instance;
        DailyMissions.Mission[] missions = daily.Missions;

        Assert.Equal(3, missions.Select(mission => mission.Type).Distinct().Count());
        for (int i = 0; i < missions.Length; i++)
        {
            // Slot 0 is easy and slots 1 and 2 are hard; hard missions take AmountHard from their
            // goal's template and pay crystal,10 or Case2.
            bool hard = i >= 1;
            Assert.Equal(hard, missions[i].IsHard);
            Assert.Equal(hard ? daily[missions[i].Type].AmountHard : daily[missions[i].Type].AmountEasy, missions[i].ProgressMax);
            Assert.Equal(hard, missions[i].Reward.Value == "crystal,10" || missions[i].Reward.Value == "Case2");
            Assert.Equal(missions[i].Type == Goal.WinMode || missions[i].Type == Goal.WinWithUnit, missions[i].HasCondition);
        }
    }

    [Fact]
    public void NextDayReplacesClaimedAndUntouchedRandomMissionsAndKeepsTheRest()
    {
        Boot();
        DailyMissions daily = DailyMissions.Instance;
        daily.Missions[0].IsClaimed = true;
        NextDay();

        Assert.Equal(new[] { Goal.Finish, Goal.WinMode, Goal.EarnExperience }, daily.Missions.Select(mission => mission.Type));
        // The claimed slot gets the next predefined mission: still Finish, now with ProgressMax 3.
        Assert.Equal(3, daily.Missions[0].ProgressMax);

        daily.Missions[0].IsClaimed = true;
        NextDay();
        DailyMissions.Mission random = daily.Missions[0];
        Assert.False(random.IsPredefined);
        NextDay();
        // A random mission that was not touched is swapped on the next day.
        Assert.NotSame(random, daily.Missions[0]);

        random = daily.Missions[0];
        random.Progress = 1;
        NextDay();
        // A random mission with progress survives the day, and the unclaimed predefined one in
        // slot 1 stays too.
        Assert.Same(random, daily.Missions[0]);
        Assert.True(daily.Missions[1].IsPredefined);
    }

    [Fact]
    public void APredefinedMissionDealtIntoAnEarlierSlotSavesThatSlot()
    {
        Boot();
        DailyMissions.Instance.Missions[0].IsClaimed = true;
        NextDay();
        DailyMissions.Mission mission = DailyMissions.Instance.Missions[0];
        mission.Progress = 2;
        Restart();

        // The replacement's Index is the slot it was dealt into, 0, and the progress saved under
        // that slot loads back.
        Assert.Equal(0, mission.Index);
        Assert.Equal(2, DailyMissions.Instance.Missions[0].Progress);
    }

    [Fact]
    public void HarmlessMistakesAreIgnored()
    {
        Boot();
        DailyMissions.Mission[] missions = DailyMissions.Instance.Missions;
        // Blanking slot 1's save makes the restart deal that slot a new mission, with ProgressMax
        // 3.
        SavePrefs.SetString("DailyMissions_Mission_1", string.Empty);
        Maps.UnlockMap(99);
        Restart();

        // Reading a slot beyond the three gives null rather than throwing.
        Assert.Null(DailyMissions.Mission.Load(5));
        Assert.Equal(missions[0].Type, DailyMissions.Instance.Missions[0].Type);
        Assert.Equal(3, DailyMissions.Instance.Missions[1].ProgressMax);
        Assert.False(Maps.IsAvailable(99));
        Assert.Null(MapList.GetMap(99));
        // The reward text gold,5 reads as 5 of Money.
        Assert.Equal(new Price(Money.Param.Money, 5).Value, new LevelReward { Value = "gold,5" }.Price.Value);
        Assert.Equal(Money.Param.Money, new LevelReward { Value = "gold,5" }.Price.Type);
    }
}
