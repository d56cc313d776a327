/*
 * Turns mouse drags into a horizontal scroll of a tiled background, keeps momentum after release,
 * clamps the position to a range and tints two textures from gradients by how far along that range
 * it is. Update tracks the press in world space, turns the drag into texture-offset units and
 * passes each change to refreshScroll, which clamps, recolors and raises onScroll for listeners.
 * From outside, the maxScroll setter sets the range and the decalX setter moves the scroll; factor
 * divides by that range.
 */
using UnityEngine;

public class LevelSelectorBG : MonoBehaviour
{
	public TextureUI textureBack;
	public TextureUI textureFront;
	public Gradient  gradientBack;
	public Gradient  gradientFront;
	public Gradient  gradientButton;
	bool 			_mouseDown;
	bool 			_autoScroll;
	float 			_decalX;						// decalX of the bottom texture
	float			_xFactor;						// factor between two textures : (textureBottom.tiling / CAMERA_WIDTH)
	float			_startDecal;
	Vector2			_startPos;
	Vector2			_moveDecal;
	float			_oldDecal;
	float			_velocity;
	float			_maxLeft;						// max left

	// scroll handler
	public delegate void 						onScrollDelegate();
	public onScrollDelegate						onScroll;
	
	// singleton init	
	static LevelSelectorBG _instance;
	public static LevelSelectorBG Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<LevelSelectorBG>();
			}
			return _instance;
		}
	}

	void Awake ()
	{
		// singleton init
		if (_instance == null)
		{
			_instance = this;
		}

		// init phase
		_xFactor = textureFront.tiling.x / textureFront.width;

		// apply gradient to first show
		applyColor();
	}
	
	void Update ()
	{
		// Input is ignored while the level selector stage is inactive or disabled, so drags on
		// other screens never scroll it.
		if (!LevelSelectorTest.Instance.isActiveAndEnabled) {
			return;
		}

		// test mouse press
		if (!_mouseDown && Input.GetMouseButtonDown (0))
		{
			_mouseDown 		= true;
			_autoScroll		= false;
			_startDecal 	= _decalX;
			_oldDecal		= 0;
			_startPos 		= (Vector2)CameraUI.camera.ScreenToWorldPoint(Input.mousePosition);
			LevelSelectorTest.Instance.pressAvailable = true;
		}
		
		// test mouse move
		if (_mouseDown)
		{
			// Start minus current means dragging left gives a positive offset and scrolls further
			// along the content.
			_moveDecal 	= _startPos - (Vector2)CameraUI.camera.ScreenToWorldPoint(Input.mousePosition);

			// cancel press
			if (Mathf.Abs(_moveDecal.x) > LevelSelectorTest.Instance.reactZone) {
				// The drag is compared with reactZone in world units, before the _xFactor scaling,
				// and once past it the release no longer counts as a tap in dayHandler.
				LevelSelectorTest.Instance.pressAvailable = false;
			}

			// move workflow
			_moveDecal *= _xFactor;
			_decalX 					= _startDecal + _moveDecal.x;
			// Twice the change since the last frame, so it depends on frame rate; it becomes the
			// momentum applied after release.
			_velocity					= (_moveDecal.x - _oldDecal) * 2f;
			_oldDecal					= _moveDecal.x;
			refreshScroll ();
		}
		
		// mouse relased
		if (_mouseDown && Input.GetMouseButtonUp (0))
		{
			_mouseDown = false;				// stop moving
			_autoScroll = true;				// keep scroll slowly
		}

		// auto scroll
		if (_autoScroll)
		{
			_decalX		+= _velocity;
			// Velocity loses deltaTime of itself each frame: at 60 fps it is multiplied by about
			// 0.983 per frame, falling to roughly 37% after one second.
			_velocity 		*= 1 - Time.deltaTime * 1f;

			// stop scroll
			if (Mathf.Abs(_velocity) < 0.001f)
			{
				_autoScroll = false;
			}
			refreshScroll ();
		}
	}

	public float decalX
	{
		set {
			// Stores world units as texture-offset units; the getter divides back, so reading
			// after clamping returns the clamped position in world units.
			_decalX = value * _xFactor;
			restrictBorders ();
		}
		get {
			return _decalX / _xFactor;
		}
	}

	public float maxScroll {
		set {
			float textureWidthToCamera 	= textureFront.tiling.x * (CameraUI.width / textureFront.width);
			// The range is the content width plus a 130-unit margin, minus one camera width, in
			// texture-offset units; with a camera width of 1000 and value 3600 it is 2.73 times
			// textureWidthToCamera.
			_maxLeft		=  textureWidthToCamera * ((value + 30f + 100f) / CameraUI.width - 1f);
		}
	}

	public float factor {
		get {
			// 0 at the left border and 1 at _maxLeft; this is the position on each gradient.
			return _decalX / _maxLeft;
		}
	}

	public Color borderColor {
		get {
			return gradientButton.Evaluate (factor);
		}
	}

	public Color backgroundColor {
		get {
			return gradientFront.Evaluate (factor);
		}
	}

	// main routine 
	public void refreshScroll ()
	{
		restrictBorders ();
		applyColor ();
		if (onScroll != null) {
			onScroll ();
		}
	}
	
	// stop scroll
	public void stopScroll() {
		_autoScroll = false;
	}

	// test if decalX is in borders
	void restrictBorders ()
	{
		// Reaching either border also ends momentum.
		if (_decalX < 0)
		{
			_autoScroll		= false;
			_decalX 		= 0;
		}
		else if (_decalX >= _maxLeft)
		{
			_autoScroll		= false;
			_decalX 		= _maxLeft;
		}
		// Only the fractional part is used as offset, since the tiled texture repeats every whole
		// unit.
		textureFront.offset = new Vector2(_decalX % 1f, 0f);
	}

	// apply color with gradient
	void applyColor ()
	{
		float factor	= this.factor;
		textureBack.color 	= gradientBack.Evaluate (factor);
		textureFront.color 	= gradientFront.Evaluate (factor);
	}
}
