/*
 * Rotates the object by setting its local Euler angles from a curve-shaped blend of from and to
 * each time the base tween advances.
 */
using UnityEngine;

public class TweenRotationUI : TweenUI
{
	private Vector3 _value;

	[Header("Rotation")]
	public Vector3				from				= Vector3.zero;
	public Vector3				to				= Vector3.one;
	public AnimationCurve		curve			= AnimationCurve.Linear(0, 0, 1, 1);

	//-------------------------------------------------------------------------

	public override void Awake()
	{
		base.Awake();
	}

	//-------------------------------------------------------------------------

	public Vector3 value
	{
		set														{ _value = value; }
		get														{ return _value; }
	}

	//-------------------------------------------------------------------------
	protected override void applyFactor()
	{
		// The angles are assigned whole each update, so any other rotation set on this transform
		// is overwritten while the tween runs.
		this.transform.localEulerAngles = MathS.Vector3LerpUnclamped(from, to, curve.Evaluate(_f));
	}
}
