/*
 * Checks the currency store after a boot. Changes reach listeners in call order and survive a
 * restart, balances stop at zero, a MoneyShower follows one currency until destroyed, the save
 * upgrade grants level rewards only to an older save, and experiment flags are off until set. The
 * update_version pref steers the boot: at 1.0.2 the upgrade is skipped and every balance begins at
 * start, while an unset one gets the rewards. Prefs written before Boot are what the boot loads,
 * since each test begins on empty prefs.
 */
using System.Collections.Generic;
using Default.Updates;
using Default.Utils;
using Dordevel;
using PlayerInfo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class CurrencyTests : GameTest
{
    /// <summary>
    /// The balance each currency has after booting a save of the current version, as the tests at
    /// the end of this class show.
    /// </summary>
    private const int start = 11111111;

    [Fact]
    public void MoneyChangesAreAnnouncedAndOutliveARestart()
    {
        SavePrefs.SetString("update_version", "1.0.2");
        Boot();
        List<string> changes = new List<string>();
        UnityAction<Money.Param, int> record = (param, value) => changes.Add(param + "=" + value);
        Money.OnParamChanged.AddListener(record);
        // Multiplying a Price scales its amount, so the second entry is 10 PremiumMoney.
        Price[] prices = { new Price(Money.Param.Money, 100), 2 * new Price(Money.Param.PremiumMoney, 5) };

        Money.Add(prices);
        // With true the prices are taken away, which undoes the previous line: Money and
        // PremiumMoney both return to start.
        Money.Add(prices, true);
        // Negating a Price gives a negative amount, so Money goes from start to start - 11.
        Money.Add(-new Price(Money.Param.Money, 11));
        Money.Set(Money.Param.Experience, 42);
        // Removed before the restart, so the list holds only the six changes made above.
        Money.OnParamChanged.RemoveListener(record);
        Restart();

        Assert.Equal(new[] { "Money=" + (start + 100), "PremiumMoney=" + (start + 10), "Money=" + start, "PremiumMoney=" + start, "Money=" + (start - 11), "Experience=42" }, changes);
        Assert.Equal(start - 11, Money.Get(Money.Param.Money));
        Assert.Equal(42, Money.Get(Money.Param.Experience));
        // Still affordable after the restart: start - 11 Money covers 100, and start PremiumMoney
        // covers 10.
        Assert.True(Money.Check(prices));
    }

    [Fact]
    public void BalancesStopAtZeroAndUnaffordablePricesFailTheCheck()
    {
        SavePrefs.SetString("update_version", "1.0.2");
        // A balance saved under this key is what the boot loads for PremiumMoney, here 3.
        SavePrefs.SetInt("PlayerInfo_Money_PremiumMoney", 3);
        Boot();
        Price tooMuch = new Price(Money.Param.PremiumMoney, 5);

        Assert.Equal(start, Money.Get(Money.Param.Money));
        Assert.False(Money.Check(tooMuch));
        // One unaffordable price fails the whole check, even though 1 Money is affordable.
        Assert.False(Money.Check(new[] { new Price(Money.Param.Money, 1), tooMuch }));
        // Taking 5 from 3 stops at 0 rather than going to -2.
        Money.Add(new[] { tooMuch }, true);
        Assert.Equal(0, Money.Get(Money.Param.PremiumMoney));
    }

    [Fact]
    public void MoneyShowerFollowsItsOwnCurrencyUntilDestroyed()
    {
        Boot();
        GameObject shower = new GameObject("PremiumMoney");
        // Kept inactive while its fields are wired, so Awake and OnEnable run only at activation,
        // after count, icon and type are set.
        shower.SetActive(false);
        Text count = new GameObject("Count").AddComponent<Text>();
        Image icon = new GameObject("Icon").AddComponent<Image>();
        MoneyShower component = shower.AddComponent<MoneyShower>();
        EngineLoop.Wire(component, "count", count);
        EngineLoop.Wire(component, "icon", icon);
        EngineLoop.Wire(component, "type", Money.Param.PremiumMoney);
        shower.SetActive(true);
        EngineLoop.Frame();

        Assert.Equal(Money.Get(Money.Param.PremiumMoney).ToString(), count.text);
        Assert.Equal("icon_premium_money", icon.sprite.name);
        Money.Set(Money.Param.PremiumMoney, 7);
        // A change to another currency leaves the count at "7".
        Money.Set(Money.Param.Money, 8);
        Assert.Equal("7", count.text);
        // Once the shower is destroyed it no longer reacts, so the later change to 9 is not shown.
        Object.Destroy(shower);
        Money.Set(Money.Param.PremiumMoney, 9);
        Assert.Equal("7", count.text);
    }

    [Fact]
    public void SaveUpgradeGrantsTheCase2RewardsOfPassedLevelsOnce()
    {
        Boot();
        int[] gained = SavePrefs.Get("LevelRewards_casesGain", new int[0]);
        // Counts opened Case2 rewards, assuming each gives either 500 Money or 10 PremiumMoney;
        // two cases give 2.
        int loots = (Money.Get(Money.Param.Money) - start) / 500 + (Money.Get(Money.Param.PremiumMoney) - start) / 10;

        Assert.Equal(new[] { 3, 6 }, gained);
        Assert.Equal(2, loots);
        Assert.Equal(Application.version, SavePrefs.GetString("update_version"));

        int money = Money.Get(Money.Param.Money);
        // Running the check again on a save that is now at Application.version grants nothing
        // more.
        UpdateLauncher.Check();
        Assert.Equal(money, Money.Get(Money.Param.Money));
        Assert.Equal(gained, SavePrefs.Get("LevelRewards_casesGain", new int[0]));
    }

    [Fact]
    public void SaveUpgradeSkipsASaveOfTheCurrentVersion()
    {
        SavePrefs.SetString("update_version", "1.0.2");
        Boot();

        Assert.False(SavePrefs.HasKey("LevelRewards_casesGain"));
        Assert.Equal(start, Money.Get(Money.Param.Money));
    }

    [Fact]
    public void InactiveExperimentsAreOffUntilSetAndNeitherSavedNorReported()
    {
        ExperimentTracker.SetExperiment(ExperimentTracker.ExperimentType.NoTutorial, true);

        Assert.False(ExperimentTracker.GetExperiment(ExperimentTracker.ExperimentType.NoAbility));
        Assert.False(SavePrefs.HasKey("experiment_NoAbility"));
        // No log line mentions experiment_, so neither the set nor the get above is reported under
        // that name.
        Assert.DoesNotContain(log, line => line.Contains("experiment_"));
        Assert.True(ExperimentTracker.GetExperiment(ExperimentTracker.ExperimentType.NoTutorial));
        Assert.Equal(1, SavePrefs.GetInt("experiment_NoTutorial"));
    }
}
