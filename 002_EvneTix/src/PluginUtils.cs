/*
 * Scene-wide component for menu buttons that pass work to the native plugin layer: sharing, rating
 * prompts, leaderboards and quests. The shared accessor finds the scene instance on first use and
 * runs Awake on it. The initialized flag makes Awake's work happen once, whether Unity or the
 * accessor calls it first. Awake writes the plugin version string into the assigned Text fields
 * and records the version stored at the previous run before overwriting it. Several click handlers
 * use the locked flag with sfxButton, so further clicks are ignored until the deferred action runs
 * and clears the lock.
 */
using UnityEngine;
using UnityEngine.UI;
using AndroidPlugin;

public class PluginUtils : MonoBehaviour {
	public bool playsounds;
	static PluginUtils instance;
	public static PluginUtils shared {
		get {
			if( instance == null){
				instance = FindObjectOfType<PluginUtils>();
				// FindObjectOfType can return the component before Unity has run its Awake, so
				// Awake is called here; the initialized guard keeps the second call harmless. If
				// the scene has no PluginUtils, instance stays null and this call throws.
				instance.Awake();
			}
			return instance;
		}
	}

    public UnityEngine.UI.Text[] versionText;

    bool initialized;
    public void Awake() {
        if (initialized) {
            return;
        }
        initialized = true;

        // Null slots in the array are skipped, so unused entries can stay empty in the inspector.
        foreach (var c in versionText) {            
            if (c != null) {
                c.text = PluginScript.Instance.versionCode;
            }
        }

		
        // Reading must come before writing. Example: stored 12 and current 13 gives last_run 12
        // and a stored 13, so an install or update shows up as a difference; reversed, both would
        // read 13.
        application_version_installed_last_run = pref_application_version_installed_last_run.val;
        pref_application_version_installed_last_run.val = application_version_installed;
    }


    public void Quit() {
        Application.Quit();
    }
    
    
	/// <summary>
	/// indicate that the app is installed or updated since last run
	/// </summary>
    public PlayerPreference pref_application_version_installed_last_run;
	/// <summary>
	/// indicate that the app is installed or updated since last run
	/// </summary>
    public int application_version_installed_last_run;
	/// <summary>
	/// current version
	/// </summary>
    public int application_version_installed { get { return Core.AppVersionCode; } }

	/// <summary>
	/// One flag is shared by all handlers, so an action still waiting on its click sound blocks
	/// every other locked button.
	/// </summary>
	[HideInInspector]
	public bool locked = false;
	public RefAudioClip sfx_menu_click;
	/// <summary>
	/// With sounds on, the action is handed to SoundEventManager.I.Play as a callback; with sounds
	/// off, it runs at once on the calling frame.
	/// </summary>
	void sfxButton(System.Action a){
		if(playsounds)
			SoundEventManager.I.Play(sfx_menu_click, a);
		else a();
	}
	public void OnFacebook(){
	}
	public void OnFacebook(CommonAnalytics.T track){
		if(locked) return;
		locked = true;
		sfxButton(()=>{
		locked = false;
		});
	}

	public void OnAppofDayClicked(){
		if(locked) return;
		locked = true;
		sfxButton(()=>{
		locked = false;
		});
	}
    public void OnMoreGames(){
	}
    public void OnOtherGames(){
		if(locked) return;
		locked = true;
		sfxButton(()=>{
		locked = false;
		});
	}

	public void OnShare(){
	}
	public void OnShare(CommonAnalytics.T track){
		if(locked) return;
		locked = true;
		sfxButton(()=>{
		// The action records analytics and submits the share achievement before it builds the
		// message.
		CommonAnalytics.Track(track);
		PluginScript.Instance.submitAchievement(shareAchievment);
		
		string name = app_name.str;
		string str = res_share.str;
		// Placeholders are replaced in order. Example: "Play %1s: %2s" with app name "Foo" becomes
		// "Play Foo: " followed by the googlshare string. Subject and title only get %1s.
		str = str.Replace("%1s", name);
                str = str.Replace("%2s", PluginScript.Instance.googlshare);
		Debug.Log(str);
		PluginScript.Instance.share(str, share_subject.str.Replace("%1s", name), share_title.str.Replace("%1s", name), PluginScript.Instance.googlshare);
		locked = false;
		});
	}

