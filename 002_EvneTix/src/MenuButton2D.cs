using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A screen button. A click on it, while it is activated (its stage or popup takes input) and
/// enabled (not greyed out for the day), is handed to the GameStage that holds it, whose
/// buttonsHandler switches on the type; popup buttons reach the stage the popup belongs to.
/// </summary>
public class MenuButton2D : MonoBehaviour, IPointerClickHandler
{
	/// <summary>
	/// Home is the zero value: a button left at the default type leads home.
	/// </summary>
	public enum Types
	{
		Home,
		Pause,
		Shop,
		Play,
		Settings,
		Social,
		Share,
		Facebook,
		Newsletter,
		Achievements,
		Leaderboard,
		Connect,
		Close,
		MoreGames,
		AppOfTheDay,
		Back,
		Music,
		Sound,
		Policy,
		Retry,
		RetryAds,
		Continue,
		ContinueAds,
		Yes,
		No,
		NoAsk,
		YesAds,
		NoAds,
		Ok,
		Buy,
		OtherGames,
	}

	public Types type;
	public Text2D label;
	public Image image;

	protected bool _activated = false;
	protected bool _enabled = true;

	public bool visible
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	public void setActivated(bool active)
	{
		_activated = active;
	}

	public void activate()
	{
		setActivated(true);
	}

	public void setEnabled(bool enabled)
	{
		_enabled = enabled;
	}

	public void disable()
	{
		setEnabled(false);
	}

	public bool isEnabled()
	{
		return _enabled;
	}

	public void OnPointerClick(PointerEventData data)
	{
		if (!_activated || !_enabled)
			return;

		GameStage stage = GetComponentInParent<GameStage>();
		if (stage != null)
			stage.buttonsHandler(this);
	}
}
