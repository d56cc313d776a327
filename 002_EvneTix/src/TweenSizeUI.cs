/*
 * Tweens a 2D size and applies it to whichever of SpriteUI, TextureUI and RectTransform the object
 * has. Awake looks these up once, before the base Awake can start playing.
 */
using UnityEngine;

public class TweenSizeUI : TweenUI
{
	/// <summary>
	/// When this is true, sizeFrom, sizeTo and sizeCurve drive both axes with one factor; when
	/// false, width and height each use their own range and curve.
	/// </summary>
	[Header("Tween Size")]
	public bool					globalSize			= false;

	private SpriteUI			_sprite;
	private TextureUI			_texture;
	private RectTransform		_rectT;

	[Header("Width")]
	public float				widthFrom			= 1f;
	public float				widthTo				= 1f;
	public AnimationCurve		widthCurve			= AnimationCurve.Linear(0, 0, 1, 1);

	[Header("Height")]
	public float				heightFrom			= 1f;
	public float				heightTo			= 1f;
	public AnimationCurve		heightCurve			= AnimationCurve.Linear(0, 0, 1, 1);

	[Header("size")]
	public Vector2				sizeFrom			= Vector2.zero;
	public Vector2				sizeTo				= Vector2.one;
	public AnimationCurve		sizeCurve			= AnimationCurve.Linear(0, 0, 1, 1);

	//-------------------------------------------------------------------------

	public override void Awake()
	{
		_sprite					= this.GetComponent<SpriteUI>();
		_texture				= this.GetComponent<TextureUI>();
		_rectT					= this.GetComponent<RectTransform>();
		base.Awake();
	}

	//-------------------------------------------------------------------------

	protected override void applyFactor()
	{
		Vector2 size;

		if(!globalSize)
		{
			size = new Vector2(MathS.LerpUnclamped(widthFrom, widthTo, widthCurve.Evaluate(_f))
							  ,MathS.LerpUnclamped(heightFrom, heightTo, heightCurve.Evaluate(_f)));
		}
		else
		{
			float factor = sizeCurve.Evaluate(_f);
			size = new Vector2(MathS.LerpUnclamped(sizeFrom.x, sizeTo.x, factor)
							  ,MathS.LerpUnclamped(sizeFrom.y, sizeTo.y, factor));
		}

		// Every component found gets the same size, so an object with both a sprite and a
		// RectTransform has both updated, and with none of them the tween changes nothing.
		if(_sprite != null) { _sprite.size = size; }
		if(_texture != null) { _texture.size = size; }
		if(_rectT != null) { _rectT.sizeDelta = size; }
	}
}
