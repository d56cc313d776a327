/*
 * Exposes the ad API as a static class, with enums for ad size, screen position and ad network,
 * and methods for banners, interstitials and rewarded video. Every method body here is empty or
 * returns a fixed value (0, false or 0u), so calls have no effect and isVideoLoaded reports
 * nothing loaded. Load, close and reward results reach the app only through EventHandler's Adskit_
 * callbacks, which PrivateHandler invokes.
 */
using System;
using UnityEngine;

namespace AndroidPlugin {
  public static class Adskit {
    private const string CN = "up/Adskit";

    public enum AdType { BANNER = 1, SQUARE = 2, LEADERBOARD = 3, LARGEBANNER = 4, SMARTBANNER = 5 };
    /// <summary>
    /// Each AdPos value is a distinct bit, so positions can be OR-ed, e.g. BOTTOM |
    /// CENTER_HORIZONTAL = 8 + 32 = 40. The enum has no Flags attribute, so ToString on such a
    /// combination prints the number.
    /// </summary>
    public enum AdPos { LEFT = 1, TOP = 2, RIGHT = 4, BOTTOM = 8, CENTER_VERTICAL = 16, CENTER_HORIZONTAL = 32, CENTER = 64 };
    public enum AdProvider { NONE = 0, DEBUG = 1, ADMOBMEDIATION = 2, MOPUB = 3, AMAZON = 4, FACEBOOK = 5 };

    public static int getAdWidth(int index) { return 0; }
    public static int getAdHeight(int index) { return 0; }
    public static void addAdView(String pID, AdProvider pProvider, AdType pType, AdPos pAlign) { }
    public static void addAdView(String pID, AdProvider pProvider, AdType pType, int pX, int pY) { }
    public static void setKeywords(int index, string[] keywords) { }
    public static void setInterstitialKeywords(int index, string[] keywords) { }
    public static void showAds(int index) { }
    public static void hideAds(int index) { }
    public static void moveAds(int index, AdPos align) { }
    public static void requeryAds(int index) { }

    public static void addInterstitialAd(string adUnitId) { }
    public static void preloadInterstitialAd(int index) { }
    public static void showInterstitialAd(int index) { }

    /// <summary>
    /// The setter discards its value, so reading UseHeader after setting it to true still gives
    /// false; UseExpand and ExpandColor behave the same way.
    /// </summary>
    public static bool UseHeader {
      get { return false; }
      set { }
    }

    public static bool UseExpand {
      get { return false; }
      set { }
    }
    public static uint ExpandColor {
      get { return 0u; }
      set { }
    }

    public enum AdVideoProvider { NONE = 0, DEBUG = 1, ADMOBMEDIATION = 2, UNITYADS = 3, FACEBOOK = 4 }
    public static void setupVideo(string pAdColonyAppID, string pAdColonyZoneID) { }
    public static void addVideo(AdVideoProvider pType, string pAdUnitID) { }
    public static void preloadVideo(int pIndex) { }
    public static void showVideo(int pIndex) { }
    public static bool isVideoLoaded(int pIndex) { return false; }
  }

}
