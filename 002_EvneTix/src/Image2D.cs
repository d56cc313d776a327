using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An Image sized by its width and placed by its left edge.
/// </summary>
public class Image2D : Image
{
	public float width
	{
		get { return rectTransform.sizeDelta.x; }
		set { rectTransform.sizeDelta = new Vector2(value, rectTransform.sizeDelta.y); }
	}

	/// <summary>
	/// Left edge in the parent's space: the pivot stays where it is within the rect, so the anchored
	/// x is the edge plus the pivot's share of the width.
	/// </summary>
	public float left
	{
		get { return rectTransform.anchoredPosition.x - rectTransform.pivot.x * width; }
		set { rectTransform.anchoredPosition = new Vector2(value + rectTransform.pivot.x * width, rectTransform.anchoredPosition.y); }
	}
}
