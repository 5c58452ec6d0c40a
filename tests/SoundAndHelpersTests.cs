/*
 * Tests sound playback, the connection check and small UI and input helpers on GameTest's stepped
 * engine loop. Sound tests store volume levels in PlayerPrefs before a SoundManager exists. They
 * then play clips through its pool of AudioSources, which grows when every source is busy and
 * frees a source some frames after its clip. Connection tests send HttpClient through a local
 * TcpListener used as a proxy and poll with RunUntil until one of two callbacks fires. Helper
 * tests drive components frame by frame with EngineLoop.Frame and assign named fields with
 * EngineLoop.Wire before the components start.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Data;
using Default.Utils;
using Dordevel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundTests : GameTest
{
    [Fact]
    public void SoundsPlayIn2DOr3DMusicLoopsAndLevelsAreKept()
    {
        // The levels are stored before the manager is added, so the new manager reads them when it
        // is created.
        PlayerPrefs.SetFloat("soundLevel", 0.4f);
        PlayerPrefs.SetFloat("musicLevel", 0.6f);
        SoundManager manager = new GameObject("SoundManager").AddComponent<SoundManager>();
        // Effects use the stored level as it is, while music is scaled: 0.6 × 0.33 = 0.198.
        Assert.Equal((0.4f, 0.6f * 0.33f), (manager.Sources.list[0].volume, manager.MusicSource.volume));

        AudioSource click = SoundManager.Play("ButtonClick");
        // With a position the sound plays fully 3D, with spatialBlend 1 at that point; the
        // name-only overload plays 2D with spatialBlend 0.
        AudioSource placed = SoundManager.Play(new SoundName { Name = "ButtonClick" }, new Vector3(1, 2, 3));
        SoundManager.PlayMusic("Menu_music");
        SoundManager.SetSoundLevel(0.5f);
        SoundManager.SetMusicLevel(0.9f);

        Assert.True(click.isActiveAndEnabled && click.isPlaying);
        Assert.Equal(("ButtonClick", 0f), (click.clip.name, click.spatialBlend));
        Assert.Equal((1f, 3f), (placed.spatialBlend, placed.transform.position.z));
        Assert.Equal(0.5f, click.volume);
        Assert.Equal(("Menu_music", true), (manager.MusicSource.clip.name, manager.MusicSource.isPlaying));
        Assert.Equal(0.9f * 0.33f, manager.MusicSource.volume);
        SoundManager.StopMusic();
        Assert.False(manager.MusicSource.isPlaying);
        // Setting a level also writes it back to PlayerPrefs, so a later manager starts with it.
        Assert.Equal((0.5f, 0.9f), (PlayerPrefs.GetFloat("soundLevel"), PlayerPrefs.GetFloat("musicLevel")));
    }

    [Fact]
    public void ASourceIsFreedAfterItsClipAndABusyPoolGrows()
    {
        // PlayClick creates the manager when needed and keeps one source busy, so 20 more plays
        // need 21 distinct sources.
        SoundManager.PlayClick();
        SoundManager manager = UnityEngine.Object.FindObjectOfType<SoundManager>();
        AudioSource[] busy = Enumerable.Range(0, 20).Select(i => SoundManager.Play("ButtonClick")).ToArray();

        Assert.Equal(21, manager.Sources.count);
        Assert.Equal(21, manager.Sources.list.Distinct().Count());
        // The first source stays enabled through 14 frames and is disabled within 3 more, which
        // pins when the pool frees a source after its clip.
        for (int frame = 0; frame < 14; frame++)
            EngineLoop.Frame();
        Assert.True(busy[0].isActiveAndEnabled);
        for (int frame = 0; frame < 3; frame++)
            EngineLoop.Frame();
        Assert.False(busy[0].isActiveAndEnabled);
    }

    [Fact]
    public void AnUnknownSoundLogsAWarningAndPlaysNothing()
    {
        Assert.Null(SoundManager.Play("Nope"));
        Assert.Contains("Sound Nope doesn't exist", log);
    }
}

public class ConnectionCheckerTests : GameTest
{
    private static string Check(TcpListener service)
    {
        // Every HttpClient request goes to the proxy on the listener's port, so the check reaches
        // the local time service.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)service.LocalEndpoint).Port);
        string result = null;
        ConnectionChecker.Check(() => result = "success", () => result = "fail");
        // The callbacks can fire later, so the loop runs until either one has set result.
        RunUntil(() => result != null);
        return result;
    }

    [Fact]
    public void ReachesTheTimeServiceThroughTheProxy()
    {
        // Port 0 lets the system pick a free port; Check reads the real one from LocalEndpoint.
        TcpListener service = TimeService.Start(0);
        Assert.Equal("success", Check(service));
        service.Stop();
    }

    [Fact]
    public void FailsWhenTheServiceCannotBeReached()
    {
        TcpListener service = TimeService.Start(0);
        // Stopping the listener first leaves the proxy port closed, so the request fails and the
        // fail callback runs.
        service.Stop();
        Assert.Equal("fail", Check(service));
    }
}

public class HelpersTests : GameTest
{
    private class BackReceiver : MonoBehaviour
    {
        public int clicks;

        /// <summary>
        /// BackTracker reaches this method by name as a message to its GameObject; the counter
        /// records each delivery.
        /// </summary>
        private void OnBackClick()
        {
            clicks++;
        }
    }

    [Fact]
    public void BackTrackerAnswersEscapeReleases()
    {
        GameObject go = new GameObject("Back");
        go.AddComponent<BackTracker>();
        BackReceiver receiver = go.AddComponent<BackReceiver>();
        int raised = 0;
        Action onBack = () => raised++;
        BackTracker.OnBackClick += onBack;

        // The first frame has no key, so only the Escape frame may raise the event and send the
        // message, once each.
        EngineLoop.Frame();
        EngineLoop.Frame(KeyCode.Escape);
        // Unsubscribing stops the static event from reaching this lambda in later tests.
        BackTracker.OnBackClick -= onBack;

        Assert.Equal((1, 1), (raised, receiver.clicks));
    }

    [Fact]
    public void AutoRotationTurnsBySpeedTimesFrameTime()
    {
        GameObject go = new GameObject("Turning");
        EngineLoop.Wire(go.AddComponent<AutoRotation>(), "speed", new Vector3(0, 90, 0));
        // 50 frames at 90 degrees per second reach 90 degrees, so each stepped frame lasts 0.02
        // seconds.
        for (int frame = 0; frame < 50; frame++)
            EngineLoop.Frame();

        Assert.Equal(90f, go.transform.eulerAngles.y, 3);
    }

    /// <summary>
    /// Each row gives the icon's x for "12345678" and after one more character. Centered text moves
    /// the icon by 5 (45 to 50), and text aligned away from the icon moves it by 10 (85 to 95). The
    /// sign flips for the left side. Left side with MiddleLeft stays at 5 because the text grows
    /// away from the icon.
    /// </summary>
    [Theory]
    [InlineData(FollowText.Side.Right, TextAnchor.MiddleCenter, 45f, 50f)]
    [InlineData(FollowText.Side.Right, TextAnchor.MiddleCenter, 35f, 40f, true)]
    [InlineData(FollowText.Side.Right, TextAnchor.UpperLeft, 85f, 95f)]
    [InlineData(FollowText.Side.Left, TextAnchor.LowerCenter, -45f, -50f)]
    [InlineData(FollowText.Side.Left, TextAnchor.MiddleLeft, 5f, 5f)]
    [InlineData(FollowText.Side.Left, TextAnchor.MiddleRight, -85f, -95f)]
    public void FollowTextSitsBesideTheTextForEachSideAndAlignment(FollowText.Side side, TextAnchor alignment, float x, float xWithOneMoreCharacter, bool center = false)
    {
        RectTransform textRect = new GameObject("Text").AddComponent<RectTransform>();
        textRect.sizeDelta = new Vector2(200, 30);
        Text text = textRect.gameObject.AddComponent<Text>();
        text.text = "12345678";
        text.alignment = alignment;
        GameObject icon = new GameObject("Icon");
        // The icon stays inactive until the text is wired, so FollowText's first placement on
        // activation already sees the text.
        icon.SetActive(false);
        RectTransform iconRect = icon.AddComponent<RectTransform>();
        iconRect.sizeDelta = new Vector2(20, 20);
        FollowText follow = icon.AddComponent<FollowText>();
        follow.side = side;
        follow.moveTextToCenter = center;
        EngineLoop.Wire(follow, "text", text);
        icon.SetActive(true);

        Assert.Equal(x, iconRect.anchoredPosition.x);
        // The pivot puts the icon's near edge against the text: x 0 on the right side and 1 on the
        // left.
        Assert.Equal(side == FollowText.Side.Right ? 0 : 1, iconRect.pivot.x);
        text.text += "0";
        // A single frame is enough for the icon to follow the longer text.
        EngineLoop.Frame();
        Assert.Equal(xWithOneMoreCharacter, iconRect.anchoredPosition.x);
    }

    [Fact]
    public void ClickableObjectRunsItsActionIfItHasOne()
    {
        ClickableObject clickable = new GameObject("Clickable").AddComponent<ClickableObject>();
        // Without an action OnClick must do nothing and not throw; only the later call through the
        // interface counts.
        clickable.OnClick();
        int clicks = 0;
        clickable.OnClickAction = () => clicks++;
        ((IClickableObject)clickable).OnClick();

        Assert.Equal(1, clicks);
    }

    [Fact]
    public void FPSDebugHidesItselfOnStart()
    {
        GameObject go = new GameObject("FPS");
        go.AddComponent<FPSDebug>();
        // One frame runs Start, which deactivates the object.
        EngineLoop.Frame();

        Assert.False(go.activeSelf);
    }
}
