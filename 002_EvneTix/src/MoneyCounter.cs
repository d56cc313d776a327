using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The money of the day: coins from the cupcakes' prices plus tips, and the stars they earn
/// against the day's goal.
/// </summary>
public class MoneyCounter : MonoBehaviour {

	public Text label;
	// A star for each of these shares of the goal that the day's gain reaches.
	public float[] starFactors = { 1.2f, 1.5f, 2f };

	static MoneyCounter _instance;
	public static MoneyCounter Instance {
		get {
			if (_instance == null) _instance = FindObjectOfType<MoneyCounter>();
			return _instance;
		}
	}

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public void init () {
		label.text = GameManager.gameGain.ToString ();
	}

	public void add (int money, int tip) {
		GameManager.gameMoney += money;
		GameManager.gameTips += tip;
		GameManager.gameGain = GameManager.gameMoney + GameManager.gameTips;
		GameManager.gameStars = getStars ();
		label.text = GameManager.gameGain.ToString ();
	}

	public int getStars () {
		int stars = 0;
		foreach (float factor in starFactors)
			if (GameManager.gameGain >= GameManager.goal * factor) stars++;
		return stars;
	}
}
