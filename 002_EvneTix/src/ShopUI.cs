/*
 * Runs the upgrade shop. Showing it initialises item data and the credit display, and builds the
 * extra buy button on the first show. The ToonFader completion then starts the first-visit
 * tutorial arrow or activates the stage. Tapping an item upgrades it when totalMoney covers the
 * price, deducting the money, animating the credit through tween and checking achievements;
 * otherwise a video-reward or money popup opens. Leaving returns to stageFrom, or reloads the
 * Menus scene when that is the level selector.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class ShopUI : GameStage {
	
	/* PUBLIC OBJECTS */

	public ShopItems items;

	public Text credit;
	
	public TweenFloat tween;

	public AdsPopup popup;

	public AdsPopup moneyPopup;
	
	public TutoArrow arrow;

	[HideInInspector]
	public GameStage stageFrom;
	
	/* PRIVATE OBJECTS */
	
	private static ShopUI _instance;

	/// <summary>
	/// Stays null until the first show and serves as the guard that builds the button only once.
	/// </summary>
	private GameObject addMoneyBtn;
	
	/* INIT */
	
	public static ShopUI Instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<ShopUI>();
			}
			return _instance;
		}
	}
	
	protected override void Awake() {
		if (_instance == null) {
			_instance = this;
		}
		base.Awake();
		// tween setting
		tween.onChange += animCredit;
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
		if (LevelSelectorTest.gotoShop) {
			ToonFader.Instance.setOpaque();
		}
		// base.show is always called with true, whatever toFront was passed.
		base.show(true);
		ItemsManager.initItems();
		items.init();
		updateCredit();

		// The "+" button is cloned from the money popup's OK button and placed 100 units right of
		// the coin icon, once. It is retyped as Buy so buttonsHandler routes it to the purchase.
		if (addMoneyBtn != null) return;
		addMoneyBtn = Instantiate(moneyPopup.transform.Find("Popup/Button Ok").gameObject, credit.transform.parent.Find("Icon").transform.position, credit.transform.parent.Find("Icon").transform.rotation) as GameObject;
		addMoneyBtn.transform.parent = credit.transform.parent;

		addMoneyBtn.transform.Find("Text").GetComponent<Text>().text = "+";

		addMoneyBtn.transform.position = new Vector3(credit.transform.parent.Find("Icon").transform.position.x + 100,addMoneyBtn.transform.position.y,addMoneyBtn.transform.position.z);

		addMoneyBtn.transform.Find("Text").GetComponent<Text> ().fontStyle = FontStyle.Bold;
		addMoneyBtn.transform.Find("Text").GetComponent<Text> ().fontSize = 30;
		addMoneyBtn.transform.Find("Text").GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);

		addMoneyBtn.GetComponent<RectTransform> ().localScale = new Vector3(1.5f, 1.5f, 1.5f);
		addMoneyBtn.GetComponent<MenuButton2D>().type = MenuButton2D.Types.Buy;
		// Among the stage's buttons, so that it takes taps while the shop does.
		buttons = new System.Collections.Generic.List<MenuButton2D>(buttons) { addMoneyBtn.GetComponent<MenuButton2D>() }.ToArray();
	}
	
	override public void hide(bool toFront = false) {
		PluginScript.Instance.hidePub (0);
		base.hide(toFront);
	}
	
	override protected void setActivated(bool active) {
		base.setActivated(active);
		items.setActivated(active);
	}
	
	override public void onResize() {
		
	}
	
	/* EVENTS */
	
	override public void back() {
		if (popup.visible) {
			if (popup.activated) {
                PluginScript.Instance.track("shop/unityAds/back");
                popup.hide(false);
			}
		}
		else if (moneyPopup.visible) {
			if (moneyPopup.activated) {
				moneyPopup.hide(false);
			}
		}
		else {
			if (arrow.visible) {
				return;
			}
			PluginScript.Instance.track("shop/back");
			returnToPreviousStage();
		}
	}
	
	override public void buttonsHandler(MenuButton2D button) {
		Debug.Log("当前的TYPE：" + button.type.ToString());
		print("当前的TYPE：" + button.type.ToString());
		switch (button.type) {
		case MenuButton2D.Types.Yes:
			PluginScript.Instance.track ("shop/unityAds/yes");
			print ("1111111。。。");
			// Subscribed before Show so the result callbacks find the handlers; onAdsFinish and
			// onAdsCancel each remove all three.
			UnityAdsManager.Instance.onFinish += onAdsFinish;
			UnityAdsManager.Instance.onFail += onAdsCancel;
			UnityAdsManager.Instance.onSkip += onAdsCancel;
			VideoReward.Instance.Show(UnityAdsManager.Instance.UnityAdsResult);
			break;
		case MenuButton2D.Types.No:
			PluginScript.Instance.track ("shop/unityAds/no");
			popup.hide(false);
			break;
		case MenuButton2D.Types.Back:
			returnToPreviousStage();
			break;
		case MenuButton2D.Types.Ok:
			moneyPopup.hide(false);
			break;
		}
		// Checked after the switch, so a Buy press starts EvneTixManager's payment.
		if (button.type == MenuButton2D.Types.Buy) {
			print("购买金币。。。");
			Debug.Log("购买金币。。。");
			EvneTixManager._instance.Pay("101");
		}
	}
	
	public void itemHandler(ShopItem item) {
		// arrow tuto
		if (arrow.visible) {
			arrow.hide();
			arrow.tweenAlpha.onFinish += showArrowAtBack;
			items.setActivated(false);
		}
		
		int itemValue = (int)item.item;
		int level = ItemsManager.itemsLevel[itemValue];

		// already 5 stars
		if (level == -1 || level >= 4) {
			SoundManager.Instance.PlaySound(SoundManager.Instance.menuPush);
			return;
		}
		// upgrade accessory
		int savedRank = Item.GetRank (item.item);
		// The row is the item's rank and the column its current level, e.g. rank 2 at level 1
		// costs itemBuyPrice[2,1].
		int price = ItemsManager.itemBuyPrice [savedRank, level];
		if (PrefManager.Instance.totalMoney >= price) {
			// Tracked with level + 1, the level being bought.
			PluginScript.Instance.track ("shop/upgrade/" + item.item.ToString() + "/" + (level + 1));
			ItemsManager.upgradeItem(itemValue);
			// level still holds the old value, so the first purchase also enables the item.
			if (level == 0) {
				ItemsManager.enabledItems[itemValue] = true;
			}
			items.refreshItem(itemValue);
			items.setActivated(true);
			PrefManager.Instance.totalMoney -= price;
			setCreditTo(PrefManager.Instance.totalMoney);
			SoundManager.Instance.PlaySound(SoundManager.Instance.shopBuy);
			SoundManager.Instance.PlaySound(SoundManager.Instance.shopUpgrade);
			// Read again after the upgrade. Reaching 1 or 4 submits its achievement once, since
			// each flag is cleared on submission.
			level = ItemsManager.itemsLevel[itemValue];
			if (level == 1 && AchievementsManager._betterTaste)
			{
				AchievementsManager._betterTaste = false;
				AchievementsManager.submitAchievement(AchievementsManager.Instance.betterTaste);
			}
			if (level == 4 && AchievementsManager._yummy)
			{
				AchievementsManager._yummy = false;
				AchievementsManager.submitAchievement(AchievementsManager.Instance.yummy);
			}
			if (AchievementsManager._superYummy) {
				int yummy = 0;
				// The superYummy achievement needs every base item index at level 4.
				for (int i = 0; i < ItemsManager.Instance.baseItems.Length; i++) if (ItemsManager.itemsLevel[i] == 4) yummy++;
				if (yummy == ItemsManager.Instance.baseItems.Length) {
					AchievementsManager._superYummy = false;
					AchievementsManager.submitAchievement(AchievementsManager.Instance.superYummy);
				}
			}

		}
		else {
			if (VideoReward.Instance.IsReady())
			{
                PluginScript.Instance.track("shop/unityAds/show");
                popup.title.text = TextManager.translate["res_video"];
				// The %1s token becomes the credits an ad grants.
				popup.label.text = TextManager.translate["res_watch_video"].Replace("%1s",GameManager.Instance.creditAddedByAds.ToString());
				popup.show();
			} else {
				moneyPopup.show();
			}
		}
	}
	
	override public void onFaderFinish() {
		
		// FADE OUT
		if (ToonFader.Instance.isTransparent()) {
			PluginScript.Instance.showPub (0, 0, 0);
			SoundManager.Instance.PlayMusic(SoundManager.Instance.musicMenus);
			// tuto arrow
			if (!PrefManager.Instance.shopTutoPassed.val) {
				// The stage stays inactive here; showArrowTuto activates only the pointed-at item.
				showArrowTuto();
			}
			else {
				activate();
				arrow.visible = false;
			}
			PrefManager.Instance.shopTutoPassed.val = true;
		}
		// FADE IN
		else {
			// going back to Level Selector
			if (stageFrom == LevelSelectorTest.Instance) {
				Application.LoadLevel("Menus");
			}
			else {
				nextStage();
			}
		}
	}

	private void onAdsFinish() {
        PluginScript.Instance.track("shop/unityAds/finish");
        UnityAdsManager.Instance.onFinish -= onAdsFinish;
		UnityAdsManager.Instance.onFail -= onAdsCancel;
		UnityAdsManager.Instance.onSkip -= onAdsCancel;
		popup.hide(true);
		// The ad reward is added to the saved money, then the display animates to the new total.
		PrefManager.Instance.totalMoney += GameManager.Instance.creditAddedByAds;
		setCreditTo(PrefManager.Instance.totalMoney);
		SoundManager.Instance.PlaySound(SoundManager.Instance.menuCash);
	}

	private void onAdsCancel() {
        PluginScript.Instance.track("shop/unityAds/cancel");
        UnityAdsManager.Instance.onFinish -= onAdsFinish;
        UnityAdsManager.Instance.onFail -= onAdsCancel;
        UnityAdsManager.Instance.onSkip -= onAdsCancel;
        popup.hide(true);
	}

	/* UTILS */
	
	private void setCreditTo(int value) {
		// The tween starts from the number currently shown, so the credit text must always hold a
		// plain integer; updateCredit and animCredit both write one.
		tween.from = int.Parse(credit.text);
		tween.to = value;
		tween.playForward ();
	}
	
	private void animCredit() {
		// Each step is rounded, e.g. a tween value of 120.6 shows as 121.
		credit.text = Mathf.RoundToInt(tween.value).ToString();
	}
	
	private void showArrowTuto() {
		int index = 1;
		// The arrow points at items[1], and only that item is activated.
		arrow.position = items.items[index].transform.position;
		arrow.show();
		items.items[index].setActivated(true);
	}
	
	private void showArrowAtBack() {
		arrow.tweenAlpha.onFinish -= showArrowAtBack;
		// The arrow sits 25 units below buttons[0], and only that button is activated.
		Vector2 pos = buttons[0].transform.position;
		pos.y -= 25;
		arrow.position = pos;
		arrow.show();
		buttons[0].activate();
	}
	
	public void returnToPreviousStage() {
		PluginScript.Instance.track("shop/back");
		SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);
		// The destination is set before hide so the fade-in branch of onFaderFinish can use it.
		_nextStage = stageFrom;
		hide(true);
		SoundManager.Instance.StopMusic(SoundManager.Instance.musicMenus, 1.0f);
	}
	
	public void updateCredit() {
		credit.text = PrefManager.Instance.totalMoney.ToString();
	}

	public void OnSuccess()
	{
		StartCoroutine (GiveResult ());
	}

	IEnumerator GiveResult()
	{
		// Waits until the end of the frame before adding 1000 credits and animating the display.
		yield return new WaitForEndOfFrame ();
		PrefManager.Instance.totalMoney += 1000;
		setCreditTo (PrefManager.Instance.totalMoney);
		SoundManager.Instance.PlaySound(SoundManager.Instance.menuCash);
	}
}
