/*
 * Page and statistic tracking calls: track and trackAndDispatch return false for any page, and
 * trackStat and trackDim do nothing.
 */
using UnityEngine;

namespace AndroidPlugin {
  public static class Analytics {
    private const string CN = "";

    public static bool track(string page) {
      return false;
    }
    public static bool trackAndDispatch(string page) {
      return false;
    }
    public static void trackStat(int index, string value) {
    }
    public static void trackDim(int index, string value) {
    }
  }

}
