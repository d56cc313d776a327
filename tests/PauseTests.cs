using Host;
using UnityEngine;
using Xunit;

/// <summary>Pausing a day, played from the start as typed commands.</summary>
public class PauseTests
{
    const string Pause = "UICanvas/PauseUI/";

    /// <summary>
    /// The back key, the pause button and the app going to background each reach PauseUI; resume
    /// goes on with the day, retry starts it again, home goes to the menus; the toggles are saved.
    /// </summary>
    [Fact]
    public void BackKeyPauseButtonAndBackgroundPauseTheDay()
    {
        Player.ToDay(1);
        Assert.Contains(Pause + "Day: - Day 1 -", Player.Do("wait 10", "key escape", "wait 2", "show"));
        Assert.Contains("UICanvas/GameUI/Timer/Label: 0:4", Player.Do("wait 20", "tap " + Pause + "Button Continue", "wait 2", "show"));

        Assert.Contains("stage UICanvas/PauseUI", Player.Do("tap UICanvas/GameUI/Button Pause", "wait 2", "show"));
        Player.Do("tap " + Pause + "Button Music", "tap " + Pause + "Button Sound", "key escape", "wait 2");
        Assert.True(GameUI.Instance.isRunning() && !GameUI.paused);

        Assert.Contains("stage UICanvas/PauseUI", Player.Do("pause", "resume", "show"));
        Assert.True(GameUI.paused);
        Assert.Contains("UICanvas/GameUI/Timer/Label: 0:5", Player.Do("tap " + Pause + "Button Retry", "wait 5", "show"));

        Assert.Contains("stage UICanvas/Home", Player.Do("tap UICanvas/GameUI/Button Pause", "wait 2", "tap " + Pause + "Button Home", "wait 4", "show"));
        PlayerPrefs.Reload();
        Assert.Equal(0, PlayerPrefs.GetInt("musicEnabled", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("soundEnabled", 1));
    }
}
