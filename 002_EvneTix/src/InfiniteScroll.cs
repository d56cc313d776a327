using UnityEngine;

/// <summary>
/// Makes the items of a scrolled content loop: an item more than half the loop's length away from
/// the content's origin, along the scroll axis, is moved one loop length to the other side. The
/// subclass picks the axis and its sign.
/// </summary>
public abstract class InfiniteScroll : MonoBehaviour
{
	public RectTransform content;

	private float _lastPos = float.NaN;

	/// <summary>Length an item takes in the loop, spacing included.</summary>
	protected abstract float GetSize(RectTransform item);
	/// <summary>The scroll axis' part of a vector.</summary>
	protected abstract float GetDimension(Vector2 vector);
	/// <summary>A move of value along the scroll axis, as a local position offset.</summary>
	protected abstract Vector2 GetVector(float value);
	/// <summary>Where an item stands along the scroll axis, the content's scroll included.</summary>
	protected abstract float GetPos(RectTransform item);
	/// <summary>Sign that turns a position from GetPos into a move of GetVector.</summary>
	protected abstract int OneOrMinusOne();

	private void LateUpdate()
	{
		// Items are only checked after the content has moved along the axis.
		float pos = GetDimension(content.anchoredPosition);
		if (pos == _lastPos)
			return;
		_lastPos = pos;

		float length = 0f;
		foreach (Transform child in content)
			length += GetSize((RectTransform)child);

		foreach (Transform child in content)
		{
			RectTransform item = (RectTransform)child;
			float itemPos = GetPos(item);

			// With 5 items of 100, an item at 260 goes to -240 and one at -260 to 240.
			if (Mathf.Abs(itemPos) > length / 2f)
				item.localPosition += (Vector3)GetVector(OneOrMinusOne() * Mathf.Sign(itemPos) * length);
		}
	}
}
