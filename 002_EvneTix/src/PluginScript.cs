using UnityEngine;
using System.Collections.Generic;
using PluginProps;

public class PluginScript : MonoBehaviour
{
	public bool toSavePlayerPrefs;
	public bool zalriviaEnabled;
	public bool inAppIOS;
	public bool inAppAndroid;
	public bool inAppWP8;
	public bool screendimming;
	public bool tracker;
	public bool gameCenter;
	public bool pub;
	public bool testPub;
	public bool testInapp;
	public bool interstitiel;
	public bool cloud;
	[Space(10f)]
	public string packageName;
	public string googlshare;
	public string minipage;
	[trim]
	[Space(10f)]
	public string interstitielAndroid;
	[trim]
	public string interstitielIphone;
	[trim]
	public string interstitielIpad;
	[trim]
	public string interstitielWp8;
	[Space(10f)]
	public List<InApp> listInApp = new List<InApp> ();
	public List<AdConfig> listAds = new List<AdConfig> ();
	public List<AdVideoConfig> listVideoAds = new List<AdVideoConfig> ();
	[Space(10f)]
	public string idenTrackerIOS;
	public string idenTrackerWP8;
	public string idApp;
	private GameObject targetSIA;
	private string callbackSIA;
	private string pathSIA;
	public List<Achievement> listAchievements = new List<Achievement> ();
	public List<Leaderboard> listLeaderboards = new List<Leaderboard> ();
	public List<ServicesEvent> listEvents = new List<ServicesEvent> ();
	private static PluginScript instance;
	public bool Adskit_UseHeader = true;
	public string eventHandler;
	public string eventHandlerWP8;
	public string adincube_android_key;
	public string adincube_iOS_key;
	private bool isInterstitielReady;
	private bool isInterstitielOpen;
	public bool zalriviaIsOpen;

	public delegate void PluginCloudDelegate (string keyvalue);
	public delegate void PluginDataCloudDelegate (byte[] data);
	public delegate void PluginFinishCloudDelegate ();

	public event System.Action onLateUpdate = () => {};
	public event System.Action<bool, InAppType, string> InAppTransaction = (bool b, InAppType i, string t) => {};
	public event System.Action<string, string> InAppPrice = (string idApp, string price) => {};
	public event PluginCloudDelegate CloudChange;
	public event PluginFinishCloudDelegate CloudFinish;
	public event PluginDataCloudDelegate CloudData;

	void LateUpdate ()
	{
		onLateUpdate ();
		if (toSavePlayerPrefs)
			PlayerPrefs.Save ();
		toSavePlayerPrefs = false;
	}

	public bool inApp {
		get {
			return inAppAndroid;
		}
	}

	public float dpi ()
	{
		return AndroidPlugin.Core.dpi (160f);
	}

	public string versionCode {
		get {
			return Application.version;
		}
	}

	public static PluginScript Instance {
		get {
			if (instance == null)
				instance = FindObjectOfType<PluginScript> ();
			return instance;
		}
	}

