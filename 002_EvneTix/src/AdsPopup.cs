/*
 * Popup that adds a slide tween on top of the PopupPanel fade, sliding its content in on show and
 * back out on hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsPopup : PopupPanel
{
	[Header("Reset Popup")]
	public TweenPositionUI position;
	public Text title;
	public Text label;
	
	protected override void Awake()
	{
		base.Awake();
		position.setToStart();
	}
	
	public override void show()
	{
		gameObject.SetActive(true);
		// The slide waits 0.2 s so it trails the background fade.
		position.delay = 0.2f;
        position.playForward();

        base.show();
    }

    public override void hide(bool force = false)
    {
        if (!force)
        {
        	position.delay = 0.0f;
            position.playBackward();
        } 
        else
        	position.setToStart();

        base.hide(force);
    }
}
