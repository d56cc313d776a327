/*
 * Runs the settings screen, which toggles music and sound preferences, logs each choice through
 * PluginScript and returns to the home stage. Showing sets the background, refreshes both toggle
 * icons and hides the privacy button. Leaving sets `_nextStage` to HomeUI before hiding.
 * `onFaderFinish` then either loads the Game scene, when no next stage is set and the fader is
 * opaque, or calls `showPub` once the fader is transparent.
 */
using UnityEngine;

// SETTINGS SCREEN

public class SettingsUI : GameStage {

	[Header("Settings")]
	public Image2D musicIcon;
	public Image2D soundIcon;

	public Sprite[] musicSprites;
	public Sprite[] soundSprites;

	private static SettingsUI _instance;
	public static SettingsUI Instance{
		get {
			// Falls back to a scene search when the getter is read before any `Awake` has stored
			// an instance.
			if(_instance == null) _instance = FindObjectOfType<SettingsUI>();
			return _instance;
		}
	}

	protected override void Awake () {
		// The first instance to wake keeps the slot, and later ones never replace it.
		if(_instance == null) _instance = this;
		base.Awake ();
	}

	private void Start() {
		if (!hideOnAwake) show (true);
	}

	public override void show (bool toFront = false) {
		Background.Instance.setBackground(background);
		refreshIcons ();
		base.show (toFront);
		// Runs after `base.show`, so the button ends up hidden whatever the base call set.
		transform.Find ("Canvas/Button Privacy Policy").gameObject.SetActive (false);
	}

	public override void hide(bool toFront = false) {
		base.hide (toFront);

	}

	protected override void setActivated (bool active) {
		base.setActivated(active);
		transform.Find ("Canvas/Button Privacy Policy").gameObject.SetActive (false);
	}

	public override void onResize () {
		
	}
	
	public override void back () {
		backToHome();
	}

	public override void buttonsHandler(MenuButton2D button) {
		switch(button.type) {
		case MenuButton2D.Types.Music:
			SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton);
			PrefManager.musicEnabled = !PrefManager.musicEnabled;
			// The event name uses the toggled value, so switching music off logs
			// `"settings/music_off"`.
			PluginScript.Instance.track("settings/music_" + (PrefManager.musicEnabled ? "on" : "off"));
			refreshIcons();
			if(PrefManager.musicEnabled) SoundManager.Instance.PlayMusic(SoundManager.Instance.musicMenus);
			else SoundManager.Instance.StopMusic(SoundManager.Instance.musicMenus, .5f);
			break;
		case MenuButton2D.Types.Sound:
			PrefManager.soundEnabled = !PrefManager.soundEnabled;
			SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton);
			PluginScript.Instance.track("settings/sound_" + (PrefManager.soundEnabled ? "on" : "off"));
			refreshIcons();
			break;
		case MenuButton2D.Types.Policy:
			PluginScript.Instance.track("settings/privacy_policy");
			SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton);
			Application.OpenURL("http://www.studio-games.example/privacypolicy/");
			break;
		case MenuButton2D.Types.Home:
			backToHome();
			break;
		}
	}
	
	public override void onFaderFinish() {
		base.onFaderFinish ();
		// Going back sets `_nextStage`, so that path skips the scene load. Only a null next stage
		// with an opaque fader reaches `LoadLevel`.
		if(_nextStage == null && ToonFader.Instance.isOpaque()) Application.LoadLevel("Game");
		else if(ToonFader.Instance.isTransparent() ) PluginScript.Instance.showPub();
	}

	private void refreshIcons() {
		// Index 0 holds the enabled sprite and index 1 the disabled one, so each array needs at
		// least two entries.
		musicIcon.sprite = musicSprites[PrefManager.musicEnabled ? 0 : 1];
		soundIcon.sprite = soundSprites[PrefManager.soundEnabled ? 0 : 1];
	}

	private void backToHome() {
		PluginScript.Instance.track("settings/back");
		PluginScript.Instance.hidePub();
		// Deactivates before hiding, so the screen takes no further button presses during the
		// fade.
		deactivate ();
		_navigateBack = true;
		_nextStage = HomeUI.Instance;
		SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);
		hide (false);
	}

}
