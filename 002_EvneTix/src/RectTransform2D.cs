using UnityEngine;

/// <summary>
/// Base for UI elements placed through their RectTransform: x is the anchored x position.
/// </summary>
public class RectTransform2D : MonoBehaviour
{
	protected RectTransform _rectT;

	protected virtual void Awake()
	{
		_rectT = GetComponent<RectTransform>();
	}

	// Read through GetComponent until Awake: a stage hidden from its own Awake lays its children out
	// before they wake (LevelSelectorTest's containers).
	public virtual float x
	{
		get { return (_rectT ?? GetComponent<RectTransform>()).anchoredPosition.x; }
		set { RectTransform r = _rectT ?? GetComponent<RectTransform>(); r.anchoredPosition = new Vector2(value, r.anchoredPosition.y); }
	}

	public float width
	{
		get { return _rectT.rect.width; }
	}

	public bool visible
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}
}
