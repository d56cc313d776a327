using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A RawImage read by its size, for the home page art laid out from the screen ratio.
/// </summary>
public class RawImage2D : RawImage
{
	protected RectTransform _rectT;

	protected override void Awake()
	{
		base.Awake();
		_rectT = GetComponent<RectTransform>();
	}

	public Vector2 size
	{
		get { return _rectT.rect.size; }
	}

	public bool visible
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}
}
