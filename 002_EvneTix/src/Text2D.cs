using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Text placed by its anchored x, whose width is the width of the text it shows.
/// </summary>
public class Text2D : Text
{
	public float x
	{
		get { return rectTransform.anchoredPosition.x; }
		set { rectTransform.anchoredPosition = new Vector2(value, rectTransform.anchoredPosition.y); }
	}

	public float width
	{
		get { return preferredWidth; }
	}
}
