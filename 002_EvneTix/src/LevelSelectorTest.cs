/*
 * Level selection stage that lays out day buttons in containers of 15 days, each 1800 units wide,
 * and keeps their horizontal position tied to the LevelSelectorBG scroll. Awake sizes the scroll
 * range from the day count and subscribes to onScroll, so every background change moves all
 * containers. show resets the stage and jumps to the furthest played day. Taps on days go through
 * dayHandler, which leads to the Game scene, while the back and shop buttons hide the stage with a
 * chosen next stage.
 */
using UnityEngine;

public class LevelSelectorTest : GameStage
{
	public static				float CONTAINER_WIDTH = 1800f;
	public static				int CONTAINER_DAYS = 15;
	[Header ("Level Selector")]
	public GameObject 			alertIcon;

	public LevelSelectorBG		scrollBackground;
	public LevelContainer[]		containers;
	public LevelDay				currentDay;
	
	[Header ("Colors")]
	public Color				disabledBordersColor;
	public Color				disabledColor;
	public Color				enabledColor;
	public Color				starsEnabledColor;
	public Color				starsDisabledColor;
	
	[Header ("Press & Scroll")]
	public LevelDay 			dayPressed;
	public float				reactZone;

	[HideInInspector]
	public bool					pressAvailable;
	int							_cheatDayCounter;

	public static bool			gotoShop;

