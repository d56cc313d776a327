/*
 * Shows the end-of-game screen without the shared backdrop and plays a jingle, then sends the
 * player home on Home or back. Leaving goes through hide. Once the ToonFader has covered the
 * screen, onFaderFinish flags HomeUI and reloads the Menus scene.
 */
using UnityEngine;

public class EndGameUI : GameStage
{
	#region Attributes
	private static EndGameUI _instance;
	#endregion
	
	#region Properties
	public static EndGameUI Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<EndGameUI>();
			}
			return _instance;
		}
	}
	#endregion
	
	#region Methods
	#region Unity
	protected override void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
		base.Awake();
	}
	
	protected override void Update()
	{
		base.Update();
	}
	
	// Use this for initialization
	void Start()
	{
		if (!hideOnAwake)
		{
			show(true);
		}
	}
	#endregion
	#region Mine
	public override void show(bool toFront = false)
	{
		Background.Instance.hide();
		
		base.show(toFront);

		SoundManager.Instance.PlaySound(SoundManager.Instance.jingleNewItem);
	}
	public override void hide(bool toFront = false)
	{
		base.hide(toFront);
	}
	
	protected override void setActivated(bool active)
	{
		base.setActivated(active);
	}
	
	public override void onResize()
	{
	}
	
	public override void back()
	{
		PluginScript.Instance.track("endgame/back");
		returnToHome();
	}
	
	public override void buttonsHandler(MenuButton2D button)
	{
		switch (button.type)
		{
			case MenuButton2D.Types.Home:
				PluginScript.Instance.track("endgame/home");
				returnToHome();
				break;
		}
	}
	
	public override void onFaderFinish()
	{
		// The base handler runs first. The scene load follows only when the fade ended with the
		// screen covered, not after the fade-in.
		base.onFaderFinish();
		
		if (!ToonFader.Instance.isTransparent())
		{
			HomeUI.backFromGame = true;
			Application.LoadLevel("Menus");
		}
	}
	
	public void returnToHome()
	{
		deactivate();
		_nextStage = HomeUI.Instance;
		hide();
		// The sound is played here, so both the Home button and back produce it.
		SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);
	}
	#endregion
	#endregion
}
