/*
 * Runs the pause menu stage. Showing it sets up the background, title bar, music and sound icons
 * and day label, then fades the screen fader out; the stage is activated only when that fade
 * completes. Leaving by resume, retry or home first deactivates input and records a destination in
 * _nextStage, then starts a fade or a hide. onFaderFinish later picks where control goes from the
 * fader's state and that destination. The Fader subscription is removed on each completion, so
 * every fade needs a fresh subscription.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseUI : GameStage {

	/* PUBLIC OBJECTS */

	[Header("Pause")]

	public Text dayLabel;

	public Image musicIcon;

	public Image soundIcon;

	public Sprite[] musicIcons;

	public Sprite[] soundIcons;

	/* PRIVATE OBJECTS */

	private static PauseUI _instance;

	/* INIT */

	public static PauseUI Instance {
		get {
			if (_instance == null) {
				// Covers calls made before this object's Awake has run; FindObjectOfType only
				// finds active objects, so this stays null if none is active.
				_instance = GameObject.FindObjectOfType<PauseUI>();
			}
			return _instance;
		}
	}

	protected override void Awake() {
		// The first registered instance is kept, and a later duplicate leaves it unchanged.
		if (_instance == null) {
			_instance = this;
		}
		base.Awake();
	}

	/* UPDATE */
	
	protected override void Update () {
		base.Update();
	}

	void Start () {
		if (!hideOnAwake) {
			show(true);
		}
	}

	/* SHOW */

	override public void show(bool toFront = false) {
		Background.Instance.setBackground(background);
		Background.Instance.show();
		// Cleared so that a destination picked during an earlier visit does not carry into
		// onFaderFinish.
		_nextStage = null;
		gameObject.SetActive(true);
		TitleBar.Instance.visible = titleBar;
		if (titleBar) {
			TitleBar.Instance.color = titleBarColor;
		}
		refreshIcons();
		refreshDayLabel();
		// fader
		ToonFader.Instance.onFinish += onFaderFinish;
		Fader.Instance.onFinish += onFaderFinish;
		Fader.Instance.fadeOut();
		// disable retry button if first day
		buttons[3].setEnabled((GameManager.currentDay > 0));
	}
	
	override public void hide(bool toFront = false) {
		base.hide(toFront);
	}
	
	override protected void setActivated(bool active) {
		base.setActivated(active);
	}
	
	override public void onResize() {
		
	}

	/* EVENTS */

	override public void back() {
		PluginScript.Instance.track("pause/back");
		returnToGame();
	}
	
	override public void buttonsHandler(MenuButton2D button) {
		switch (button.type) {
		case MenuButton2D.Types.Music:
			PrefManager.musicEnabled = !PrefManager.musicEnabled; 
			PluginScript.Instance.track ("pause/music_" + ((!PrefManager.musicEnabled) ? "off" : "on"));
			SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton);
			refreshIcons();
			break;
		case MenuButton2D.Types.Sound:
            // The click is played on whichever side of the flip has sound on, so exactly one of
            // the two calls runs per press.
            if (PrefManager.soundEnabled)
            {
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton);
            }
			PrefManager.soundEnabled = !PrefManager.soundEnabled;
            if (PrefManager.soundEnabled)
            {
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton);
            }
			PluginScript.Instance.track ("pause/sound_" + ((!PrefManager.soundEnabled) ? "off" : "on"));
			refreshIcons();
			break;
		case MenuButton2D.Types.Continue:
			PluginScript.Instance.track("pause/resume");
			returnToGame();
			break;
		case MenuButton2D.Types.Retry:
			deactivate();
			// D3 pads the day to three digits, so day 7 is tracked as pause/retry/007.
			PluginScript.Instance.track ("pause/retry/" + GameManager.currentDay.ToString("D3"));
			SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);
			// GameUI is reinitialised and set as the destination before hide, so both are in place
			// when the transition ends.
			GameUI.Instance.reinit();
			_nextStage = GameUI.Instance;
			PluginScript.Instance.hidePub (0);
			hide(false);
			break;
		case MenuButton2D.Types.Home:
			deactivate();
			PluginScript.Instance.track ("pause/home/" + GameManager.currentDay.ToString("D3"));
			SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);
			_nextStage = HomeUI.Instance;
			PluginScript.Instance.hidePub (0);
			hide (false);
			break;
		case MenuButton2D.Types.OtherGames:
			break;
		}
	}
	
	/// <summary>
	/// Handles both Fader and ToonFader completions. If the Fader is visible and not transparent,
	/// control goes to GameUI.showFromPause. If the Fader is not visible, the Home destination
	/// reloads the Menus scene with backFromGame set, and any other destination goes through
	/// nextStage.
	/// </summary>
	override public void onFaderFinish() {
		Fader.Instance.onFinish -= onFaderFinish;
		// FADE OUT
		if (Fader.Instance.visible) {
			if (Fader.Instance.isTransparent()) {
				PluginScript.Instance.showPub (0, 0, 0);
				activate();
			}
			else {
				ToonFader.Instance.onFinish -= onFaderFinish;
				TitleBar.Instance.visible = false;
				GameUI.Instance.showFromPause();
				visible = false;
			}
		}
		// FADE IN
		else {
			if (_nextStage == HomeUI.Instance) {
				HomeUI.backFromGame = true;
				Application.LoadLevel("Menus");
			}
			else {
				TitleBar.Instance.visible = false;
				nextStage();
			}
		}
	}

	/* UTILS */

	public void instantShow() {
		Background.Instance.setBackground(background);
		Background.Instance.show();
		_nextStage = null;
		gameObject.SetActive(true);
		TitleBar.Instance.visible = titleBar;
		if (titleBar) {
			TitleBar.Instance.color = titleBarColor;
		}
		refreshIcons();
		refreshDayLabel();
		// fader
		ToonFader.Instance.onFinish += onFaderFinish;
		PluginScript.Instance.showPub (0, 0, 0);
		activate();
	}
	
	public void returnToGame() {
		// Deactivated first so that no second press is handled while the fade runs.
		deactivate();
		SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);
		PluginScript.Instance.hidePub(0);
		_nextStage = GameUI.Instance;
		Fader.Instance.onFinish += onFaderFinish;
		Fader.Instance.fadeIn();
	}

	private void refreshIcons() {
		// Index 0 is the enabled sprite and index 1 the disabled one, so each array needs at least
		// two entries.
		musicIcon.sprite = (PrefManager.musicEnabled) ? musicIcons[0] : musicIcons[1];
        soundIcon.sprite = (PrefManager.soundEnabled) ? soundIcons[0] : soundIcons[1];
	}

	private void refreshDayLabel() {
		// Other days replace the %1d token with the day number, e.g. day 12 puts 12 into the
		// translated text between the dashes.
		if (GameManager.currentDay == 0) {
			dayLabel.text = "- " + TextManager.translate["res_training"] + " -";
		}
		else {
			dayLabel.text = "- " + TextManager.translate["res_gameday"].Replace("%1d", GameManager.currentDay.ToString()) + " -";
		}
	}
}
