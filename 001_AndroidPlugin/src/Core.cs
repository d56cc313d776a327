/*
 * Holds app-wide setup and device queries. Initialize stores the app's EventHandler in
 * PrivateHandler.handler and makes sure one persistent GameObject named AndroidEventHandler
 * carries a PrivateHandler, the receiver for incoming messages; both steps are needed before any
 * callback can reach the app. The remaining queries return fixed values (false, empty strings, 1,
 * 4 or 10), and the action methods have empty bodies. Each Obsolete getX method forwards to its
 * property, so the old and new names give the same value.
 */
using System;
using UnityEngine;

namespace AndroidPlugin {
  public static class Core {
    private const string CN = "";
    private const string AEV = "AndroidEventHandler";

    /// <summary>
    /// Public and writable, so callers may change it, but each Initialize call overwrites it with
    /// getDebug().
    /// </summary>
    public static bool DEBUG = false;

    static bool _IsLexibox = false;
    static bool _IsLexiboxInit = false;
    static bool _IsFunTab2 = false;
    static bool _IsFunTabInit = false;
    static bool _IsGoogleTV = false;
    static bool _IsGoogleTVInit = false;
    static bool _IsAmazon;
    static bool _IsAmazonInit = false;

    /// <summary>
    /// Keeps the handler and creates the receiver that passes the native side's messages on to it;
    /// DEBUG is refreshed, and since getDebug returns false it always ends up false.
    /// </summary>
    public static void Initialize(EventHandler handler) {
      DEBUG = getDebug();
      PrivateHandler.handler = handler;
      CreateEventHandler();
    }

    /// <summary>
    /// Reuses an object found by name, so a second Initialize only swaps the handler instead of
    /// adding another receiver. GameObject.Find sees only active objects, so if the receiver was
    /// deactivated a second one is created. A new object is kept across scene loads by
    /// DontDestroyOnLoad, so messages still arrive after a scene change.
    /// </summary>
    private static GameObject CreateEventHandler() {
      GameObject g = GameObject.Find (AEV);
      if (g == null) {
        g = new GameObject(AEV);
        g.AddComponent<PrivateHandler>();
        UnityEngine.Object.DontDestroyOnLoad(g);
      }
      return g;
    }

    public static bool IsLexibox() {
      return false;
    }

    public static bool IsFunTab2() {
      return false;
    }

    public static bool IsGoogleTV() {
      return false;
    }

    public static bool IsAmazon() {
      return false;
    }
	
    public static bool HasFacebookApp() {
      return false;
    }

    public static float dpi(float value) {
      return 1f;
    }

    public static void SetFullScreenAsync() { }
    public static void showGooglePlayGamePage() { }
    /// <summary>
    /// Obsolete members compile with a warning naming the replacement. showBrowser, kryp and dkryp
    /// point to Unity code, and kryp and dkryp return an empty string for any input.
    /// </summary>
    [Obsolete("Use Unity code instead")]
    public static void showBrowser(string url) { }

    public static void email(string mailto, string subject, string body) { }

    public static void share(string msg, string subject, string title, string facebookUrl) { }
    public static void sharePicture(string msg, string subject, string title, byte[] png) { }
    [Obsolete("Use Unity code instead")]
    public static string kryp(string text) { return ""; }
    [Obsolete("Use Unity code instead")]
    public static string dkryp(string text) { return ""; }

    public static void ShowToast(string text) { }

    public static string getGLExtensions() { return ""; }
    public static int getLibBuildDate() { return 1; }
    public static bool getVerbose() { return false; }
    public static string getCountry() { return ""; }
    public static string getLanguage() { return ""; }
    public static string getLocale() { return ""; }
    public static bool getDebug() { return false; }
    public static bool getThrowError() { return false; }
    public static string LibVersion { get { return ""; } } 
    [Obsolete("Use \"LibVersion\" instead")]
    public static string getLibVersion() { return LibVersion; }
    public static string PackageName { get { return ""; } }
    [Obsolete("Use \"PackageName\" instead")]
    public static string getPackageName() { return PackageName; }
    public static float ScreenDensity { get { return 1f; } }
    [Obsolete("Use \"ScreenDensity\" instead")]
    public static float getScreenDensity() { return ScreenDensity; }
    public static int AndroidSDKVersion { get { return 4; } }
    [Obsolete("Use \"AndroidSDKVersion\" instead")]
    public static int getAndroidSDKVersion() { return AndroidSDKVersion; }
    public static string AppVersionName { get { return ""; } }
    [Obsolete("Use \"AppVersionName\" instead")]
    public static string getAppVersionName() { return AppVersionName; }
    public static int AppVersionCode { get { return 10; } }
    [Obsolete("Use \"AppVersionCode\" instead")]
    public static int getAppVersionCode() { return AppVersionCode; }
    public static string deviceUniqueIdentifier { get { return ""; } }
    [Obsolete("Use \"deviceUniqueIdentifier\" instead")]
    public static string getUniqueID() { return deviceUniqueIdentifier; } 
    public static bool UseNearby { get { return false; } }
  }

}
