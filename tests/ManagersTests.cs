using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ManagersTests
{
    /// <summary>A fresh player on an empty data folder, with the plugin object that saves the preferences each frame.</summary>
    static PrefManager Start()
    {
        StandIn.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "managers-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        PlayerPrefs.Reload();
        GameObject plugin = new GameObject("Plugin");
        plugin.SetActive(false);
        plugin.AddComponent<PluginScript>().eventHandler = "CollectionEventManager";
        plugin.SetActive(true);
        return new GameObject("Managers").AddComponent<PrefManager>();
    }

    [Fact]
    public void AnUpgradeIsBoughtAtItsRankAndLevelPrice()
    {
        PrefManager prefs = Start();
        prefs.setItemLevel(Item.Type.Cream01, 1);
        int price = ItemsManager.itemBuyPrice[(int)Item.Rank.Creams, 1];
        prefs.totalMoney = price - 1;
        Assert.False(ItemsManager.isBuyPossible());

        prefs.totalMoney = price;
        Assert.True(ItemsManager.isBuyPossible());
        ItemsManager.initItems();
        ItemsManager.upgradeItem((int)Item.Type.Cream01);

        Assert.Equal(2, ItemsManager.itemsLevel[(int)Item.Type.Cream01]);
        Assert.Equal(2, prefs.getItemLevel((int)Item.Type.Cream01));
    }

    [Fact]
    public void ANewItemIsShownOnlyWhileLocked()
    {
        PrefManager prefs = Start();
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
        StandIn.Step();

        Assert.True(VideoReward.Instance.IsReady());
        ShowResult? result = null;
        VideoReward.Instance.Show(r => result = r);

        Assert.Equal(ShowResult.Finished, result);
        Assert.True(VideoReward.Instance.IsReady());
    }

    [Fact]
    public void ASoundCallbackRunsWhenTheSoundEnds()
    {
        Start();
        SoundManager sounds = new GameObject("Sounds").AddComponent<SoundManager>();
        sounds.menuButton = new AudioClip { length = 0.5f };
        bool done = false;
        sounds.PlaySound(sounds.menuButton, () => done = true);

        StandIn.Run(0.3f);
        Assert.False(done);
        StandIn.Run(0.5f);
        Assert.True(done);
    }
}