	// singleton creation
	static LevelSelectorTest _instance;
	public static LevelSelectorTest Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<LevelSelectorTest>();
			}
			return _instance;
		}
	}

	// awake
	protected override void Awake()
	{
		// singleton init
		if (_instance == null)
		{
			_instance = this;
		}

		// GUI init
		base.Awake ();
		// Content width is days over days per container times container width; 45 days gives 3 ×
		// 1800 = 5400.
		scrollBackground.maxScroll = ((float)GameManager.Instance.dayMax / (float)CONTAINER_DAYS) * CONTAINER_WIDTH;

		// events init
		scrollBackground.onScroll += onScroll;
	}
	
	// start
	void Start ()
	{
		// first show
		if (!hideOnAwake) {
			show (true);
		}
	}

	// decal x for all containers
	public float decalX {
		set {
			for (int i = 0; i < containers.Length; i ++) {
				containers[i].x = value;
			}
		}
	}

	// show
	public override void show (bool toFront = false)
	{
		gotoShop			= false;

		Background.Instance.visible = false;

		// stage var
		_nextStage 			= null;

		// containers show
		for (int i = 0; i < containers.Length; i ++) {
			containers[i].init();
		}

		// Scrolls to the furthest played day before the fade begins.
		setAtLevel(PrefManager.Instance.maxPlayedDay);

		// gameobject
		gameObject.SetActive (true);
		
		// screen fade
		ToonFader.Instance.onFinish	+= onFaderFinish;
		ToonFader.Instance.fadeOut (false);

		// cheat
		_cheatDayCounter = 0;
		
		// update alert icon
		alertIcon.gameObject.SetActive (ItemsManager.isBuyPossible());
		
		// active texture
		if (currentDay != null && currentDay.id == PrefManager.Instance.maxPlayedDay) {
			// Only the button of the furthest played day gets its animation enabled.
			currentDay.anim.enabled = true;
		}
	}

	// hide
	public override void hide (bool toFront = false)
	{
		// call hide
		base.hide (toFront);
	}

	// set activated
	protected override void setActivated (bool active)
	{
		// activate
		base.setActivated (active);
		
		// activate all containers
		for (int i = 0; i < containers.Length; i ++) {
			containers[i].setActivated (active);
		}
	}

	// on resize
	public override void onResize ()
	{

	}

	// back action = continue
	public override void back ()
	{
		backToHome ();
	}

	// receive button handler
	public override void buttonsHandler (MenuButton2D button)
	{
		// check button type
		switch (button.type) {
		case MenuButton2D.Types.Back:
			backToHome();
			break;
		case MenuButton2D.Types.Shop:
			PluginScript.Instance.track ("level/shop");
			deactivate();
			PluginScript.Instance.hidePub();
			scrollBackground.stopScroll();
			_navigateBack = false;
			_nextStage = null;
			// _nextStage stays null, so nextStage loads the Game scene; gotoShop is static, so its
			// value survives that scene load.
			gotoShop	= true;
			hide(true);
			break;
		}
	}

	// a day button pressed
	public void dayHandler (LevelDay day)
	{
		// A press turned into a scroll by dragging past reactZone is not a tap.
		if (!pressAvailable) {
			return;
		}

		if (day.id > PrefManager.Instance.maxPlayedDay) {
			// A locked day passes only when both cheat and unlockAllDays are set.
			if (!GameManager.Instance.cheat || !GameManager.Instance.unlockAllDays) {
				return;
			}
		}

		// track
		PluginScript.Instance.track ("level/select/" + day.id.ToString ("D3"));

		// sponsors hide
		PluginScript.Instance.hidePub();

		// set global day
		GameManager.currentDay = day.id;

		// screen fade end & close
		_nextStage = null;
		// With no next stage and gotoShop cleared, nextStage loads the Game scene for the day just
		// stored.
		gotoShop = false;
		hide(true);

		// sound
		SoundManager.Instance.PlaySound (SoundManager.Instance.menuFront);
		SoundManager.Instance.StopMusic (SoundManager.Instance.musicMenus, 1.5f);
	}
	
	// a disabled day button pressed
	public void disabledDayHandler (LevelDay day)
	{
		if (day.id > PrefManager.Instance.maxPlayedDay) {
			// Taps on locked days feed the hidden unlock counter.
			testUnlockDays (day.id);
		}
	}

	// override on faderFinish
	public override void onFaderFinish ()
	{
		base.onFaderFinish ();

		// checl transparency event
		if (ToonFader.Instance.isTransparent()) {
			// showPub is called only when the fade ends on a transparent screen, that is, once the
			// stage is visible.
			PluginScript.Instance.showPub();
		}
	}
	
	// override next stage
	public override void nextStage ()
	{
		base.nextStage ();
		if (_nextStage == null) {
			// A null next stage, as left by dayHandler and the shop button, means loading the Game
			// scene.
			Application.LoadLevel ("Game");
		}
	}

	// force to a day
	public void setAtLevel (int id)
	{
		// For id 17: containerID 1 and levelID 2, so x = 1 × 1800 plus getDayX(2) of containers[1
		// % containers.Length], minus CameraUI.mWidth; the modulo reuses the containers for later
		// groups of days.
		int containerID		= id / LevelSelectorTest.CONTAINER_DAYS;
		int levelID			= id % LevelSelectorTest.CONTAINER_DAYS;
		float x = containerID * CONTAINER_WIDTH + containers[containerID % containers.Length].getDayX(levelID) - CameraUI.mWidth;
		// The background clamps the position, and refreshScroll also raises onScroll; reading
		// decalX back gives the containers the clamped value in world units.
		scrollBackground.decalX	= x;
		scrollBackground.refreshScroll ();	
		decalX					= scrollBackground.decalX;

		// refresh
		containers[0].refresh();
		// Refreshing containers 0 and 1 by index requires at least two containers.
		containers[1].refresh();
	}

	// back to home
	void backToHome ()
	{
		// track
		PluginScript.Instance.track ("level/back");

		// screen fade end & close
		PluginScript.Instance.hidePub();
		deactivate ();
		scrollBackground.stopScroll ();
		// The back route sets _navigateBack and HomeUI as next stage and hides with false, unlike
		// the day and shop routes.
		_navigateBack 	= true;
		_nextStage 		= HomeUI.Instance;
		hide (false);

		// sound
		SoundManager.Instance.PlaySound (SoundManager.Instance.menuBack);
	}

	// scroll
	void onScroll ()
	{
		// Keeps every container following the background scroll.
		decalX			= scrollBackground.decalX;
	}

	// test unlock day mech
	void testUnlockDays (int id)
	{
		// Five taps in a row on the last day (dayMax - 1), while cheat and tapToUnlockAllDays are
		// on and days are not yet unlocked, set unlockAllDays and re-init both containers; any
		// other tap resets the count, as does show.
		if (GameManager.Instance.cheat && GameManager.Instance.tapToUnlockAllDays && id == GameManager.Instance.dayMax - 1 && !GameManager.Instance.unlockAllDays) {
			_cheatDayCounter ++;
			if (_cheatDayCounter >= 5) {
				GameManager.Instance.unlockAllDays = true;
				containers[0].init();
				containers[1].init();
			}
		}
		else {
			_cheatDayCounter = 0;
		}
	}
}
