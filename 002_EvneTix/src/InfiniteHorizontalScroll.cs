/*
 * Supplies the horizontal axis for InfiniteScroll: an item's size is its LayoutElement minimum
 * width plus the layout group's spacing, and positions are read along x.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfiniteHorizontalScroll : InfiniteScroll
{
	protected override float GetSize(RectTransform item)
	{
		float contentSpacing = content.GetComponent<HorizontalLayoutGroup>().spacing;
		return item.GetComponent<LayoutElement>().minWidth + contentSpacing;
	}
	
	protected override float GetDimension(Vector2 vector)
	{
		return vector.x;
	}

	protected override Vector2 GetVector(float value)
	{
		return new Vector2(-value, 0);
	}
	
	protected override float GetPos(RectTransform item)
	{
		// Negated item x minus content x: an item at 50 in content shifted to -200 gives -50 + 200
		// = 150.
		return -item.localPosition.x - content.localPosition.x;
	}

	protected override int OneOrMinusOne()
	{
		return -1;
	}
}
