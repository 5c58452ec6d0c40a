/*
 * Runs the boot scene to the scene it opens, once with and once without the tutorial-complete
 * flag, and checks what the boot leaves behind: a full bar, loaded case and unit lists, balances,
 * the stored save version and the store's log line.
 */
using Data;
using Default.Utils;
using Dordevel;
using PlayerInfo;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : GameTest
{
    [Theory]
    [InlineData(false, "TutorialIntro_scene")]
    [InlineData(true, "Menu_scene")]
    public void BootLoadsEverythingThenOpensTheNextScene(bool tutorialComplete, string nextScene)
    {
        // Saved before the boot scene is built, so the boot reads it and skips the tutorial intro.
        if (tutorialComplete)
            SavePrefs.SetInt("TutorialIntro_complete", 1);

        SlicedProgressBar bar = Program.BuildBootScene();
        RunUntil(() => SceneManager.GetActiveScene().name != Program.BootScene);

        Assert.Equal(nextScene, SceneManager.GetActiveScene().name);
        Assert.Equal(1f, bar.fillAmount);
        Assert.Equal("Case2", CaseList.GetCase("Case2").Name);
        Assert.Equal("Scout", Assert.Single(Units.GetAllAvailable()).Info.Name);
        Assert.Equal(11111111, Money.Get(Money.Param.Experience));
        Assert.Equal("1.0.2", SavePrefs.GetString("update_version"));
        Assert.Contains("Purchases: store connected, 0 products owned", log);
    }
}
