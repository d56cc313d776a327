/*
 * Runs a game-over stage that offers a retry, the shop, the home menu, or a rewarded video that
 * resumes play with extra time. Each button press sets _nextStage and calls hide. When the
 * ToonFader transition ends, onFaderFinish either activates the stage, if the screen is clear, or
 * enters _nextStage, if the screen is covered; going home reloads the Menus scene instead. The
 * video path runs RetryAds, then a confirmation popup, then Yes, then one of two ads callbacks,
 * and each callback detaches all three handlers. Every action is tracked with the current day
 * padded to three digits.
 */
using UnityEngine;
using System;
using Ionic.Zip;
using UnityEngine.UI;

public class BadJobUI : GameStage
{
	#region Attributes
	[Header("Bad Job")]
	public AdsPopup popup;
	public AdsPopup failPopup;
	public TweenScaleUI popShopAlert;
	public TweenScaleUI popAdsBtn;
	
	private static BadJobUI _instance;
	#endregion
	
	#region Properties
	public static BadJobUI Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<BadJobUI>();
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
	
	// Use this for initialization
	void Start()
	{
		if (!hideOnAwake)
		{
			show(true);
		}
	}
	
	protected override void Update()
	{
		base.Update();
	}
	#endregion
	#region Mine
	/// <summary>
	/// On a return from the shop, stageFrom points to this stage. In that case the stage is not
	/// brought to front, and the link is cleared.
	/// </summary>
	public override void show(bool toFront = false)
	{
		Background.Instance.setBackground(background);
		Background.Instance.show();
		
		if (ShopUI.Instance != null && ShopUI.Instance.stageFrom == this)
		{
			toFront = false;
			ShopUI.Instance.stageFrom = null;
		}
		
		base.show(toFront);
		
		popShopAlert.gameObject.SetActive(ItemsManager.isBuyPossible());
		refreshAdsButton();
		// Each show resets the ads popups and the retry-ads button to hidden. transform.Find
		// returns null when a path is missing, so these child names must stay in the hierarchy.
		transform.Find("UICanvas/AdsPopup").gameObject.SetActive(false);
		transform.Find("UICanvas/AdsFailPopup").gameObject.SetActive(false);
		transform.Find("UICanvas/Button Retry Ads").gameObject.SetActive(false);
	}
	public override void hide(bool toFront = false)
	{
		PluginScript.Instance.hidePub(0);
		base.hide(toFront);
	}
	protected override void setActivated(bool active)
	{
		base.setActivated(active);
		transform.Find("UICanvas/AdsPopup").gameObject.SetActive(false);
		transform.Find("UICanvas/AdsFailPopup").gameObject.SetActive(false);
		transform.Find("UICanvas/Button Retry Ads").gameObject.SetActive(false);
	}
	public override void onResize()
	{
		
	}
	public override void back()
	{
		// While a popup is open, back only closes it, and only once that popup is activated. With
		// no popup open, back leaves for the home menu.
		if (popup.visible)
		{
			if (popup.activated)
			{
				// The day is formatted with three digits, so day 7 is tracked as "007".
				PluginScript.Instance.track("badjob/unityAds/back/" + GameManager.currentDay.ToString("D3"));
				popup.hide();
			}
		}
		else if (failPopup.visible)
		{
			if (failPopup.activated)
			{
				failPopup.hide();
			}
		}
		else
		{
			PluginScript.Instance.track("badjob/back/" + GameManager.currentDay.ToString("D3"));
			returnToHome();
		}
	}
	
