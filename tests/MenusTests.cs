/*
 * Drives the game from launch as a player would, with Player.Do commands such as wait, tap, key
 * and show, and checks the text that show prints or the state left in PrefManager, StandIn and the
 * managers. Player.Launch starts a run and Player.ToHome brings it to the home screen.
 * Launch(freshSave: false) relaunches on the same save, which the restart tests need. The waits
 * give screen transitions time to finish before the next command. ShopTests follows the same path
 * from the home screen into the shop.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menus jobs, played from the start as typed commands.</summary>
public class MenusTests
{
    [Fact]
    public void IntroLoadsThenContinueOpensTheHome()
    {
        Player.Launch();
        // After five seconds the loading percent must read 100%, and Continue must then lead to
        // the Home stage.
        Assert.Contains("IntroCanvas/Percent: 100%", Player.Do("wait 5", "show"));
        Assert.Contains("stage UICanvas/Home", Player.Do("tap IntroCanvas/Continue", "wait 2", "show"));
    }

    /// <summary>An icon of the more games list already on disk is read from there, and its file let go.</summary>
    [Fact]
    public void CachedIconIsShownAndItsFileReleased()
    {
        Player.Launch();
        const string url = "http://img.example/icon.png";
        // The file is written under the name the manager derives from the address, in the folder
        // where the cache looks, so getImageCache reads it from disk.
        string cache = Path.Combine(Application.persistentDataPath, "imgcache");
        Directory.CreateDirectory(cache);
        string file = Path.Combine(cache, IntroScreenImageCacheManager.Instance.getFilename(url));
        File.WriteAllBytes(file, new byte[64]);
        var button = new GameObject("Icon").AddComponent<IntroScreenButton>();
        button.label = button.gameObject.AddComponent<Text>();
        button._text = new GameObject("Image").AddComponent<RawImage>();

        IntroScreenImageCacheManager.Instance.getImageCache(button, url, null, string.Empty, "Pie Shop", "market://pie");
        // A tenth of a second lets the load finish before the texture is checked.
        Player.Do("wait 0.1");

        Assert.NotNull(button._text.texture);
        // Opening the file with FileShare.None throws if the cache still holds it open, so this
        // line is the check that the file was released.
        new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
    }

    [Fact]
    public void HomeIntroEndsByItselfThenBackExitsThroughThePaymentChannel()
    {
        Player.Launch();
        // The escape and the 8-second wait happen during the home intro; the Settings tap
        // afterwards shows the intro has ended and Home answers.
        Player.Do("wait 5", "key escape", "wait 8", "tap UICanvas/Home/Options/Button Settings", "wait 3");
        Assert.Contains("stage UICanvas/Settings", Player.Do("show"));
        // Back returns to Home, and escape there must go out through ChannelControl.OnExit in the
        // recorded Java calls and ask the app to quit.
        Player.Do("tap UICanvas/Settings/Canvas/Button Back", "wait 3", "key escape");
        Assert.Contains(JavaStandIns.Calls, c => c.Contains("ChannelControl.OnExit"));
        Assert.True(StandIn.quitRequested);
    }

    [Fact]
    public void FirstPlayGoesStraightToTrainingDay()
    {
        Player.Launch();
        Player.ToHome();
        // With nothing saved, Play loads the Game scene straight away at day 0 and does not open
        // the level selector.
        Player.Do("tap UICanvas/Home/Button Play", "wait 3");
        Assert.Equal("Game", StandIn.activeScene);
        Assert.Equal(0, GameManager.currentDay);
    }

    [Fact]
    public void LevelSelectorOpensDaysUpToTheBestReachedWithTheirStars()
    {
        Player.Launch();
        Player.ToHome();
        // With best day 2 and two stars on day 1, day 1 shows Star 2 but no Star 3. Day 3 lies
        // past the best and leaves the run in Menus, while day 1 loads Game at day 1.
        PrefManager.Instance.maxPlayedDay = 2;
        PrefManager.Instance.daysMaxStars[1] = 2;
        string shown = Player.Do("tap UICanvas/Home/Button Play", "wait 3", "show");
        Assert.Contains("stage UICanvas/LevelSelector", shown);
        const string day = "UICanvas/LevelSelector/Container 0/Day ";
        Assert.NotNull(Program.Target(day + "1/Star 2"));
        Assert.Null(Program.Target(day + "1/Star 3"));

        Player.Do("tap " + day + "3", "wait 3");
        Assert.Equal("Menus", StandIn.activeScene);
        Player.Do("tap " + day + "1", "wait 3");
        Assert.Equal("Game", StandIn.activeScene);
        Assert.Equal(1, GameManager.currentDay);
    }

    [Fact]
    public void QuickTapLeavesTheScrolledDaysWhereTheyAre()
    {
        Player.Launch();
        Player.ToHome();
        PrefManager.Instance.maxPlayedDay = 20;
        Player.Do("tap UICanvas/Home/Button Play", "wait 3");
        // decalX is set directly as the scrolled offset; a single tap on the selector must leave
        // it unchanged, to three decimals, after a second.
        LevelSelectorBG.Instance.decalX = 400;
        float scrolled = LevelSelectorBG.Instance.decalX;
        Assert.True(scrolled > 0);

        UnityEngine.EventSystems.PointerInput.Tap(Program.Target("UICanvas/LevelSelector"));
        Player.Do("wait 1");
        Assert.Equal(scrolled, LevelSelectorBG.Instance.decalX, 3);
    }

    [Fact]
    public void SettingsTogglesAreSavedAndKeptAfterARestart()
    {
        Player.Launch();
        Player.ToHome();
        // Tapping Music and Sound turns both off; escape goes back Home, and the relaunch on the
        // same save must still read both as off.
        Player.Do("tap UICanvas/Home/Options/Button Settings", "wait 3", "tap UICanvas/Settings/Canvas/Button Music", "tap UICanvas/Settings/Canvas/Button Sound");
        Assert.False(PrefManager.musicEnabled);
        Assert.Contains("stage UICanvas/Home", Player.Do("key escape", "wait 3", "show"));

        Player.Launch(freshSave: false);
        Player.ToHome();
        Assert.False(PrefManager.musicEnabled);
        Assert.False(PrefManager.soundEnabled);
    }

    [Fact]
    public void ProgressIsKeptAcrossARestart()
    {
        Player.Launch();
        Player.ToHome();
        PrefManager.Instance.maxPlayedDay = 16;
        PrefManager.Instance.totalMoney = 250;
        // The quit ends the run before the relaunch on the same save.
        Player.Do("quit");

        Player.Launch(freshSave: false);
        Player.ToHome();
        Assert.Equal(250, PrefManager.Instance.totalMoney);
        // Day 16 appears as the first day of the second container, which shows the best day came
        // back.
        Assert.Contains("Container 1/Day 1/Label: 16", Player.Do("tap UICanvas/Home/Button Play", "wait 3", "show"));
    }
}

public class ShopTests
{
    /// <summary>
    /// With 70 coins and Base01 at level 0, the first tap buys level 1 and leaves 20. The second
    /// tap leads to the ads popup, whose video adds 100 for 120 in all. The coins pack then fails
    /// with code 101 and leaves the money unchanged.
    /// </summary>
    [Fact]
    public void UpgradeWithCoinsCoinsForAVideoAndUnpaidCoinsPack()
    {
        Player.Launch();
        Player.ToHome();
        PrefManager.Instance.maxPlayedDay = 2;
        PrefManager.Instance.totalMoney = 70;
        PrefManager.Instance.setItemLevel(0, 0);
        // The shop tutorial is marked passed before the shop is opened.
        PrefManager.Instance.shopTutoPassed.val = true;
        Player.Do("tap UICanvas/Home/Button Play", "wait 3", "tap UICanvas/LevelSelector/Button Shop", "wait 4");
        Assert.Contains("UICanvas/Shop/Credit/Value: 20", Player.Do("tap UICanvas/Shop/Items/Base01", "wait 2", "show"));
        Assert.Equal(1, PrefManager.Instance.getItemLevel(0));
        Player.Do("tap UICanvas/Shop/Items/Base01", "wait 2", "tap UICanvas/Shop/Ads Popup/Popup/Button Yes", "wait 2");
        Assert.Equal(120, PrefManager.Instance.totalMoney);
        Player.Do("tap UICanvas/Shop/Credit/Button Ok(Clone)", "wait 2");
        Assert.Contains(JavaStandIns.Calls, c => c.EndsWith("onPurchaseFailed(101)"));
        Assert.Equal(120, PrefManager.Instance.totalMoney);
    }
}
