using System;
using System.Reflection;
using AndroidPlugin;
using UnityEngine;
using Xunit;

/// <summary>Platform callbacks sent to the receiver as the native side sends them.</summary>
public class PlatformCallbacksTests
{
    static void StartAtMenus()
    {
        Player.Launch();
        Player.Do("wait 4", "tap IntroCanvas/Continue", "wait 1");
    }

    static void Send(string message, PlatformRecordsTests.Packer payload)
    {
        GameObject.Find("AndroidEventHandler").SendMessage(message, payload.Base64());
    }

    [Fact]
    public void CloudStateLoadedIsMergedIntoTheSavedValues()
    {
        StartAtMenus();
        PrefManager.Instance.maxPlayedDay = 5;
        byte[] cloud = Cloud.I.data;
        PrefManager.Instance.maxPlayedDay = 2;

        Send("GameServices_onStateLoaded", new PlatformRecordsTests.Packer().Int(0).Int(0).Bytes(cloud));

        Assert.Equal(5, PrefManager.Instance.maxPlayedDay);
        Player.Do("wait 0.1");
        PlayerPrefs.Reload();
        Assert.Equal(5, PlayerPrefs.GetInt("maxPlayedDay"));
    }

    [Fact]
    public void AchievementListIsSyncedByTheGameIdentifiers()
    {
        StartAtMenus();
        bool synced = false;
        CollectionEventManager.onAchievmentsSync += () => synced = true;

        Send("GameServices_onAchievementsLoaded", new PlatformRecordsTests.Packer().Int(0).Int(1)
            .Str("android_fastService").Str("Fast service").Str("d")
            .Int((int)GameServices.Achievements.Achievement.Type.TYPE_INCREMENTAL).Int(1).Int(10).Int(3));

        Assert.True(synced);
        Assert.Equal(3, CollectionEventManager.achievments_step["fastService"]);
    }

    [Fact]
    public void CompletedQuestPaysItsRewardOnceClaimable()
    {
        // The game's quests subscribe to a static event; earlier tests' players are gone.
        typeof(CollectionEventManager).GetField("eventGameServices_onQuestCompleted", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        StartAtMenus();
        int before = PrefManager.Instance.totalMoney;

        Send("GameServices_onQuestCompleted", PlatformRecordsTests.Quest("q1", GameServices.Quests.Quest.State.STATE_ACCEPTED,
            GameServices.Quests.Milestone.State.STATE_NOT_COMPLETED, BitConverter.GetBytes(250)));
        Assert.Equal(before, PrefManager.Instance.totalMoney);

        Send("GameServices_onQuestCompleted", PlatformRecordsTests.Quest("q1", GameServices.Quests.Quest.State.STATE_COMPLETED,
            GameServices.Quests.Milestone.State.STATE_COMPLETED_NOT_CLAIMED, BitConverter.GetBytes(250)));
        Assert.Equal(before + 250, PrefManager.Instance.totalMoney);
    }
}
