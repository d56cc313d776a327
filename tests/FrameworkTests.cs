/*
 * Checks shared framework pieces one at a time: translation lookup from the shipped text files
 * with its fallback to English, a packed 2D integer preference that is saved to disk and read back
 * by a fresh object, and the two JSON readers. Tests that touch global state call StandIn.Reset
 * first. The tests that change the system language or the data folder put them back in a finally
 * block, so later tests see English and no leftover folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Nix.Text.Json;
using System.IO;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
    [Fact]
    public void TranslatedKeyIsReadFromTheShippedPoFile()
    {
        StandIn.Reset();
        Application.systemLanguage = SystemLanguage.English;
        // The translated text keeps its format placeholder as written, so str only looks up the
        // key and does not fill the placeholder in.
        Assert.Equal("Day %1d", new TranslatedString { key = "res_gameday" }.str);
        // A multi-line entry must come through with a real newline character in it.
        Assert.Contains("\n", TextManager.translate["res_ask4rate"]);
    }

    [Fact]
    public void LanguageWithoutItsFileReadsEnglish()
    {
        StandIn.Reset();
        // French is expected to read the English text, which shows the lookup falls back when a
        // language has no file of its own.
        Application.systemLanguage = SystemLanguage.French;
        try
        {
            Assert.Equal("Training", TextManager.translate["res_training"]);
        }
        finally
        {
            Application.systemLanguage = SystemLanguage.English;
        }
    }

    [Fact]
    public void PackedPreferenceMapKeyedByTupleIsReadBackAfterRestart()
    {
        StandIn.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "i3-" + Guid.NewGuid());
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        try
        {
            // The component is added while the object is inactive so that eventHandler is already
            // set when activation wakes the object up.
            var go = new GameObject("Plugin");
            go.SetActive(false);
            go.AddComponent<PluginScript>().eventHandler = "CollectionEventManager";
            go.SetActive(true);

            var stars = new PlayerPreferenceArray2DIntPackaged { key = "stars" };
            stars[2, 3] = 7;
            stars[3, 2] = 9;
            // One step gives the plugin its frame to save pending preferences; without it the
            // object read below would find nothing on disk.
            StandIn.Step();

            // A new object with the same key reads back what was saved. Cell [2,2] was never
            // written, so it gets defaultValue -1, and the different values at [2,3] and [3,2]
            // show the two indices are not swapped.
            var restarted = new PlayerPreferenceArray2DIntPackaged { key = "stars", defaultValue = -1 };
            Assert.Equal(7, restarted[2, 3]);
            Assert.Equal(9, restarted[3, 2]);
            Assert.Equal(-1, restarted[2, 2]);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void NestedJsonIsReadAsATree()
    {
        // The input covers nesting, escaped quotes and newline, an exponent, booleans and null.
        var root = (Dictionary<string, object>)DrarevioJson.Deserialize(
            "{\"OK\":1,\"items\":[{\"appid\":12,\"name\":\"Pie \\\"Shop\\\"\\n\",\"score\":-2.5e1,\"tags\":[true,null]}]}");
        var item = (Dictionary<string, object>)((List<object>)root["items"])[0];
        // Comparing through ToString accepts whatever integer type the reader returns.
        Assert.Equal("1", root["OK"].ToString());
        Assert.Equal("12", item["appid"].ToString());
        Assert.Equal("Pie \"Shop\"\n", item["name"]);
        // -2.5e1 comes back as the double -25.0.
        Assert.Equal(-25.0, item["score"]);
        Assert.Equal(new List<object> { true, null }, item["tags"]);
        // MiniJSON returns the non-generic collections instead: a Hashtable for objects and an
        // ArrayList for arrays.
        Assert.IsType<ArrayList>(((Hashtable)MiniJSON.jsonDecode("{\"a\":[1]}"))["a"]);
    }

    [Fact]
    public void TruncatedJsonReadsAsNull()
    {
        // Input cut off in the middle of an object gives null, not a partial tree.
        Assert.Null(DrarevioJson.Deserialize("{\"OK\":1,\"items\":[{\"appid\":12,"));
    }
}
