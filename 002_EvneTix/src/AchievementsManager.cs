using UnityEngine;

/// <summary>
/// The game's achievements: their identifiers as PluginScript.listAchievements holds them, and
/// one flag each for those earned in play, cleared once submitted so each is sent once a run.
/// </summary>
public class AchievementsManager : MonoBehaviour {

	public static bool _fast = true;
	public static bool _fastService = true;
	public static bool _green = true;
	public static bool _happy = true;
	public static bool _threeStars = true;
	public static bool _noob = true;
	public static bool _betterTaste = true;
	public static bool _yummy = true;
	public static bool _superYummy = true;

	public string fast = "fast";
	public string fastService = "fastService";
	public string green = "green";
	public string happy = "happy";
	public string threeStars = "threeStars";
	public string noob = "noob";
	public string social = "social";
	public string share = "share";
	public string newsLetter = "newsLetter";
	public string moreGames = "moreGames";
	public string betterTaste = "betterTaste";
	public string yummy = "yummy";
	public string superYummy = "superYummy";

	static AchievementsManager _instance;
	public static AchievementsManager Instance {
		get {
			if (_instance == null) _instance = FindObjectOfType<AchievementsManager>();
			return _instance;
		}
	}

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public static void submitAchievement (string id) {
		PluginScript.Instance.submitAchievement (id);
	}
}
