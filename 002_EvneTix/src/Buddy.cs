using UnityEngine;

/// <summary>
/// A customer: walks to its order slot (move played forward), then the order shows; goOut walks
/// it away (move played back) and frees the slot.
/// </summary>
public class Buddy : MonoBehaviour {

	public Order order;
	public TweenPositionUI move;

	private bool _in = false;

	void Awake () {
		move.onFinish += onMoveFinish;
	}

	public bool visible {
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive (value); }
	}

	public void goIn () {
		_in = true;
		visible = true;
		move.setToStart ();
		move.playForward ();
	}

	public void goOut () {
		_in = false;
		move.playBackward ();
	}

	public void pause () {
		move.pause ();
	}

	public void resume () {
		move.resume ();
	}

	public void clear () {
		_in = false;
		move.stop ();
		move.setToStart ();
		visible = false;
	}

	private void onMoveFinish () {
		if (_in) order.showOrder ();
		else visible = false;
	}
}
