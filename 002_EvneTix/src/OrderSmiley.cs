using UnityEngine;

/// <summary>
/// The customer's mood beside an order: faces from 0 (unhappy) to the last (happy), the one shown
/// following the share of the order's time left.
/// </summary>
public class OrderSmiley : MonoBehaviour {

	public GameObject[] faces;
	public TweenControllerUI anim;

	public int satisfaction {
		get;
		private set;
	}

	public void init () {
		updateSatisfaction (1f);
	}

	public void updateSatisfaction (float factor) {
		satisfaction = Mathf.Clamp (Mathf.CeilToInt (factor * faces.Length) - 1, 0, faces.Length - 1);
		for (int i = 0; i < faces.Length; i++) faces [i].SetActive (i == satisfaction);
	}

	public void show () {
		gameObject.SetActive (true);
		anim.setToStart ();
		anim.playForward ();
	}

	public void hide () {
		anim.playBackward ();
	}
}
