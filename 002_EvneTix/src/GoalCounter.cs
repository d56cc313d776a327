using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The day's score against its goal: the money earned, or the orders served on an Orders day.
/// </summary>
public class GoalCounter : MonoBehaviour {

	public Text label;

	private int _orders = 0;

	static GoalCounter _instance;
	public static GoalCounter Instance {
		get {
			if (_instance == null) _instance = FindObjectOfType<GoalCounter>();
			return _instance;
		}
	}

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public void init () {
		_orders = 0;
		refresh ();
	}

	public void addOrder () {
		_orders++;
		GameManager.gameScore = GameManager.Instance.gameType == GameManager.GameType.Money ? GameManager.gameGain : _orders;
		refresh ();
	}

	public bool isGoalLeft () {
		return GameManager.gameScore < GameManager.goal;
	}

	private void refresh () {
		label.text = GameManager.gameScore + "/" + GameManager.goal;
	}
}