	public override void buttonsHandler(MenuButton2D button)
	{
		switch (button.type)
		{
			case MenuButton2D.Types.Shop:
				PluginScript.Instance.track("badjob/shop/" + GameManager.currentDay.ToString("D3"));
				deactivate();
				_nextStage = ShopUI.Instance;
				ShopUI.Instance.stageFrom = this;
				hide();
				break;
				
			case MenuButton2D.Types.RetryAds:
				if (VideoReward.Instance.IsReady())
				{
					PluginScript.Instance.track("badjob/unityAds/show/" + GameManager.currentDay.ToString("D3"));
					// The "%1d" placeholder is replaced by timeAddedByAds, so a value of 30 puts
					// 30 in its place.
					popup.label.text = TextManager.translate["res_badjobads"].Replace("%1d", GameManager.Instance.timeAddedByAds.ToString());
					popup.show();
				}
				else
				{
					PluginScript.Instance.track("badjob/unityAds/notReady/" + GameManager.currentDay.ToString("D3"));
					refreshAdsButton(false);
				}
				break;
				
			case MenuButton2D.Types.Retry:
				PluginScript.Instance.track("badjob/retry/" + GameManager.currentDay.ToString("D3"));
				deactivate();
				GameUI.Instance.reinit();
				_nextStage = GameUI.Instance;
				hide();
				break;
				
			case MenuButton2D.Types.Home:
				PluginScript.Instance.track("badjob/home/" + GameManager.currentDay.ToString("D3"));
				returnToHome();
				break;
				
			case MenuButton2D.Types.Yes:
				if (VideoReward.Instance.IsReady())
				{
					PluginScript.Instance.track("badjob/unityAds/yes/" + GameManager.currentDay.ToString("D3"));
					// The handlers are attached just before the video is shown. Both callbacks
					// detach all three, so no handler stays attached after a video play.
					UnityAdsManager.Instance.onFinish += onAdsFinish;
					UnityAdsManager.Instance.onFail += onAdsCancel;
					UnityAdsManager.Instance.onSkip += onAdsCancel;
					VideoReward.Instance.Show(UnityAdsManager.Instance.UnityAdsResult);
				}
				else
				{
					PluginScript.Instance.track("badjob/unityAds/notReady/" + GameManager.currentDay.ToString("D3"));
					popup.hide();
					failPopup.show();
					refreshAdsButton(false);
					popAdsBtn.stop();
					popAdsBtn.setToStart();
				}
				break;
				
			case MenuButton2D.Types.No:
				PluginScript.Instance.track("badjob/unityAds/no/" + GameManager.currentDay.ToString("D3"));
				popup.hide();
				break;
				
			case MenuButton2D.Types.Ok:
				failPopup.hide();
				break;
		}
	}
	public override void onFaderFinish()
	{
		// The end of a transition is ignored while this stage's object is inactive.
		if (!gameObject.activeSelf) return;
		
		// Transparent means this stage has just faded in. Otherwise the screen is covered, and the
		// pending _nextStage is entered.
		if (ToonFader.Instance.isTransparent())
		{
			PluginScript.Instance.showPub(0, 0, 0); // affiche la pub
			activate();
			SoundManager.Instance.PlaySound(SoundManager.Instance.jingleGameOver);
		}
		else
		{
			if (_nextStage == HomeUI.Instance) // si on vas retourner au menu principal
			{
				HomeUI.backFromGame = true;
				Application.LoadLevel("Menus");
			}
			else
			{
				TitleBar.Instance.visible = false;
				nextStage();
			}
		}
	}
	
	private void refreshAdsButton()
	{
		refreshAdsButton(false);
	}
	/// <summary>
	/// Disables the button at index 2 of the inherited buttons array.
	/// </summary>
	private void refreshAdsButton(bool enabled)
	{
		buttons[2].setEnabled(false); // revenir
	}
	
	// Your Ad Network called your views to let you know that an ad finished playing
	private void onAdsFinish()
	{
		PluginScript.Instance.track("badjob/unityAds/finish/" + GameManager.currentDay.ToString("D3"));
		
		UnityAdsManager.Instance.onFinish -= onAdsFinish;
		UnityAdsManager.Instance.onFail -= onAdsCancel;
		UnityAdsManager.Instance.onSkip -= onAdsCancel;
		popup.hide(true);
		deactivate(); // desactive le menu
		// Play resumes with the configured extra time. The menu is deactivated and hidden first,
		// so the fade leads into GameUI.
		GameUI.Instance.addTimeAfterAds(GameManager.Instance.timeAddedByAds);
		_nextStage = GameUI.Instance;
		hide();
	}
	
	private void onAdsCancel()
	{
		PluginScript.Instance.track("badjob/unityAds/cancel/" + GameManager.currentDay.ToString("D3"));
		
		UnityAdsManager.Instance.onFinish -= onAdsFinish;
		UnityAdsManager.Instance.onFail -= onAdsCancel;
		UnityAdsManager.Instance.onSkip -= onAdsCancel;
		
		popup.hide(true);
	}
	
	public void returnToHome()
	{
		deactivate();
		_nextStage = HomeUI.Instance;
		hide();
	}
	#endregion
	#endregion
}
