using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades alpha: on the CanvasGroup when the object has one, otherwise on every Graphic of the object
/// and its children, keeping their own RGB.
/// </summary>
public class TweenAlphaUI : TweenUI
{
	private CanvasGroup			_group;
	private Graphic[]			_graphics;

	[Header("Alpha")]
	public float				from					= 0f;
	public float				to						= 1f;
	public AnimationCurve		curve					= AnimationCurve.Linear(0, 0, 1, 1);

	//-------------------------------------------------------------------------

	public override void Awake()
	{
		_group					= GetComponent<CanvasGroup>();
		_graphics				= GetComponentsInChildren<Graphic>(true);
		base.Awake();
	}

	//-------------------------------------------------------------------------

	protected override void applyFactor()
	{
		// setToStart/End can run before Awake when the object starts inactive.
		if(_graphics == null)
		{
			_group				= GetComponent<CanvasGroup>();
			_graphics			= GetComponentsInChildren<Graphic>(true);
		}

		float alpha				= MathS.LerpUnclamped(from, to, curve.Evaluate(_f));

		if(_group != null)
		{
			_group.alpha		= alpha;
			return;
		}

		foreach(Graphic graphic in _graphics)
		{
			Color color			= graphic.color;
			color.a				= alpha;
			graphic.color		= color;
		}
	}
}
