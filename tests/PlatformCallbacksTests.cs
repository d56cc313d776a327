/*
 * Sends messages to the AndroidEventHandler object as base64 text packed with
 * PlatformRecordsTests.Packer, in the layout the native side uses, and checks what reaches the
 * game. The cases are cloud state merged into saved preferences, achievements synced into
 * CollectionEventManager, quest rewards paid, and video results. Most tests first bring a launched
 * run to the menus. One test packs and unpacks 2D preference grids through CloudUtils and the
 * Cloud types, without the menus. Another checks that the static event lists hold no destroyed
 * listeners after a day and a return home.
 */
using System;
using System.Collections.Generic;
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
        // Waiting, then tapping Continue, reaches the menus with the event handler object in
        // place.
        Player.Do("wait 4", "tap IntroCanvas/Continue", "wait 1");
    }

    static void Send(string message, PlatformRecordsTests.Packer payload)
    {
        // SendMessage calls the receiver's method with that name, passing the base64 text as its
        // argument.
        GameObject.Find("AndroidEventHandler").SendMessage(message, payload.Base64());
    }

    [Fact]
    public void CloudStateLoadedIsMergedIntoTheSavedValues()
    {
        StartAtMenus();
        // The cloud data is captured while maxPlayedDay is 5, then the local value drops to 2.
        // Loading the data back must raise it to 5 at once in memory, and on disk after the plugin
        // has had a tenth of a second to save.
        PrefManager.Instance.maxPlayedDay = 5;
        byte[] cloud = Cloud.I.data;
        PrefManager.Instance.maxPlayedDay = 2;

        // Two ints come before the state bytes in this message's layout.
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
        // The event is static, so the handler stays subscribed across players.
        CollectionEventManager.onAchievmentsSync += () => synced = true;

        // One incremental achievement at 3 of 10 steps; the game's step table keys it as
        // fastService, without the android_ prefix.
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

        // A quest still accepted, with its milestone not completed, pays nothing. The same quest,
        // completed with its milestone completed but not claimed, pays the 250 held in its reward
        // bytes.
        Send("GameServices_onQuestCompleted", PlatformRecordsTests.Quest("q1", GameServices.Quests.Quest.State.STATE_ACCEPTED,
            GameServices.Quests.Milestone.State.STATE_NOT_COMPLETED, BitConverter.GetBytes(250)));
        Assert.Equal(before, PrefManager.Instance.totalMoney);

        Send("GameServices_onQuestCompleted", PlatformRecordsTests.Quest("q1", GameServices.Quests.Quest.State.STATE_COMPLETED,
            GameServices.Quests.Milestone.State.STATE_COMPLETED_NOT_CLAIMED, BitConverter.GetBytes(250)));
        Assert.Equal(before + 250, PrefManager.Instance.totalMoney);
    }

    [Fact]
    public void VideoClosedBeforeItsRewardEndsSkipped()
    {
        StartAtMenus();
        var results = new List<UnityEngine.Advertisements.ShowResult>();
        CollectionEventManager.onvideoend += r => results.Add(r);

        // A close message of "0" must raise onvideoend exactly once, with Skipped.
        GameObject.Find("AndroidEventHandler").SendMessage("Adskit_onVideoClosed", "0");

        Assert.Equal(new[] { UnityEngine.Advertisements.ShowResult.Skipped }, results);
    }

    /// <summary>The 2D preferences kept by the cloud, as the saved values it merges them into.</summary>
    public class Grids : MonoBehaviour
    {
        /// <summary>
        /// Stored grids are packed and local grids receive the values, each under its own key; next
        /// is a single preference packed after the grid.
        /// </summary>
        public PlayerPreferenceArray2DInt storedInts = new PlayerPreferenceArray2DInt { key = "storedInts" };
        public PlayerPreferenceArray2DInt localInts = new PlayerPreferenceArray2DInt { key = "localInts" };
        public PlayerPreferenceArray2DBool storedFlags = new PlayerPreferenceArray2DBool { key = "storedFlags" };
        public PlayerPreferenceArray2DBool localFlags = new PlayerPreferenceArray2DBool { key = "localFlags" };
        public PlayerPreference next = new PlayerPreference { key = "next" };
    }

    /// <summary>
    /// Builds a script-field reference that reaches a Grids field through its object, type name and
    /// field name, which the Cloud grid types take instead of the preference itself.
    /// </summary>
    static T Field<T>(Grids grids, string field) where T : ScriptFieldRoot, new()
    {
        return new T { mb = grids.gameObject, ty = "Grids", field = field };
    }

    /// <summary>
    /// A data bag carries a 2D override whole, with the entry after it; a stored grid wider than the
    /// local one merges each cell into the same cell.
    /// </summary>
    [Fact]
    public void TwoDimensionalValuesComeBackInTheirOwnCells()
    {
        ManagersTests.Start();
        Grids grids = new GameObject("Grids").AddComponent<Grids>();
        grids.storedInts[1, 1] = 7;
        grids.next.val = 9;
        // The bag holds the 2 by 2 grid under "grid" and then next. next is zeroed before SetData,
        // so a 9 can only come from the bag.
        byte[] bag = CloudUtils.GetData(false, false, new Dictionary<string, Cloud.OverridableData>
        {
            { "grid", new Cloud.OverridablePlayerPrefArray2DInt(grids.storedInts, 2, 2, 0) },
            { "next", new Cloud.OverridablePlayerPref(grids.next) },
        });
        grids.next.val = 0;
        // SetData hands the callback the bag with an offset and a length for each name, and each
        // override reads only its own slice.
        CloudUtils.SetData(false, bag, false, (b, offsets, lengths) =>
        {
            new Cloud.OverridablePlayerPrefArray2DInt(grids.localInts, 2, 2, 0).OverrideData(b, offsets["grid"], lengths["grid"]);
            new Cloud.OverridablePlayerPref(grids.next).OverrideData(b, offsets["next"], lengths["next"]);
        });
        Assert.Equal(7, grids.localInts[1, 1]);
        Assert.Equal(9, grids.next.val);

        // The stored grids are 2 by 3 and the local ones 2 by 2. Cells [1,0] = 5 and [1,1] = 7
        // must arrive in the same cells, not shifted by the wider row.
        grids.storedInts[1, 0] = 5;
        grids.storedInts[0, 2] = 3;
        grids.storedFlags[1, 0] = true;
        grids.storedFlags[0, 2] = false;
        var ints = new Cloud.PlayerPreferenceArray2DInt { pref = Field<ScriptFieldPlayerPreferenceArray2DInt>(grids, "storedInts"), sizeX = 2, sizeY = 3 };
        var flags = new Cloud.PlayerPreferenceArray2DBool { pref = Field<ScriptFieldPlayerPreferenceArray2DBool>(grids, "storedFlags"), sizeX = 2, sizeY = 3 };
        byte[] storedInts = new byte[ints.length()], storedFlags = new byte[flags.length()];
        ints.fill(storedInts, 0);
        flags.fill(storedFlags, 0);

        new Cloud.PlayerPreferenceArray2DInt { pref = Field<ScriptFieldPlayerPreferenceArray2DInt>(grids, "localInts"), sizeX = 2, sizeY = 2 }.sync(storedInts, 0, storedInts.Length, null);
        // The flags merge with resolveOr, so a stored true sets [1,0], and [0,1] stays false
        // because neither side set it.
        new Cloud.PlayerPreferenceArray2DBool { pref = Field<ScriptFieldPlayerPreferenceArray2DBool>(grids, "localFlags"), sizeX = 2, sizeY = 2, solve = Cloud.PlayerPreferenceArray2DBool.resolver.resolveOr }.sync(storedFlags, 0, storedFlags.Length, null);
        Assert.Equal(5, grids.localInts[1, 0]);
        Assert.Equal(7, grids.localInts[1, 1]);
        Assert.True(grids.localFlags[1, 0]);
        Assert.False(grids.localFlags[0, 1]);
    }

    /// <summary>
    /// After a day and the way back home, a sign-in or a completed quest reaches only the objects of
    /// the scenes that are loaded, and the quest's reward is paid once.
    /// </summary>
    [Fact]
    public void SignInAndQuestsReachOnlyLiveObjectsAfterAReturnHome()
    {
        // Playing day 1 and going home through pause destroys the Game scene's objects.
        Player.ToDay(1);
        Player.Do("tap UICanvas/GameUI/Button Pause", "wait 2", "tap UICanvas/PauseUI/Button Home", "wait 4");
        Assert.Equal("Menus", StandIn.activeScene);

        foreach (string e in new[] { "eventGameServices_onSignInSucceeded", "eventGameServices_onQuestCompleted" })
        {
            var listeners = (Delegate)typeof(CollectionEventManager).GetField(e, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // A destroyed Unity object converts to false, so !o finds any handler whose owner is
            // gone.
            Assert.DoesNotContain(listeners.GetInvocationList(), h => h.Target is UnityEngine.Object o && !o);
        }
        // An empty sign-in message must reach only live objects and log no error.
        Send("GameServices_onSignInSucceeded", new PlatformRecordsTests.Packer());
        Assert.Empty(StandIn.errors);

        int before = PrefManager.Instance.totalMoney;
        Send("GameServices_onQuestCompleted", PlatformRecordsTests.Quest("q1", GameServices.Quests.Quest.State.STATE_COMPLETED,
            GameServices.Quests.Milestone.State.STATE_COMPLETED_NOT_CLAIMED, BitConverter.GetBytes(250)));
        // The reward is paid once, exactly 250, although objects from the day had subscribed
        // before.
        Assert.Equal(before + 250, PrefManager.Instance.totalMoney);
    }
}
