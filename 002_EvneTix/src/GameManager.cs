using UnityEngine;

/// <summary>
/// The rules of the days and the results of the day being played. Day 0 is training; days run
/// from 0 to dayMax - 1. initDay reads the current day's line of the tables below.
/// </summary>
public class GameManager : MonoBehaviour {

	/// <summary>
	/// What a day's goal counts: gameScore against goal.
	/// </summary>
	public enum GameType {
		Money,
		Orders
	}

	// Per day: money to earn, seconds the day lasts (0: untimed), seconds a customer waits for an order.
	public static readonly int[] dayGoal = {
		0, 40, 50, 60, 70, 80, 90, 100, 110, 120,
		130, 140, 150, 160, 170, 180, 190, 200, 210, 220,
		230, 240, 250, 260, 270, 280, 290, 300, 310, 320 };
	public static readonly float[] dayTime = {
		0, 60, 60, 60, 60, 60, 60, 60, 60, 60,
		75, 75, 75, 75, 75, 75, 75, 75, 75, 75,
		90, 90, 90, 90, 90, 90, 90, 90, 90, 90 };
	public static readonly float[] dayOrderTime = {
		0, 30, 30, 30, 28, 28, 28, 26, 26, 26,
		24, 24, 24, 22, 22, 22, 21, 21, 21, 20,
		20, 20, 19, 19, 19, 18, 18, 18, 18, 18 };

	// The day being played and its results, read by the end screens.
	public static int currentDay = 0;
	public static int adsViewedToReplay = 0;
	public static int goal = 0;
	public static int gameMoney = 0;
	public static int gameTips = 0;
	public static int gameGain = 0;
	public static int gameScore = 0;
	public static int gameStars = 0;

	/// <summary>
	/// True until the home screen has run its once-per-launch start.
	/// </summary>
	public static bool runOnce = true;

	public GameType gameType = GameType.Money;
	public int ask4RateRange = 3;
	public bool autoPopupGoodjob = true;
	/// <summary>
	/// The satisfaction change shown when a customer leaves unserved.
	/// </summary>
	public int satisfactionFail = -1;
	public int timeAddedByAds = 20;
	public int creditAddedByAds = 100;

	public bool cheat = false;
	public bool unlockAllDays = false;
	public bool tapToUnlockAllDays = false;

	static GameManager _instance;
	public static GameManager Instance {
		get {
			if (_instance == null) _instance = FindObjectOfType<GameManager>();
			return _instance;
		}
	}

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public int dayMax {
		get { return dayGoal.Length; }
	}

	/// <summary>
	/// A day with no time (training) runs until its tutorial ends.
	/// </summary>
	public bool gameTimed {
		get { return dayTime [currentDay] > 0; }
	}

	public static bool isAmazon () {
		return AndroidPlugin.Core.IsAmazon ();
	}

	/// <summary>
	/// Sets the current day's goal and clears the results of the last day.
	/// </summary>
	public void initDay () {
		goal = dayGoal [currentDay];
		gameMoney = 0;
		gameTips = 0;
		gameGain = 0;
		gameScore = 0;
		gameStars = 0;
	}

	public float getGameTime () {
		return dayTime [currentDay];
	}

	public float getOrderTime () {
		return dayOrderTime [currentDay];
	}
}
