using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blends the color of the Graphic on this object (a popup's background Image) from one color to
/// another.
/// </summary>
public class TweenColorUI : TweenUI
{
	private Graphic				_graphic;

	[Header("Color")]
	public Color				from					= new Color(1f, 1f, 1f, 0f);
	public Color				to						= Color.white;
	public AnimationCurve		curve					= AnimationCurve.Linear(0, 0, 1, 1);

	//-------------------------------------------------------------------------

	public override void Awake()
	{
		_graphic				= GetComponent<Graphic>();
		base.Awake();
	}

	//-------------------------------------------------------------------------

	protected override void applyFactor()
	{
		// A popup's hide(true) resets the color before the object has ever been activated.
		if(_graphic == null)
		{
			_graphic			= GetComponent<Graphic>();
		}

		if(_graphic != null)
		{
			_graphic.color		= Color.LerpUnclamped(from, to, curve.Evaluate(_f));
		}
	}
}
