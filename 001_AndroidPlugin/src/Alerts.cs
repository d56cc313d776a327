/*
 * Holds the alert record that RawStreamReader.ReadAlert fills for Core_onAlertsLoaded, plus a UTC
 * epoch clock; add, clear and load have empty bodies.
 */
using System;
using UnityEngine;

namespace AndroidPlugin {
  public static class Alerts {
    private const string CN = "up/Core";

    /// <summary>
    /// Milliseconds since 1970-01-01 UTC, truncated toward zero by the cast, e.g. 1.0007 s after
    /// the epoch gives 1000.
    /// </summary>
    public static long currentTimeMillis() {
      DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
      return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
    }

    public class Alert {
      public long time;
      public string title; 
      public string content;
      public string trackPage;
    }

    public static void add(long time, string title, string content, string trackPage) { }
    public static void clear() { }
    public static void load() { }
  }

}
