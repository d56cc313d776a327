/*
 * Runs the quit confirmation stage. Yes hides the stage without setting a destination and fades
 * out the menu music. When the ToonFader then ends opaque with no next stage, the application
 * quits. No and back return to HomeUI with a front-facing hide. The third button is forced
 * inactive on show and on every activation change.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitUI : GameStage {
	
	/* PRIVATE OBJECTS */
	
	private static QuitUI _instance;
	
	/* INIT */
	
	public static QuitUI Instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<QuitUI>();
			}
			return _instance;
		}
	}
	
	protected override void Awake() { 
		if (_instance == null) {
			_instance = this;
		}
		base.Awake();
	}
	
	/* SHOW */
	
	override public void show(bool toFront = false)  {
		Background.Instance.setBackground(background);
		base.show(toFront);
		if (GameManager.isAmazon()) {
			buttons[2].visible = false;
		}
        buttons[2].gameObject.SetActive(false);
	}
	
	override public void hide(bool toFront = false)  {
		base.hide(toFront);
	}
	
	override protected void setActivated(bool active) {
		base.setActivated(active);
        // Applied again after every activation change, so buttons[2] stays inactive whatever the
        // base call does.
        buttons[2].gameObject.SetActive(false);
	}
	
	override public void onResize() {
		
	}
	
	/* EVENTS */
	
	override public void back() {
		PluginScript.Instance.track("quit/back");
		backToHome();
	}
	
	override public void buttonsHandler(MenuButton2D button) {
		switch (button.type) {
		case MenuButton2D.Types.No:
			PluginScript.Instance.track ("quit/no");
			backToHome ();
			break;
		case MenuButton2D.Types.Yes:
			deactivate ();
			PluginScript.Instance.track ("quit/yes");
			SoundManager.Instance.PlaySound (SoundManager.Instance.menuBack);
			// _nextStage is left untouched here, and onFaderFinish quits only while it is null.
			_navigateBack = true;
			hide (false);
			PluginScript.Instance.hidePub (0);
			SoundManager.Instance.StopMusic (SoundManager.Instance.musicMenus, 1.0f);
			break;
		case MenuButton2D.Types.OtherGames:
			if (GameManager.isAmazon ())
				return;
			PluginScript.Instance.track ("quit/othergames");
			// showOtherGames is passed as a callback to PlaySound rather than called directly.
			SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton, delegate() {
				PluginScript.Instance.showOtherGames();
			});
			break;
		}
	}
	
	/// <summary>
	/// The base handler runs first. If a destination is set or the ToonFader is not opaque, the ad
	/// is shown only once the ToonFader is transparent.
	/// </summary>
	override public void onFaderFinish() {
		base.onFaderFinish();
		// FADE OUT
		if (_nextStage == null && ToonFader.Instance.isOpaque()) {
			Application.Quit();
		}
		// FADE IN
		else {
			if (ToonFader.Instance.isTransparent()) {
				PluginScript.Instance.showPub (0, 0, 0);
			}
		}
	}
	
	/* UTILS */
	
	private void backToHome() {
		deactivate();
		PluginScript.Instance.hidePub (0);
		_navigateBack = false;
		_nextStage = HomeUI.Instance;
		SoundManager.Instance.PlaySound(SoundManager.Instance.menuFront);
		hide (true);
	}
}
