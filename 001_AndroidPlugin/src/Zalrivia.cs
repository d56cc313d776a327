/*
 * Static calls with empty bodies; related events reach the app through EventHandler's Zalrivia_
 * callbacks, dispatched by PrivateHandler.
 */
using System;

namespace AndroidPlugin {
  public class Zalrivia {
    private const string CN = "up/Zalrivia";

    /// <summary>
    /// Obsolete members compile with a warning pointing callers to Unity code.
    /// </summary>
    [Obsolete("Use Unity code instead")]
    public static void showAbout(string title, string html) { }
    public static void showMoreGames() { }
    public static void showOtherGames() { }
    public static void showNews() { }
    public static void sendAppOfTheDay() { }
    public static void logAppOfDayClick(string idstr) { }
    [Obsolete("Use Unity code instead")]
    public static void showAsk4Rate() { }
    [Obsolete("Use Unity code instead")]
    public static void startAsk4Rate() { }
  }
}
