/*
 * Schedules local notifications through Alerts while the app is in the background. On pause it
 * clears the queued alerts. It then schedules each active Notif for its day offset minus one hour,
 * with %1s replaced by the app name, and every NotifParams the game added. On resume it clears
 * them again. Only the Android flag enables scheduling and clearing.
 */
using UnityEngine;
using AndroidPlugin;
using System.Collections.Generic;

public class LocalNotif : MonoBehaviour {

	private static LocalNotif instance;

	//Types actifs
	public bool Android;
	public bool iOS;
	public bool WP8;


	public TranslatedString app_name;

	public Notif[] notifs;//Notifications planifiées "habituelles"
	public int[] time = new int[]{ 1,3,7,14,21,28,35 };

	List<NotifParams> notifsParams = new List<NotifParams>();//notifications planifiées par le jeu

	void Awake () {
		if (this != LocalNotif.I) {
			Destroy (this);
			return;
		}
		DontDestroyOnLoad (this);
	}

	public static LocalNotif I{
		get{
			if (instance == null) {
				instance = GameObject.FindObjectOfType<LocalNotif> ();
			}
			return instance;
		}
	}

	/// <summary>
	/// Going to background schedules the notifications; on every resume those scheduled are cleared.
	/// </summary>
	void OnApplicationPause( bool pauseStatus ){
		if (!pauseStatus) {
			Init ();
		} else {
			createNotifs ();
		}
	}

	void Start(){
	}

	void Init(){
		clearNotifs ();
	}

	void clearNotifs(){
		if (!isEnable ()) {
			return;
		}
		Alerts.clear ();
	}

	bool isEnable(){
		return Android;
	}

	void createNotifs(){
		clearNotifs ();

		//habituelles
		foreach (Notif n in notifs) {
			if (n.active) {
				System.DateTime t = System.DateTime.Now;
				t = t.AddDays (n.day);
				// A day-3 notif created at 10:00 is set for three days later at 09:00 and tracked
				// as "Notif/3j".
				createNotif (t.AddHours(-1),n.text.str.Replace ("%1s", app_name.str), "Notif/" + n.day + "j");
			}
		}

		//génériques
		foreach (NotifParams g in notifsParams) {
			createNotif (g.time, g.content, g.track);
		}
	}

	void createNotif( System.DateTime time, string content, string track ){
		// The date becomes a delay in seconds, and past or current times are skipped. A target 23
		// hours ahead gives 82800 s, which is added as 82,800,000 ms to the current time.
		double t = (time - System.DateTime.Now).TotalSeconds;
		if (t <= 0 || !isEnable ()) {
			return;
		}
		Alerts.add (Alerts.currentTimeMillis () + (long)(t * 1000), app_name.str, content, track);
	}

	public void clear(){
		notifsParams.Clear ();
	}

	public void addNotif( NotifParams f ){
		notifsParams.Add (f);
	}
}
