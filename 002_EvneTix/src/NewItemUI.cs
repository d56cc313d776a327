using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the item earned for GameManager.currentDay and records it at item level 0 each time the
/// stage is shown.
/// </summary>
public class NewItemUI : GameStage
{
	[Header ("New Item Stage")]
	public SpriteRenderer			itemSprite;
	public Text						itemName;
	public Item.Type				itemShown;
	public string					filePath;
	public string[]					fileNames;

	// singleton creation
	static NewItemUI _instance;
	public static NewItemUI Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<NewItemUI>();
			}
			return _instance;
		}
	}
	
	protected override void Awake()
	{
		// singleton init
		if (_instance == null)
		{
			_instance = this;
		}

		// init
		base.Awake ();
		// The stage shows itself at once unless hideOnAwake is set.
		if (!hideOnAwake) {
			show (true);
		}
	}

	// Update is called once per frame
	protected override void Update ()
	{
		base.Update ();
	}

	// show
	public override void show (bool toFront = false)
	{
		// hide bg
		Background.Instance.hide ();

		// get item
		itemShown						= ItemsManager.getNewItem (GameManager.currentDay);

		// test item change
		refreshItem ((int)itemShown);
		
		// track
		PluginScript.Instance.track ("newitem/show/" + itemShown);

		// set item level
		PrefManager.Instance.setItemLevel (itemShown, 0);

		// show
		base.show (toFront);
		
		// jingle new sound
		SoundManager.Instance.PlaySound (SoundManager.Instance.jingleNewItem);
	}

	// hide
	public override void hide (bool toFront = false)
	{
		// remove pub
		PluginScript.Instance.hidePub();

		// hide
		base.hide (toFront);
	}

	// set activated
	protected override void setActivated (bool active)
	{
		base.setActivated (active);
	}

	// on resize
	public override void onResize ()
	{

	}

	// back action = continue
	public override void back ()
	{
		// track
		PluginScript.Instance.track ("newitem/back");

		// goto next
		gotoNextGame ();
	}

	// receive button handler
	public override void buttonsHandler (MenuButton2D button)
	{
		// button released
		switch (button.type) {
		case MenuButton2D.Types.Continue:

			// track
			PluginScript.Instance.track ("newitem/continue");

			// goto next
			gotoNextGame ();
			break;
		}
	}
	
	// override on faderFinish
	public override void onFaderFinish ()
	{
		// checl transparency event
		if (ToonFader.Instance.isTransparent()) {
			// Ads show only after a fade that ends transparent.
			PluginScript.Instance.showPub();
		}
		
		// call parent
		base.onFaderFinish ();
	}

	// goto next game
	public void gotoNextGame ()
	{
		// screen fade end & close
		deactivate ();
		// After hiding, the stage moves on to GameUI.
		_nextStage		= GameUI.Instance;
		hide (true);
	}

	// refresh item
	void refreshItem (int id) {
		// The enum value indexes fileNames directly, so fileNames must follow the Item.Type order.
		// The name key uses the same number, e.g. "res_ItemName3".
		itemSprite.sprite	= Resources.Load <Sprite> (filePath + fileNames[id]);
		itemName.text 		= TextManager.translate["res_ItemName" + id];
	}
}
