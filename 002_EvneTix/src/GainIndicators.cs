using UnityEngine;

/// <summary>
/// The gain indicators over the order slots (indicators[orderId]) and their colours: fill and
/// outline pairs, one pair per smiley, the fifth for a customer gone unserved.
/// </summary>
public class GainIndicators : MonoBehaviour {

	public Color[] colors = new Color[10];
	public GainIndicator[] indicators;

	static GainIndicators _instance;
	public static GainIndicators Instance {
		get {
			if (_instance == null) _instance = FindObjectOfType<GainIndicators>();
			return _instance;
		}
	}

	void Awake () {
		if (_instance == null) _instance = this;
	}
}
