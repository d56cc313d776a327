using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A MenuButton2D that slides in with the TweenControllerUI on its object, from startPosition to
/// endPosition (the ends of its TweenPositionUI), and reacts to being held: onPress on pointer down
/// and onRelease on pointer up, only while it takes input.
/// </summary>
public class AnimatedButton2D : MenuButton2D, IPointerDownHandler, IPointerUpHandler
{
	protected Image _image;
	protected Text _text;
	protected TweenControllerUI _tweenController;

	private bool _pressed = false;

	protected virtual void Awake()
	{
		_image = image != null ? image : GetComponent<Image>();
		_text = label != null ? label : GetComponentInChildren<Text>();
		_tweenController = GetComponent<TweenControllerUI>();
	}

	public TweenControllerUI animation
	{
		get { return _tweenController; }
	}

	// Read through the tween itself, because OptionButtons lays the buttons out from its own
	// Awake, which may run before theirs.
	public Vector2 startPosition
	{
		get { return GetComponent<TweenPositionUI>().from; }
		set { GetComponent<TweenPositionUI>().from = value; }
	}

	public Vector2 endPosition
	{
		get { return GetComponent<TweenPositionUI>().to; }
		set { GetComponent<TweenPositionUI>().to = value; }
	}

	public void OnPointerDown(PointerEventData data)
	{
		if (!_activated || !_enabled)
			return;

		_pressed = true;
		onPress();
	}

	public void OnPointerUp(PointerEventData data)
	{
		if (!_pressed)
			return;

		_pressed = false;
		onRelease();
	}

	/// <summary>Pressed look; subclasses add their own.</summary>
	protected virtual void onPress()
	{
	}

	protected virtual void onRelease()
	{
	}
}
