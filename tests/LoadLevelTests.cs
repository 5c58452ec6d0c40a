/*
 * Builds the LoadLevel window by hand in the booted menu scene, with a bar, logo, matchmaking
 * panel and three player frames per side, then checks what Show displays while a scene loads. A
 * plain load shows the logo and steps the bar. A matchmaking load shows the players from
 * TeamsInfo, puts the local player's team on the left and logs battle_started with the map. After
 * the scene opens the window stays up until Hide is called.
 */
using System.Collections.Generic;
using System.Linq;
using Data;
using Default;
using Default.Utils;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LoadLevelTests : GameTest
{
    private GameObject window;
    private GameObject logo;
    private GameObject matchmakingField;
    private SlicedProgressBar bar;
    private Image[] left;
    private Image[] right;

    /// <summary>
    /// Boots, then places the window in the menu scene as its prefab is wired.
    /// </summary>
    public LoadLevelTests()
    {
        Boot();
        window = new GameObject("LoadLevel");
        // Inactive while it is wired, so LoadLevel's Awake and OnEnable wait until every field
        // below is set.
        window.SetActive(false);
        LoadLevel loadLevel = window.AddComponent<LoadLevel>();
        // The RectTransform replaces the bar's plain Transform; its 300 by 10 size gives the bar a
        // 300-pixel-wide rect.
        RectTransform barRect = Child("Bar").AddComponent<RectTransform>();
        barRect.sizeDelta = new Vector2(300, 10);
        bar = barRect.gameObject.AddComponent<SlicedProgressBar>();
        RectTransform fill = new GameObject("Fill").AddComponent<RectTransform>();
        fill.parent = barRect;
        EngineLoop.Wire(bar, "fill", fill);
        logo = Child("BigLogo");
        matchmakingField = Child("Matchmaking");
        left = Enumerable.Range(0, 3).Select(i => Frame("Left" + i)).ToArray();
        right = Enumerable.Range(0, 3).Select(i => Frame("Right" + i)).ToArray();
        EngineLoop.Wire(loadLevel, "loadingBar", bar);
        EngineLoop.Wire(loadLevel, "bigLogo", logo);
        EngineLoop.Wire(loadLevel, "matchmakingField", matchmakingField);
        EngineLoop.Wire(loadLevel, "leftTeam", left);
        EngineLoop.Wire(loadLevel, "rightTeam", right);
        EngineLoop.Wire(loadLevel, "matchmakingText", Child("MatchmakingText"));
        window.SetActive(true);
    }

    private GameObject Child(string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = window.transform;
        return child;
    }

    private Image Frame(string name)
    {
        Image frame = Child(name).AddComponent<Image>();
        // The name Text sits on a child object, and Shown finds it with GetComponentInChildren.
        new GameObject("Name").AddComponent<Text>().transform.parent = frame.transform;
        return frame;
    }

    private static TeamsInfo.Teammate Player(string name, string unit, bool local = false)
    {
        return new TeamsInfo.Teammate { IsLocal = local, unitParams = new TeamsInfo.UnitParams { Unit = UnitsInfo.GetUnit(unit), PlayerName = name } };
    }

    private static string[] Shown(Image[] frames)
    {
        // Only active frames count; each is listed as sprite name then player name, as in
        // "unit_scout Me".
        return frames.Where(frame => frame.gameObject.activeSelf).Select(frame => frame.sprite.name + " " + frame.GetComponentInChildren<Text>().text).ToArray();
    }

    private void LoadAndHide(string scene)
    {
        RunUntil(() => SceneManager.GetActiveScene().name == scene);
        // The bar is full and the window still up once the scene is open; only Hide closes it.
        Assert.Equal(1f, bar.fillAmount);
        Assert.True(window.activeSelf);
        LoadLevel.Hide();
        Assert.False(window.activeSelf);
    }

    [Fact]
    public void PlainLoadShowsTheLogoAndFillsTheBarUntilTheSceneIsOpen()
    {
        LoadLevel.Show("Menu_scene");
        List<float> fills = new List<float>();
        Assert.True(logo.activeSelf);
        Assert.False(matchmakingField.activeSelf);
        RunUntil(() =>
        {
            fills.Add(bar.fillAmount);
            return SceneManager.GetActiveScene().name == "Menu_scene";
        });

        // The bar moves in three steps, 0, 0.3, 0.6, then 1, and each value repeats across frames,
        // so only the distinct values are compared.
        Assert.Equal(new[] { 0f, 0.3f, 0.6f, 1f }, fills.Distinct());
        LoadAndHide("Menu_scene");
        Assert.DoesNotContain(log, line => line.Contains("battle_started"));
    }

    [Fact]
    public void MatchmakingLoadShowsEveryPlayerOnTheirSideThenLogsTheBattle()
    {
        TeamsInfo.Teams = new List<List<TeamsInfo.Teammate>>
        {
            new List<TeamsInfo.Teammate> { Player("Me", "Scout", true), Player("Ally", "Tank") },
            new List<TeamsInfo.Teammate> { Player("Foe1", "Sniper"), Player("Foe2", "Scout") }
        };
        LoadParams.MapId = 1;

        LoadLevel.Show("Canyon_scene", true);
        Assert.False(logo.activeSelf);
        Assert.True(matchmakingField.activeSelf);
        // When Show returns, only the local player is shown; the rest appear while the scene
        // loads.
        Assert.Equal(new[] { "unit_scout Me" }, Shown(left));
        LoadAndHide("Canyon_scene");

        Assert.Equal(new[] { "unit_scout Me", "unit_tank Ally" }, Shown(left));
        // The order of the opposing frames is not fixed, so they are sorted before comparing.
        Assert.Equal(new[] { "unit_scout Foe2", "unit_sniper Foe1" }, Shown(right).OrderBy(shown => shown));
        // The event carries the measured load time and names the map from LoadParams.MapId.
        Assert.Contains(log, line => line.StartsWith("Amplitude event battle_started {\"load_time\":") && line.EndsWith(",\"map\":\"Canyon\"}"));
    }

    [Fact]
    public void TheLocalPlayersTeamIsOnTheLeftAndHideBeforeShowDoesNothing()
    {
        // Hide before any Show leaves the window as it is.
        LoadLevel.Hide();
        Assert.True(window.activeSelf);

        TeamsInfo.Teams = new List<List<TeamsInfo.Teammate>>
        {
            new List<TeamsInfo.Teammate> { Player("Foe", "Tank") },
            new List<TeamsInfo.Teammate> { Player("Ally", "Sniper"), Player("Me", "Scout", true) }
        };
        LoadLevel.Show("Desert_scene", true);
        RunUntil(() => SceneManager.GetActiveScene().name == "Desert_scene");

        // The local player's team goes on the left even though it is the second list, with the
        // local player first.
        Assert.Equal(new[] { "unit_scout Me", "unit_sniper Ally" }, Shown(left));
        Assert.Equal(new[] { "unit_tank Foe" }, Shown(right));
    }
}
