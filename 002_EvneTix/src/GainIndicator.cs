/*
 * A RectTransform2D that holds gain and satisfaction prefabs and two Indicator fields; Awake runs
 * only the base setup.
 */
using UnityEngine;

public class GainIndicator : RectTransform2D {

	public GameObject gainPrefab;
	public GameObject satisfactionPrefab;

	private Indicator _gain;
	private Indicator _satisfaction;

	protected override void Awake () {
		base.Awake ();
	}

	public void clean() {
	}

	public void showGain(int value) {
	}

	public void showSatisfaction(int value) {
	}
}
