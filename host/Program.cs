using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Does Unity's part: starts the game at the Intro scene, then reads the player's input as
    /// commands, one a line, running frames between them.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            Start();
            string line;
            while (!StandIn.quitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                Console.WriteLine("> " + line.Trim());
                Console.WriteLine(Execute(line));
            }
            return 0;
        }

        /// <summary>A fresh player at the Intro scene, as when the app is launched.</summary>
        public static void Start()
        {
            StandIn.Reset();
            PlayerPrefs.Reload();
            Scenes.Register();
            StandIn.LoadScene("Intro");
        }

        /// <summary>Runs one command and says what came of it.</summary>
        public static string Execute(string command)
        {
            string[] words = command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (words[0])
            {
                case "wait":
                    StandIn.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                    return "ok";
                case "tap":
                    {
                        // The path is the rest of the line: the game names objects with spaces ("Button Ok").
                        string path = command.Trim().Substring(4).Trim();
                        GameObject target = Target(path);
                        if (target == null) return "no active object at " + path;
                        // A finger stays down at least one frame, so code polling Input sees the press.
                        PointerInput.Tap(target, StandIn.Step);
                        StandIn.Step();
                        return "ok";
                    }
                case "drag":
                    {
                        GameObject from = Target(words[1]), to = Target(words[2]);
                        if (from == null || to == null) return "no active object at " + (from == null ? words[1] : words[2]);
                        PointerInput.Drag(from, to);
                        StandIn.Step();
                        return "ok";
                    }
                case "key":
                    if (words.Length < 2 || words[1] != "escape") return "unknown key";
                    Input.PressKey(KeyCode.Escape);
                    StandIn.Step();
                    return "ok";
                case "show":
                    return Show();
                case "pause":
                case "resume":
                    StandIn.Pause(words[0] == "pause");
                    StandIn.Step();
                    return "ok";
                case "quit":
                    Application.Quit();
                    return "ok";
                default:
                    return "unknown command: " + words[0];
            }
        }

        /// <summary>An active object by its path from a root, as `show` prints it.</summary>
        public static GameObject Target(string path)
        {
            return GameObject.Find(path);
        }

        public static string Path(Transform t)
        {
            return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
        }

        /// <summary>The active stages and popups, then each active Text as `path: text`.</summary>
        public static string Show()
        {
            var s = new StringBuilder();
            foreach (GameStage stage in UnityEngine.Object.FindObjectsOfType<GameStage>()) s.AppendLine("stage " + Path(stage.transform));
            foreach (PopupPanel popup in UnityEngine.Object.FindObjectsOfType<PopupPanel>()) s.AppendLine("popup " + Path(popup.transform));
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
                if (text.enabled && !string.IsNullOrEmpty(text.text)) s.AppendLine(Path(text.transform) + ": " + text.text);
            return s.ToString().TrimEnd();
        }
    }
}
