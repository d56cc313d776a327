/*
 * Animates a bare float along a curve without touching any component; other code reads value, for
 * example from onChange.
 */
using UnityEngine;

public class TweenFloat : TweenUI
{
	private float _value;

	[Header("Float")]
	public float				from					= 0;
	public float				to						= 1;
	public AnimationCurve		curve					= AnimationCurve.Linear(0, 0, 1, 1);

	//-------------------------------------------------------------------------

	public override void Awake()
	{
		base.Awake();
	}

	//-------------------------------------------------------------------------

	public float value
	{
		set															{ _value = value; }
		get															{ return _value; }
	}

	//-------------------------------------------------------------------------

	protected override void applyFactor()
	{
		// The span is scaled by multiply, so from 0, to 10, multiply 0.5 and a curve value of 1
		// give 5.
		float diff				= (to - from) * multiply;
		_value					= from + curve.Evaluate(_f) * diff;
	}
}
