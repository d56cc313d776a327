using UnityEngine;

/// <summary>
/// The tutorial arrow pointing at the next thing to tap: it fades in where it is placed and fades
/// out before hiding.
/// </summary>
public class TutoArrow : MonoBehaviour
{
	public TweenAlphaUI tweenAlpha;

	public bool visible
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	/// <summary>World position of the arrow's tip.</summary>
	public Vector3 position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

	public void show()
	{
		tweenAlpha.onFinish -= onHideFinish;
		visible = true;
		tweenAlpha.setToStart();
		tweenAlpha.playForward();
	}

	/// <summary>
	/// The arrow turns off when the fade-out ends; handlers added to tweenAlpha.onFinish after this
	/// call run after that.
	/// </summary>
	public void hide()
	{
		tweenAlpha.onFinish += onHideFinish;
		tweenAlpha.playBackward();
	}

	private void onHideFinish()
	{
		tweenAlpha.onFinish -= onHideFinish;
		visible = false;
	}
}
