/*
 * Adds a position tween to the base popup, played forward when the popup is shown and backward
 * when it is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

// RESET CONFIRMATION POPUP
public class ResetPopup : PopupPanel {

	[Header("Reset Popup")]
	public TweenPositionUI position;

	protected override void Awake () {
		base.Awake();
		position.setToStart();
	}
	
	public override void show () {
		base.show();
		// Entry slides in after 0.2 seconds, while hiding resets the delay to zero.
		position.delay = .2f;
		position.playForward();
	}
	
	public override void hide (bool force = false) {
		base.hide(force);
		position.delay = 0;
		position.playBackward();
	}
}
