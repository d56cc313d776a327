using UnityEngine;

/// <summary>
/// The mark popping over a settled order: validate when served, unvalidate when its time ran out.
/// Animation 0 of anim pops it in, and played back takes it away; it stays visible until the
/// order shows again, which tells a settled order.
/// </summary>
public class OrderResult : MonoBehaviour {

	public TweenControllerUI anim;
	public GameObject validate;
	public GameObject unvalidate;

	public bool visible {
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive (value); }
	}

	public void showValidate () {
		show (true);
	}

	public void showUnvalidate () {
		show (false);
	}

	public void hide () {
		anim.playBackward (0);
	}

	private void show (bool served) {
		visible = true;
		validate.SetActive (served);
		unvalidate.SetActive (!served);
		anim.setToStart (0);
		anim.playForward (0);
	}
}
