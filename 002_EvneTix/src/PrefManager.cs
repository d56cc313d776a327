using UnityEngine;

/// <summary>
/// The player's progress and settings, each kept in a player preference so it survives a
/// restart. Item levels: -1 locked, 0 to 4 the level bought.
/// </summary>
public class PrefManager : MonoBehaviour {

	public PlayerPreferenceTransaction money = new PlayerPreferenceTransaction { key = "totalMoney", crypt = true };
	public PlayerPreferenceArrayInt itemLevels = new PlayerPreferenceArrayInt { key = "itemLevel", crypt = true, defaultValue = -1 };
	public PlayerPreference maxDay = new PlayerPreference { key = "maxPlayedDay" };
	public PlayerPreferenceArrayInt daysMaxStars = new PlayerPreferenceArrayInt { key = "dayStars" };
	public PlayerPreference superStars = new PlayerPreference { key = "superStars" };
	public PlayerPreferenceBool shopTutoPassed = new PlayerPreferenceBool { key = "shopTutoPassed" };
	public PlayerPreferenceBool music = new PlayerPreferenceBool { key = "musicEnabled", defaultValue = true };
	public PlayerPreferenceBool sound = new PlayerPreferenceBool { key = "soundEnabled", defaultValue = true };
	public PlayerPreferenceBool noAsk = new PlayerPreferenceBool { key = "noAsk4Rate" };
	public PlayerPreference goodJobs = new PlayerPreference { key = "goodJobNum" };

	public static bool HalloweenMode = false;

	static PrefManager _instance;
	public static PrefManager Instance {
		get {
			if (_instance == null) _instance = FindObjectOfType<PrefManager>();
			return _instance;
		}
	}

	/// <summary>
	/// One instance is kept across scenes, so every value has one cached copy that all readers see.
	/// </summary>
	void Awake () {
		if (_instance != null && _instance != this) {
			Destroy (this);
			return;
		}
		_instance = this;
		if (transform.parent == null) DontDestroyOnLoad (this);
	}

	public int totalMoney {
		get { return money.val; }
		set { money.val = value; }
	}

	public int maxPlayedDay {
		get { return maxDay.val; }
		set { maxDay.val = value; }
	}

	public int getItemLevel (int item) {
		return itemLevels [item];
	}

	public void setItemLevel (int item, int level) {
		itemLevels [item] = level;
	}

	public void setItemLevel (Item.Type item, int level) {
		setItemLevel ((int)item, level);
	}

	public int getDayStars (int day) {
		return daysMaxStars [day];
	}

	public static bool musicEnabled {
		get { return Instance.music.val; }
		set { Instance.music.val = value; }
	}

	public static bool soundEnabled {
		get { return Instance.sound.val; }
		set { Instance.sound.val = value; }
	}

	public static bool noAsk4Rate {
		get { return Instance.noAsk.val; }
		set { Instance.noAsk.val = value; }
	}

	public static int goodJobNum {
		get { return Instance.goodJobs.val; }
		set { Instance.goodJobs.val = value; }
	}
}
