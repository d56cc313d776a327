/*
 * Scales the object's local x and y from per-axis ranges and curves, and keeps the existing z.
 */
using UnityEngine;

public class TweenScaleUI : TweenUI
{
	[HideInInspector]
	public bool					globalScaling			= false;

	[Header("Scale X")]
	public float				xFrom					= 1f;
	public float				xTo						= 1f;
	public AnimationCurve		scaleX					= AnimationCurve.Linear(0, 0, 1, 1);

	[Header("Scale Y")]
	public float				yFrom					= 1f;
	public float				yTo						= 1f;
	public AnimationCurve		scaleY					= AnimationCurve.Linear(0, 0, 1, 1);

	//-------------------------------------------------------------------------

	public override void Awake()
	{
		base.Awake();
	}

	//-------------------------------------------------------------------------

	protected override void applyFactor()
	{
		// Example: xFrom 1, xTo 2, multiply 1 and a curve value of 0.5 give an x scale of 1.5.
		float diffX							= (xTo - xFrom) * multiply;
		float diffY							= (yTo - yFrom) * multiply;

		Vector3 scale						= this.transform.localScale;

		if(globalScaling)
		{
			// With globalScaling both axes take the X range and curve, so the scale stays uniform
			// and the Y fields go unused.
			scale.x = scale.y				= xFrom + scaleX.Evaluate(_f) * diffX;
		}
		else
		{
			scale.x							= xFrom + scaleX.Evaluate(_f) * diffX;
			scale.y							= yFrom + scaleY.Evaluate(_f) * diffY;
		}

		this.transform.localScale			= scale;
	}
}
