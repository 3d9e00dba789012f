/*
 * Drives the game with Host.Run commands, as a player and the operating system would. Each test
 * checks the top screen a command returns, the captured console text and the saved stats file. The
 * object list, the time scale, the console and the data folder setting are statics shared by all
 * tests, so the tests run one at a time and the constructor resets them. The last test instead
 * starts the built host twice as its own process on one folder.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;
using GameGUI.Dev;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads scene 0 as the host does, with a fresh data folder and the console captured.
public class GameTests
{
    readonly StringWriter log = new();
    /// <summary>
    /// A new folder per test gives UserStatsManager a new path, so it drops the previous test's
    /// cached stats.
    /// </summary>
    readonly string data = Directory.CreateTempSubdirectory().FullName;

    public GameTests()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
        Console.SetOut(log);
        // The scale is static, and a test that ends with the dev menu open would leave it at 0.
        Time.timeScale = 1;
        // LoadScene first destroys the unkept roots left by the previous test.
        Load(() => Scene.Build());
    }

    // Loads scene 0 with the builder and runs its first frame, as the host does.
    static string Load(Action build)
    {
        SceneManager.Scenes[0] = build;
        SceneManager.LoadScene(0);
        return Host.Run("wait 0");
    }

    /// <summary>
    /// This is the cached object in memory, not the file; tests that check saving read the file
    /// instead.
    /// </summary>
    static UserStatsData Stats => UserStatsManager.GetUserStats().Data;

    [Fact]
    public void LinkSetsTheFlagAndIsHandledOnceAfterASceneReload()
    {
        Host.Run("tap GUI PushScreen Screen.DevMenu true");
        Host.Run("tap Screen.DevMenu RestartLevel");
        Host.Run("link https://x.example/a");
        Assert.True(Stats.IsRecievedNotification);
        // A single matching log line means the reload did not leave the link handled twice.
        Assert.Single(Regex.Matches(log.ToString(), "Received dynamic link https://x.example/a"));
    }

    [Fact]
    public void ChapterSelectOffersTheAdThenTheRewardForALink()
    {
        // With no link yet, ChapterSelect pushed the ad, and the video popup now sits above it.
        Assert.Equal("top: Screen.Popup.Video", Host.Run("wait 0"));
        Host.Run("link https://x.example/a");
        // The link set IsRecievedNotification, so the rebuilt ChapterSelect pushes the reward
        // screen instead of the ad.
        Assert.Equal("top: Screen.ZendelorReward", Load(() => Scene.Build()));
        // Tap's GetMethod also finds public static methods, and Invoke ignores the component for
        // them.
        Host.Run("tap Screen.ChapterSelect OnBannerClickStatic");
        Assert.Contains("OpenURL " + DynamicLinksManager.ZendelorDeepLink, log.ToString());
    }

    [Fact]
    public void AdNoClosesAndYesOpensThePartnerOverAVideoThatClosesOnce()
    {
        // Four seconds of frames run past the three-second clip, so the ad is back on top.
        Assert.Equal("top: Screen.Adv", Host.Run("wait 4"));
        Assert.Equal("top: Screen.ChapterSelect", Host.Run("tap Screen.Adv OnNoClick"));
        Assert.DoesNotContain("OpenURL", log.ToString());
        // The popup's second appearance adds its handlers again; its end still pops it once.
        Assert.Equal("top: Screen.Popup.Video", Host.Run("tap GUI PushScreen Screen.Adv true"));
        Assert.Equal("top: Screen.Adv", Host.Run("wait 4"));
        Assert.Equal("top: Screen.ChapterSelect", Host.Run("tap Screen.Adv OnYesClick"));
        Assert.Contains("OpenURL " + DynamicLinksManager.ZendelorDeepLink, log.ToString());
    }

    [Fact]
    public void VideoEndMarksItShownAndSaves()
    {
        // 2.5 seconds is under the 3-second clip, so the popup stays; one more second passes its
        // end.
        Assert.Equal("top: Screen.Popup.Video", Host.Run("wait 2.5"));
        Assert.Equal("top: Screen.Adv", Host.Run("wait 1"));
        // System.Text.Json writes no spaces, so the raw text holds this exact pair.
        Assert.Contains("\"IsZendelorVideoShown\":true", File.ReadAllText(Path.Combine(data, "userstats.json")));
    }

    [Fact]
    public void UnpreparedVideoLogsItsErrorAndClosesAfterEightSeconds()
    {
        Load(() => Scene.Build(0));
        // 7.5 seconds is under the eight seconds in the test name, and the next wait brings the
        // total to 8.5, past it.
        Assert.Equal("top: Screen.Popup.Video", Host.Run("wait 7.5"));
        Assert.Contains("Error: VidePLayer got error", log.ToString());
        Assert.Equal("top: Screen.Adv", Host.Run("wait 1"));
        Assert.True(Stats.IsZendelorVideoShown);
    }

    [Fact]
    public void ClaimingTheRewardSavesItAndShowsTheBanner()
    {
        Host.Run("link https://x.example/a");
        Assert.Equal("top: Screen.ZendelorReward", Load(() => Scene.Build()));
        Assert.Equal("top: Screen.ChapterSelect", Host.Run("tap Screen.ZendelorReward OnClaimButtonTap"));
        // Banner was built inactive and Find skips inactive objects, so finding it shows the claim
        // switched it on.
        Assert.NotNull(GameObject.Find("Banner"));
        Assert.Contains("Analytics event claim_zendelor_reward", log.ToString());
        // Read from disk so the save itself is checked, not only the cached stats.
        var saved = JsonUtility.FromJson<UserStats>(File.ReadAllText(Path.Combine(data, "userstats.json"))).Data;
        Assert.Equal((UserStatsData.ChaptersCount, true, true), (saved.UnlockedChapters, saved.IsRecievedNotification, saved.IsZendelorRewardClaimed));
        Assert.Equal((17, 1), (saved.Costumes.Single().Id, saved.Costumes.Single().Color));
    }

    [Fact]
    public void DevMenuPausesTimeAndTheToggleMovesTheHudControl()
    {
        Host.Run("tap GUI PushScreen Screen.DevMenu true");
        Assert.Equal(0, Time.timeScale);
        var hud = GameObject.FindObjectOfType<ScreenDevHUD>();
        // Unspecified searches every side, and FPS starts under Left.
        var control = hud.FindControl("FPS", ScreenDevHUD.Side.Unspecified);
        Assert.Null(hud.FindControl("FPS", ScreenDevHUD.Side.Right));
        // State starts at 1 (Left), so the three taps give 2, 3 and 4, which are Right, Top and
        // Bottom.
        foreach (var side in new[] { ScreenDevHUD.Side.Right, ScreenDevHUD.Side.Top, ScreenDevHUD.Side.Bottom })
        {
            Host.Run("tap Toggle.FPS OnTap");
            Assert.Same(control, hud.FindControl("FPS", side));
        }
        // (4 + 1) % 5 gives 0, Unspecified, which has no container, so no side finds the control.
        Host.Run("tap Toggle.FPS OnTap");
        Assert.Null(hud.FindControl("FPS", ScreenDevHUD.Side.Unspecified));
        Host.Run("tap Screen.DevMenu OnCloseButton");
        Assert.Equal(1, Time.timeScale);
        // The overloaded == counts the destroyed control as null, whereas Assert.Null would look
        // only at the reference.
        Assert.True(control == null);
        Host.Run("tap GUI PushScreen Screen.DevMenu true");
        // State goes from 0 to 1 (Left), so a control is under Left again.
        Host.Run("tap Toggle.FPS OnTap");
        Assert.NotNull(hud.FindControl("FPS", ScreenDevHUD.Side.Left));
    }

    [Fact]
    public void DevMenuCommandsLogShowTheLogRestartAndDisable()
    {
        Host.Run("tap GUI PushScreen Screen.DevMenu true");
        foreach (var handler in new[] { "HandleHUDLoad", "HandleHUDSave", "HandleHUDReset", "HandleShowVersionHistory" })
        {
            Host.Run("tap Screen.DevMenu " + handler);
            Assert.Contains(handler, log.ToString());
        }
        Assert.Equal("top: Screen.Log", Host.Run("tap Screen.DevMenu HandleShowLog"));
        Assert.Equal("top: Screen.DevMenu", Host.Run("tap GUI PopScreen"));
        var gui = GameObject.Find("GUI");
        Assert.Equal("top: Screen.Popup.Video", Host.Run("tap Screen.DevMenu RestartLevel"));
        // The restart destroyed the old scene, so the held reference now compares equal to null.
        Assert.True(gui == null);
        Assert.Equal(1, Time.timeScale);
        Host.Run("tap GUI PushScreen Screen.DevMenu true");
        Assert.Equal("top: Screen.Popup.Video", Host.Run("tap Screen.DevMenu HandleDisableDevMenu"));
        // Find gives null for inactive and destroyed objects alike, so this holds either way.
        Assert.Null(GameObject.Find("DevMenu"));
    }

    [Fact]
    public void TimeScalePopPutsBackTheScaleUnderTheLevel()
    {
        var scales = new TimeScaleManager();
        var slow = scales.Push(0.5f);
        var paused = scales.Push(0);
        scales.Push(2);
        // Levels are 0, 1 and 2; popping level 1 removes levels 1 and 2 and leaves 0.5 on top.
        scales.Pop(paused);
        Assert.Equal(0.5f, Time.timeScale);
        // Popping level 0 empties the stack, which puts back the scale of 1.
        scales.Pop(slow);
        Assert.True(scales.IsEmpty());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SavedStatsComeBackInANewRun()
    {
        // The first run prints the startup line and then one for the wait, so the ad is looked for
        // among both.
        Assert.Contains("top: Screen.Adv", Start("wait 4"));
        // With no input only the startup line is printed, and the saved IsZendelorVideoShown keeps
        // ChapterSelect from pushing the ad.
        Assert.Equal("top: Screen.ChapterSelect", Start("").Trim());
    }

    string Start(string input)
    {
        // Runs the built host as its own process on the test's data folder, so only the stats file
        // links the two runs.
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            Environment = { ["GAME_DATA_PATH"] = data },
        };
        using var run = Process.Start(start);
        // Input without a final newline still reaches ReadLine as a line, and closing the stream
        // then gives null, which ends Main's loop.
        run.StandardInput.Write(input);
        run.StandardInput.Close();
        return run.StandardOutput.ReadToEnd();
    }
}
