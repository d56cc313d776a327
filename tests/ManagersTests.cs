/*
 * Exercises the manager components directly, without going through the menus: item price and
 * upgrade through PrefManager and ItemsManager, new-item unlocking by day, the rewarded video
 * path, sound callbacks timed in simulated seconds, and the plugin buttons' lock. Start builds the
 * common setting: a reset StandIn, an empty data folder named by GAME_DATA_DIR, preferences
 * reloaded from that folder, and an active plugin object. It then returns a new PrefManager. The
 * sound and plugin tests call Start only for this setting and ignore what it returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ManagersTests
{
    /// <summary>A fresh player on an empty data folder, with the plugin object that saves the preferences each frame.</summary>
    internal static PrefManager Start()
    {
        StandIn.Reset();
        // A dash-free GUID gives each run its own folder, so no save from an earlier test leaks
        // in.
        string dir = Path.Combine(Path.GetTempPath(), "managers-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        // Reloading after the folder changes makes PlayerPrefs read the new empty folder.
        PlayerPrefs.Reload();
        GameObject plugin = new GameObject("Plugin");
        // The plugin is set up inactive, so eventHandler is set before activation wakes it.
        plugin.SetActive(false);
        plugin.AddComponent<PluginScript>().eventHandler = "CollectionEventManager";
        plugin.SetActive(true);
        return new GameObject("Managers").AddComponent<PrefManager>();
    }

    [Fact]
    public void AnUpgradeIsBoughtAtItsRankAndLevelPrice()
    {
        PrefManager prefs = Start();
        // Level 1 of Cream01 uses column 1 of the Creams row of itemBuyPrice. Money one short
        // fails and the exact price passes, which pins isBuyPossible to totalMoney >= price.
        prefs.setItemLevel(Item.Type.Cream01, 1);
        int price = ItemsManager.itemBuyPrice[(int)Item.Rank.Creams, 1];
        prefs.totalMoney = price - 1;
        Assert.False(ItemsManager.isBuyPossible());

        prefs.totalMoney = price;
        Assert.True(ItemsManager.isBuyPossible());
        // initItems loads the levels before upgradeItem, and the level then reads 2 both in
        // itemsLevel and in PrefManager.
        ItemsManager.initItems();
        ItemsManager.upgradeItem((int)Item.Type.Cream01);

        Assert.Equal(2, ItemsManager.itemsLevel[(int)Item.Type.Cream01]);
        Assert.Equal(2, prefs.getItemLevel((int)Item.Type.Cream01));
    }

    [Fact]
    public void ANewItemIsShownOnlyWhileLocked()
    {
        PrefManager prefs = Start();
        // At its unlocking day Cake02 counts as the new item; once setItemLevel gives it level 0,
        // it no longer does.
        int day = ItemsManager.itemUnlockingDay[(int)Item.Type.Cake02];
        Assert.True(ItemsManager.hasNewItem(day));
        Assert.Equal(Item.Type.Cake02, ItemsManager.getNewItem(day));

        prefs.setItemLevel(Item.Type.Cake02, 0);
        Assert.False(ItemsManager.hasNewItem(day));
    }

    [Fact]
    public void ARewardedVideoEndsAsFinished()
    {
        StandIn.Reset();
        GameObject go = new GameObject("Ads");
        go.AddComponent<EvneTixManager>();
        go.AddComponent<VideoReward>();
        // One step lets both ad components start before the video is asked for.
        StandIn.Step();

        Assert.True(VideoReward.Instance.IsReady());
        ShowResult? result = null;
        // The callback has already run when Show returns, since result is checked with no step in
        // between, and the video is ready again afterwards.
        VideoReward.Instance.Show(r => result = r);

        Assert.Equal(ShowResult.Finished, result);
        Assert.True(VideoReward.Instance.IsReady());
    }

    [Fact]
    public void ASoundCallbackRunsWhenTheSoundEnds()
    {
        Start();
        SoundManager sounds = new GameObject("Sounds").AddComponent<SoundManager>();
        // The clip is 0.5 s long, so the callback has not run after 0.3 s and has run after a
        // further 0.5 s.
        sounds.menuButton = new AudioClip { length = 0.5f };
        bool done = false;
        sounds.PlaySound(sounds.menuButton, () => done = true);

        StandIn.Run(0.3f);
        Assert.False(done);
        StandIn.Run(0.5f);
        Assert.True(done);
    }

    /// <summary>
    /// A sound missing from the list is refused without taking a source; a copied sound plays to
    /// its end at its preference's volume.
    /// </summary>
    [Fact]
    public void SoundEventsRefuseMissingSoundsAndPlayCopies()
    {
        Start();
        GameObject go = new GameObject("SoundEvents");
        SoundEventManager sounds = go.AddComponent<SoundEventManager>();
        AudioClipConfig click = new AudioClipConfig { username = "click", clip = new AudioClip { length = 0.5f }, preferenceVolumeScaler = new ScriptFieldPlayerPreferenceFloat() };
        sounds.clips = new List<AudioClipConfig> { click };
        RefAudioClip missing = new RefAudioClip { username = "missing" };

        // Both play methods refuse an unknown name, one with false and one with null, and no
        // AudioSource is added to the object for it.
        Assert.False(sounds.PlayLocked(missing));
        Assert.Null(sounds.PlayMulti(missing));
        Assert.Empty(go.GetComponents<AudioSource>());

        bool done = false;
        // A copy of the config plays to its end within one second and fires its callback, and no
        // error is logged on the way.
        sounds.Play(new AudioClipConfig(click), () => done = true);
        StandIn.Run(1f);
        Assert.True(done);
        Assert.Empty(StandIn.errors);
    }

    /// <summary>Each button action that takes the lock gives it back, so the next button answers.</summary>
    [Fact]
    public void PluginButtonsGiveTheirLockBack()
    {
        Start();
        GameObject go = new GameObject("PluginUtils");
        // The fields are set while the object is inactive so they are in place when it starts.
        go.SetActive(false);
        PluginUtils utils = go.AddComponent<PluginUtils>();
        utils.versionText = new UnityEngine.UI.Text[0];
        utils.pref_application_version_installed_last_run = new PlayerPreference { key = "lastRun" };
        go.SetActive(true);

        // Each tap is checked at once, with no step, so every handler must release locked before
        // it returns.
        foreach (Action tap in new Action[] { () => utils.OnFacebook(CommonAnalytics.T.HomeFacebook), utils.OnAppofDayClicked, utils.OnOtherGames, () => utils.OnNewsletter(CommonAnalytics.T.HomeNewsletter) })
        {
            tap();
            Assert.False(utils.locked);
        }
    }
}
