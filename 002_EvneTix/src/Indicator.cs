/*
 * A floating label-and-icon popup. init places it at an x position and hides it. setGain or
 * setSatisfaction sets the text, sprite, colours and tween path, and show replays the tween from
 * its start and hides the popup when the tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Indicator : RectTransform2D {

	public Text2D label;
	public Image2D icon;

	public TweenAlphaUI alpha;
	public TweenPositionUI pos;
	public TweenControllerUI anim;
	public Outline labelOutline;
	public Outline iconOutline;
	
	public Sprite[] sprites;

	public void init(float xPos) {
		// Drops any onFinish handler left by a show that was interrupted.
		anim.onFinish = null;
		
		anim.stop ();
		anim.setToStart ();

		x = xPos;

		pos.from.x = xPos;
		pos.to.x = xPos;

		visible = false;
	}

	public void setGain(int value) {
		label.text = "+" + value;
		icon.sprite = sprites [0];
		// Places the icon 8 units beyond half the label's width from the label's x.
		icon.left = label.x + label.width / 2 + 8;

		alpha.delay = 0;
		pos.delay = 0;

		pos.from.y = 0;
		pos.to.y = 48;
	}

	public void setSatisfaction(int value) {
		label.text = (value <= 0 ? "" : "+") + value;
		icon.sprite = sprites [1];
		icon.left = label.x + label.width / 2 + 8;

		// A failed satisfaction moves on the same path as a gain. Any other value starts 32 higher
		// and after a 0.1 delay.
		if (value == GameManager.Instance.satisfactionFail) {
			alpha.delay = 0;
			pos.delay = 0;
			
			pos.from.y = 0;
			pos.to.y = 48;
		} else {
			alpha.delay = 0.1f;
			pos.delay = 0.1f;

			pos.from.y = 32;
			pos.to.y = 80;
		}

		// The colours come in pairs: pair n holds the main colour at 2n and the outline at 2n+1. A
		// failure uses pair 4, which means indices 8 and 9.
		int colorId = (value == GameManager.Instance.satisfactionFail ? 4 : OrderManager.Instance.lastOrderSmiley) * 2;

		label.color = GainIndicators.Instance.colors [colorId];
		labelOutline.effectColor = GainIndicators.Instance.colors [colorId + 1];
		icon.color = GainIndicators.Instance.colors [colorId];
		iconOutline.effectColor = GainIndicators.Instance.colors [colorId + 1];
	}

	public void show() {
		visible = true;

		anim.onFinish += onFinish;
		anim.stop ();
		anim.setToStart ();
		anim.playForward ();
	}

	private void onFinish() {
		anim.onFinish -= onFinish;
		visible = false;
	}
}
