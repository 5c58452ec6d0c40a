/*
 * Tests that level rewards become coin, crystal and experience prices, units, cases and map ids,
 * and that maps come from the map list and open by player level. Each test calls Boot first. The
 * second test uses Restart to check that a map unlock is still there afterwards.
 */
using Data;
using PlayerInfo;
using Xunit;

public class RewardsAndMapsTests : GameTest
{
    [Fact]
    public void LevelRewardsGivePricesUnitsCasesAndMaps()
    {
        Boot();
        Price coins = PlayerLevelsList.GetReward(2).Price;
        // A Money reward's Value is a "kind,amount" string; rewards built directly here check that
        // the crystal and experience kinds give PremiumMoney and Experience.
        Price crystals = new LevelReward { Type = LevelReward.RewardType.Money, Value = "crystal,7" }.Price;
        Price experience = new LevelReward { Type = LevelReward.RewardType.Money, Value = "experience,30" }.Price;
        Units.Unit unit;
        int unitExperience;

        Assert.Equal((Money.Param.Money, 500), (coins.Type, coins.Value));
        Assert.Equal((Money.Param.PremiumMoney, 7), (crystals.Type, crystals.Value));
        Assert.Equal((Money.Param.Experience, 30), (experience.Type, experience.Value));
        // GetUnit reports success through its return value and hands back the unit and its
        // experience through out parameters.
        Assert.True(PlayerLevelsList.GetReward(4).GetUnit(out unit, out unitExperience));
        Assert.Equal(("Tank", 50), (unit.Info.Name, unitExperience));
        Assert.Equal(500, PlayerLevelsList.GetReward(3).Case.Prices[0].Value);
        Assert.Equal(2, PlayerLevelsList.GetReward(5).MapId);
        // Level 1 has no reward, so GetReward gives null.
        Assert.Null(PlayerLevelsList.GetReward(1));
    }

    [Fact]
    public void MapsComeFromTheListOpenByLevelAndUnlocksOutliveARestart()
    {
        Boot();
        // 300 experience makes map 1 available but not map 2, and it is what the last assertion
        // expects to give level 3.
        Money.Set(Money.Param.Experience, 300);

        Assert.Equal(new[] { "Desert", "Canyon", "Harbor" }, System.Array.ConvertAll(MapList.GetAllMaps(), map => map.Name));
        Assert.Equal("mode_crystals", MapList.GetMapTypeIcon(MapList.GetMap(1).Type).name);
        Assert.True(MapList.GetMap(1).IsAvailable);
        Assert.False(MapList.GetMap(2).IsAvailable);
        Assert.True(Maps.IsAvailable(0));
        Assert.False(Maps.IsAvailable(2));

        // Unlocking map 2 before Restart checks that the unlock survives the restart and is not
        // only held in memory.
        Maps.UnlockMap(2);
        Restart();

        Assert.True(Maps.IsAvailable(2));
        Assert.Equal(3, PlayerLevel.Level);
    }
}
