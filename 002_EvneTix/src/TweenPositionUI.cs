/*
 * Moves the object between two 2D positions along a curve. It writes anchoredPosition when a
 * RectTransform is present and the local x and y otherwise.
 */
using UnityEngine;

public class TweenPositionUI : TweenUI
{
	private RectTransform _rectT;

	[Header("Positions")]
	public Vector2				from = Vector2.zero;
	public Vector2				to = Vector2.zero;
	public AnimationCurve		curve					= AnimationCurve.Linear(0, 0, 1, 1);

	//-------------------------------------------------------------------------

	public override void Awake()
	{
		_rectT = GetComponent<RectTransform>();
		base.Awake();
	}

	//-------------------------------------------------------------------------

	protected override void applyFactor()
	{
		float factor = curve.Evaluate(_f);

		float x = MathS.LerpUnclamped(from.x, to.x, factor);
		float y = MathS.LerpUnclamped(from.y, to.y, factor);

		// Without a RectTransform the current local z is kept, so only x and y move.
		if(_rectT == null)
		{
			this.transform.localPosition = new Vector3(x, y, this.transform.localPosition.z);
		}
		else
		{
			_rectT.anchoredPosition = new Vector2(x, y);
		}
	}
}
