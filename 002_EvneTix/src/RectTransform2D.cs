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

	public virtual float x
	{
		get { return _rectT.anchoredPosition.x; }
		set { _rectT.anchoredPosition = new Vector2(value, _rectT.anchoredPosition.y); }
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