	public void OnNewsletter(){
	}
	public void OnNewsletter(CommonAnalytics.T track){
		if(locked) return;
		locked = true;
		sfxButton(()=>{
		locked = false;
		});
	}

	public void OnPrivacy(){
		if(locked) return;
	}

	public void GameCenter(){
		if(locked) return;
		locked = true;
		sfxButton(()=>{
		// The screen name "Home" is fixed here, whatever screen the button is on.
		CommonAnalytics.TrackGameServices("Home");
		PluginScript.Instance.showLeaderboardAchievements();
		locked = false;
		});
	}

	public void LoadLeaderboards(){
	}
	public void LoadLeaderboard(string id){
	}
	public void LoadAchievments(){
	}
	public void LoadQuests(){
		// Goes straight to the plugin with no lock and no click sound.
		PluginScript.Instance.showQuests();
	}
	public void PlayServicesLogin(){
	}
	public void PlayServicesLogout(){
	}

	[default_translation_key("app_name")] public TranslatedString app_name;
	[default_translation_key("res_share")] public TranslatedString res_share;
	[default_translation_key("share_subject")] public TranslatedString share_subject;
	[default_translation_key("share_title")] public TranslatedString share_title;
	[achievment] public string facebookAchievment, moreGamesAchievment, shareAchievment, newsletterAchievment;

	[Header("Ask4Rate")]
	public Button.ButtonClickedEvent Ask4RateYesEvent;
	public Button.ButtonClickedEvent Ask4RateNoEvent;
	public void Ask4RateYes(){
		if(locked) return;
		locked = true;
		// Analytics is recorded immediately, before the sound-delayed rating call.
		CommonAnalytics.Ask4RateYes();
		sfxButton(()=>{
		PluginScript.Instance.rate();
		Ask4RateYesEvent.Invoke();
		locked = false;
		});
	}
	/// <summary>
	/// Neither the lock nor the click sound is used, so this runs even while another locked action
	/// is pending.
	/// </summary>
	public void Ask4RateNo(){
		CommonAnalytics.Ask4RateNo();
		Ask4RateNoEvent.Invoke();
	}
	public PlayerPreferenceBool ask4Rate_never;
	public void Ask4RateNever(){
		CommonAnalytics.Ask4RateNeverAgain();
		// Only this class writes the flag, and it never reads it.
		ask4Rate_never.val = true;
		Ask4RateNoEvent.Invoke();
	}

	[Header("Ask4Share")]
	public Button.ButtonClickedEvent Ask4ShareYesEvent;
	public Button.ButtonClickedEvent Ask4ShareNoEvent;
	public void Ask4ShareYes(){
		if(locked) return;
		locked = true;
		CommonAnalytics.Ask4ShareYes();
		sfxButton(()=>{
		// Builds the same message as OnShare, but records only the Ask4Share analytics and submits
		// no achievement.
		string name = app_name.str;
		string str = res_share.str;
		str = str.Replace("%1s", name);
                str = str.Replace("%2s", PluginScript.Instance.googlshare);
		Debug.Log(str);
		PluginScript.Instance.share(str, share_subject.str.Replace("%1s", name), share_title.str.Replace("%1s", name), PluginScript.Instance.googlshare);
		Ask4ShareYesEvent.Invoke();
		locked = false;
		});
	}
	public void Ask4ShareNo(){
		CommonAnalytics.Ask4ShareNo();
		Ask4ShareNoEvent.Invoke();
	}
	public PlayerPreferenceBool ask4Share_never;
	public void Ask4ShareNever(){
		CommonAnalytics.Ask4ShareNeverAgain();
		ask4Share_never.val = true;
		Ask4ShareNoEvent.Invoke();
	}

	public void ShowPub(int index){
	}
	public void HidePub(int index){
	}
}
