using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

/// <summary>A player at the start: a fresh save folder, then typed commands as on the host's input.</summary>
static class Player
{
    public static void Launch(bool freshSave = true)
    {
        if (freshSave)
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("cupcakes").FullName);
        // A launch is a new process: the shop left from the level selector must not carry over.
        LevelSelectorTest.gotoShop = false;
        Program.Start();
    }

    /// <summary>Runs the commands; returns what the last one printed.</summary>
    public static string Do(params string[] commands)
    {
        string result = "";
        foreach (string c in commands)
        {
            result = Program.Execute(c);
            Assert.False(result.StartsWith("no active object"), c + ": " + result);
        }
        Assert.Empty(StandIn.errors);
        return result;
    }

    /// <summary>From the launch to the home, its intro skipped.</summary>
    public static string ToHome()
    {
        return Do("wait 5", "key escape", "wait 3", "tap UICanvas/Home", "wait 2", "show");
    }

    /// <summary>From the launch to a day chosen in the level selector, days open up to it.</summary>
    public static string ToDay(int day)
    {
        Launch();
        ToHome();
        PrefManager.Instance.maxPlayedDay = day;
        return Do("tap UICanvas/Home/Button Play", "wait 3", "tap UICanvas/LevelSelector/Container 0/Day " + day, "wait 5", "show");
    }
}