	void Awake ()
	{
		if (!screendimming)
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		InAppTransaction += selfInAppTransaction;
		gameObject.name = "Plugin";
		if (AndroidPlugin.Core.IsAmazon ())
			gameCenter = false;
		if (instance != null && instance != this) {
			Destroy (this);
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (this);
		if (testPub || testInapp)
			gameObject.AddComponent<DEBUGMODE> ();
		AndroidPlugin.Core.Initialize ((AndroidPlugin.EventHandler)System.Activator.CreateInstance (Utils.GetTypeByName (eventHandler)));
		if (zalriviaEnabled)
			initZalriVia ();
		if (inApp) {
			foreach (InApp ia in listInApp)
				AndroidPlugin.Inapp.addProduct (ia.identifier.ToLower ());
			AndroidPlugin.Inapp.loadProductDetails ();
		}
		if (gameCenter)
			initGameCenter ();
	}

	void InterstitielPreload ()
	{
	}

	public void openItunes (string s)
	{
	}

	public void InterstitielShow ()
	{
	}

	public void NotifyInterstitielClosed ()
	{
	}

	public void NotifyInterstitielLoaded ()
	{
	}

	public void initZalriVia ()
	{
	}

	public void showMoreGames ()
	{
	}

	public void showOtherGames ()
	{
	}

	public void showNews ()
	{
	}

	public void showPromo ()
	{
	}

	[System.Obsolete("Use native code instead")]
	public void startAsk4Rate ()
	{
	}

	public void rate ()
	{
	}

	[System.Obsolete("Use native code instead")]
	public void showAsk4Rate ()
	{
	}

	public void initPub (int index, AdVideoConfig p)
	{
	}

	void rewardBasedVideoAdDidStartPlaying ()
	{
	}

	public void ShowVideo (int index, System.Action<UnityEngine.Advertisements.ShowResult> onfinish)
	{
	}

	public void Adskit_onVideoLoaded (int index)
	{
	}

	public void Adskit_reload (int index)
	{
	}

	public bool IsVideoReady (int index)
	{
		return false;
	}

	public void initPub (int index, AdConfig p)
	{
	}

	public void showPub (int idLastPub = 0, int offsetX = 0, int offsetY = 0)
	{
	}

	public void hidePub (int idLastPub = 0)
	{
	}

	public void initTracker (string idTracker)
	{
	}

	public void initCloud ()
	{
	}

	public void track (string track)
	{
	}

	public void trackDimension (int dimentionID, int val)
	{
	}

	public void trackMetric (int metricID, int val)
	{
	}

	public string idandroid_of_event (string name)
	{
		ServicesEvent ev = listEvents.Find ((ServicesEvent x) => x.name == name);
		if (ev == null)
			return null;
		return ev.idAndroid;
	}

	public void SendServicesEvent (string name, int increment)
	{
	}

	public void initGameCenter ()
	{
	}

	public void resetAchievement ()
	{
	}

	int achivementExist (int idAchievement)
	{
		if (listAchievements.Count > idAchievement)
			return idAchievement;
		return -1;
	}

	int achivementExist (string idAchievement)
	{
		for (int i = 0; i < listAchievements.Count; i++) {
			if (listAchievements [i].idIOS.Equals (idAchievement))
				return i;
		}
		return -1;
	}

	public void submitAchievement (string idAchievement)
	{
		if (!gameCenter)
			return;
		if (achivementExist (idAchievement) == -1)
			Debug.LogError ("Achievement -" + idAchievement + "- not found");
	}

	[System.Obsolete("use string identifier")]
	public void submitAchievement (int idAchievement)
	{
		if (!gameCenter)
			return;
		if (achivementExist (idAchievement) == -1)
			Debug.LogError ("Achievement -" + idAchievement + "- not found");
	}

	public Achievement GetAchievment (string idAchievement)
	{
		int index = achivementExist (idAchievement);
		if (index == -1) {
			Debug.LogError ("Achievmennt -" + idAchievement + "- not found");
			return null;
		}
		return listAchievements [index];
	}

	public void submitAchievementIncrement (string idAchievement, int increment)
	{
		if (!gameCenter)
			return;
		if (achivementExist (idAchievement) == -1)
			Debug.LogError ("Achievmennt -" + idAchievement + "- not found");
	}

	[System.Obsolete("use string identifier")]
	public void submitAchievementIncrement (int idAchievement, int increment)
	{
		if (!gameCenter)
			return;
		if (achivementExist (idAchievement) == -1)
			Debug.LogError ("Achievmennt -" + idAchievement + "- not found");
	}

	int leaderboardExist (int idLeaderboard)
	{
		if (listLeaderboards.Count > idLeaderboard)
			return idLeaderboard;
		return -1;
	}

	int leaderboardExist (string idLeaderboard)
	{
		for (int i = 0; i < listLeaderboards.Count; i++) {
			if (listLeaderboards [i].idIOS.Equals (idLeaderboard))
				return i;
		}
		return -1;
	}

	public void submitScore (string idLeaderboard, int score)
	{
		if (!gameCenter)
			return;
		if (leaderboardExist (idLeaderboard) == -1)
			Debug.LogError ("leaderboard -" + idLeaderboard + "- not found");
	}

	[System.Obsolete("use string identifier")]
	public void submitScore (int idLeaderboard, int score)
	{
		if (!gameCenter)
			return;
		if (leaderboardExist (idLeaderboard) == -1)
			Debug.LogError ("leaderboard -" + idLeaderboard + "- not found");
	}

	public void showQuests ()
	{
	}

	public void showLeaderboardAchievements ()
	{
	}

	public void showAchievements ()
	{
	}

	public void showLeaderboards ()
	{
	}

	public void showLeaderboard (string id)
	{
	}

	public void GPGSLogin ()
	{
	}

	public void GPGSLogout ()
	{
	}

	public bool isSignedIn ()
	{
		return false;
	}

	public void showBuyFeature (string featureID, string title, string desc, string developerPayload)
	{
		if (!inApp)
			return;
		Debug.Log ("showBuyFeature(" + featureID.ToLower () + ");");
		AndroidPlugin.Inapp.purchaseItem (featureID.ToLower (), developerPayload);
	}

	public void BuyFeature (string featureID, string devpl)
	{
		if (!inApp)
			return;
		Debug.Log ("BuyFeature(" + featureID.ToLower () + ");");
		AndroidPlugin.Inapp.purchaseItem (featureID.ToLower (), devpl);
	}

	public void restorePurchases ()
	{
		if (!inApp)
			return;
		AndroidPlugin.Inapp.loadPurchaseDetails ();
	}

	public string newsletterURl {
		get {
			string pname = getPName ();
			return "http://m.gamestudio.example/redir.aspx?quid=nl&os=Android&source=" + pname.Substring (pname.LastIndexOf (".") + 1);
		}
	}

	public void showDrarevioFacebook ()
	{
	}

	public void showFacebook (string idPage)
	{
	}

	public void share (string msg, string subject, string title, string shareURL)
	{
	}

	public void saveImageInAlbum (string path, GameObject target, string callback)
	{
		targetSIA = target;
		callbackSIA = callback;
		pathSIA = path;
	}

	void OnFinishSaveImageInAlbum (string n)
	{
		if (targetSIA != null)
			targetSIA.SendMessage (callbackSIA, pathSIA, SendMessageOptions.DontRequireReceiver);
		targetSIA = null;
	}

	public void cancelAllNotifications ()
	{
	}

	public void notify (int seconds, string msg)
	{
	}

	public void notifyRepeat (int seconds, string msg, CalendarUnit unit)
	{
	}

	[System.Obsolete("use Application.openURL")]
	public void showWeb (string title, string url)
	{
	}

	public void saveDataForCloud (byte[] data)
	{
	}

	[System.Obsolete("use android compatible API")]
	public void saveBoolForCloudIOS (string key, bool val)
	{
	}

	[System.Obsolete("use android compatible API")]
	public void saveIntForCloudIOS (string key, int val)
	{
	}

	[System.Obsolete("use android compatible API")]
	public void saveFloatForCloudIOS (string key, float val)
	{
	}

	[System.Obsolete("use android compatible API")]
	public void saveStringForCloudIOS (string key, string val)
	{
	}

	public string getPName ()
	{
		return packageName;
	}

	void selfInAppTransaction (bool buy, InAppType ty, string identifier)
	{
		foreach (InApp ia in listInApp) {
			if (ia.identifier.ToLower ().Equals (identifier.ToLower ())) {
				if (buy && (ty == InAppType.InAppBuyed || ty == InAppType.InAppRestored))
					ia.paid = true;
				else if (buy)
					ia.paid = false;
			}
		}
	}

	public void getTypeInApp (string str, out InAppType type, out string identifier)
	{
		string[] parts = str.Split ('/');
		type = (InAppType)int.Parse (parts [0]);
		identifier = parts [1];
	}

	public void transactionOk (string idInApp)
	{
		if (InAppTransaction != null) {
			InAppType type;
			string identifier;
			getTypeInApp (idInApp, out type, out identifier);
			InAppTransaction (true, type, identifier);
		}
	}

	public void transactionNok (string idInApp)
	{
		if (InAppTransaction != null) {
			InAppType type;
			string identifier;
			getTypeInApp (idInApp, out type, out identifier);
			InAppTransaction (false, type, identifier);
		}
	}

	public void transaction (bool buy, InAppType type, string idInApp)
	{
		if (InAppTransaction != null)
			InAppTransaction (buy, type, idInApp);
	}

	public void retrievePrice (string idInApp)
	{
		string[] parts = idInApp.Split ('/');
		foreach (InApp ia in listInApp) {
			if (ia.identifier.ToLower () == parts [0].ToLower ()) {
				ia.price = parts [1];
				InAppPrice (parts [0], parts [1]);
				return;
			}
		}
	}

	public void retrievePrice (string idInApp, string price)
	{
		foreach (InApp ia in listInApp) {
			if (ia.identifier.ToLower () == idInApp.ToLower ()) {
				ia.price = price;
				break;
			}
		}
		if (InAppPrice != null)
			InAppPrice (idInApp, price);
	}

	public string getPrice (string idInApp)
	{
		foreach (InApp ia in listInApp) {
			if (ia.identifier.ToLower () == idInApp.ToLower ())
				return ia.price;
		}
		return null;
	}

	public void changeCloudValue (string keyvalue)
	{
		if (CloudChange != null)
			CloudChange (keyvalue);
	}

	public void finishChangeCloud (string keyvalue)
	{
		if (CloudFinish != null)
			CloudFinish ();
	}

	public void DataCloud (string data)
	{
		byte[] bytes = System.Convert.FromBase64String (data);
		DataCloud (bytes);
	}

	public void DataCloud (byte[] data)
	{
		if (CloudData != null)
			CloudData (data);
	}

	public string getCountryCode ()
	{
		return AndroidPlugin.Core.getCountry ();
	}

	[System.Obsolete("it's not the job of the plugin")]
	void ZALRIVIAListOpen ()
	{
		zalriviaIsOpen = true;
	}

	[System.Obsolete("it's not the job of the plugin")]
	void ZALRIVIAListClose ()
	{
		zalriviaIsOpen = false;
	}

	public void Zalrivia_AppOfTheDayReady (string key)
	{
		if (AppOfTheDayU5.Instance)
			AppOfTheDayU5.Instance.AppOfTheDayReady (key);
	}

	public void OnPrivacyTracked ()
	{
	}

	public void OnPrivacy ()
	{
	}
}
