/*
 * Drives a shader-based screen transition with the "Unlit/Transparent Colored Cutout" shader. Two
 * curves feed the material's _Cutoff and _Alpha, and a flag feeds _Inverted. Its factor runs the
 * opposite way from Fader: 0 is opaque and 1 is transparent. A fade run counts _time down after an
 * optional delay, invokes onFinish at the end, and deactivates the object if it ended transparent.
 * Stages read isTransparent in their callbacks to tell a finished reveal from a finished cover.
 */
using UnityEngine;

public class ToonFader : MonoBehaviour
{
	#region Delegates
	public delegate void onFinishDelegate();
	#endregion
	
	#region Attributes
	public float duration = 1.0f;
	public AnimationCurve fadeCurve = AnimationCurve.Linear(0, 0, 1, 1);
	public AnimationCurve alphaCurve = AnimationCurve.Linear(0, 0, 1, 1);
	public bool timeScaleReactive = true;
	
	public onFinishDelegate onFinish;
	
	private TextureUI _texture;
	private bool _running		= false;
	private bool _inverted		= false;
	private float _f			= 0f;
	private float _time			= 0f;
	private float _duration		= 0f;
	private float _from			= 0f;
	private float _to			= 1.0f;
	private float _delay		= 0f;
	
	private static ToonFader _instance;
	#endregion
	
	#region Properties
	public static ToonFader Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<ToonFader>();
			}
			return _instance;
		}
	}
	#endregion
	
	#region Methods
	#region Unity
	private void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
		_texture = GetComponent<TextureUI>();
		_texture.shader = Shader.Find ("Unlit/Transparent Colored Cutout");
		gameObject.SetActive(false);
	}
	
	private void Update()
	{
		if (!_running) return;
		
		if (_delay > 0)
		{
			_delay -= timeScaleReactive ? Time.deltaTime : Time.unscaledDeltaTime;
			return;
		}
		
		_time -= timeScaleReactive ? Time.deltaTime : Time.unscaledDeltaTime;
		// The factor moves from _to toward _from as _time drops. fadeIn (0 to 1) starts at 1,
		// transparent, and ends at 0, covering the screen; fadeOut goes from 0 to 1.
		_f = Mathf.Lerp(_from, _to, Mathf.Clamp01(_time / _duration));
		applyFade(_f);
		
		if (_time <= 0)
		{
			_time = 0f;
			_running = false;
			if (onFinish != null) onFinish.Invoke();
			if (isTransparent())
			{
				gameObject.SetActive(false);
			}
		}
	}
	#endregion
	#region Mine
	public bool inverted
	{
		get
		{
			return _inverted;
		}
		set
		{
			if (_inverted == value) return;
			
			_inverted = value;
			// The value is pushed to the material only when it changes, so repeated fades with the
			// same flag skip the material call.
			_texture.renderer.material.SetInt("_Inverted", value ? 1 : 0);
		}
	}
	
	public float factor
	{
		get
		{
			return _f;
		}
		set
		{
			_f = Mathf.Clamp01(value);
			applyFade(_f);
		}
	}
	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			gameObject.SetActive(value);
		}
	}
	
	public void show()
	{
		gameObject.SetActive(true);
	}
	public void hide()
	{
		gameObject.SetActive(false);
	}
	
	public void fadeIn(bool inverted = false)
	{
		fade(0f, 1f, 0f, 0f, inverted);
	}
	public void fadeOut(bool inverted = false)
	{
		fade(1f, 0f, 0f, 0f, inverted);
	}
	public void fade(float from, float to, float duration = 0, float delay = 0, bool inverted = false)
	{
		gameObject.SetActive(true);
		
		if (from >= 1.0f)
		{
			setOpaque();
		}
		if (from <= 0f)
		{
			setTransparent();
		}
			
		// When _texture is unset, applyFade may run Awake, which deactivates the object, so the
		// object is activated again here.
		gameObject.SetActive(true);
		this.inverted = inverted;
		_from = Mathf.Clamp01(from);
		_to = Mathf.Clamp01(to);
		// A zero or negative duration uses the inspector value. _duration keeps the chosen length
		// for the ratio in Update.
		_duration = (duration <= 0) ? this.duration : duration;
		_time = _duration;
		_delay = delay;
		_running = true;
	}
	
	public void setOpaque()
	{
		factor = 0f;
	}
	public void setTransparent()
	{
		factor = 1.0f;
	}
	
	public bool isRunning()
	{
		return _running;
	}
	public bool isOpaque()
	{
		return (_f == 0f);
	}
	public bool isTransparent()
	{
		return (_f == 1.0f);
	}
	
	private void applyFade(float f)
	{
		if (_texture == null)
		{
			Awake(); // a cause des pbs de défimition avant l'appel d'awake()
		}
		_texture.renderer.material.SetFloat("_Cutoff", fadeCurve.Evaluate(f));
		_texture.renderer.material.SetFloat("_Alpha", alphaCurve.Evaluate(f));
	}
	#endregion
	#endregion
}
