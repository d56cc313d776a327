/*
 * Rate-request popup: on show it fills the label with the translated prompt, with the app name put
 * in for %1s, slides its content in and clears the check mark, and once the hide fade ends it
 * activates GoodJobUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ask4RatePopup : PopupPanel
{
	[Header("Reset Popup")]
	public TweenPositionUI position;
	public Text label;
	public GameObject check;
	
	protected override void Awake()
	{
		base.Awake();
		position.setToStart();
	}

	public bool selected
	{
		// The selection state is only whether the check object is active.
		get { return check.activeSelf; }
		set { check.SetActive(value); }
	}
	
	public override void show()
	{
		base.show();
		
		label.text = TextManager.translate["res_ask4rate"].Replace("%1s", TextManager.translate["app_name"]);
        position.delay = 0.2f;
        position.playForward();
		selected = false;
	}

    public override void hide(bool force = false)
    {
    	base.hide(force);

        position.delay = 0.0f;
        position.playBackward();
    }

    protected override void onHideFinish()
    {
    	base.onHideFinish();
    	GoodJobUI.Instance.activate();
    }
}
