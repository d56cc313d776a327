/*
 * Fades a full-screen texture by moving a factor from one value to another over time, where 1 is
 * opaque and 0 is transparent; an AnimationCurve maps the factor to alpha. Calling fade starts a
 * run that Update advances each frame after an optional delay. At the end it invokes onFinish, and
 * it deactivates the object if the run ended transparent.
 */
using UnityEngine;

public class Fader : MonoBehaviour
{
	#region Delegates
	public delegate void onFinishDelegate();
	#endregion
	
	#region Attributes
	public float duration = 1.0f;
	public AnimationCurve alphaCurve = AnimationCurve.Linear(0, 0, 1, 1);
	public bool timeScaleReactive = true;
	
	public onFinishDelegate onFinish;
	
	private TextureUI _texture;
	private bool _running		= false;
	private float _f			= 0f;
	private float _time			= 0f;
	private float _from			= 0f;
	private float _to			= 1.0f;
	private float _delay		= 0f;
	
	private static Fader _instance;
	#endregion
	
	#region Properties
	public static Fader Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<Fader>();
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
		setTransparent();
		gameObject.SetActive(false);
	}
	
	private void Update()
	{
		if (!_running) return;
		
		if (_delay > 0)
		{
			// The delay uses the same clock as the fade, so with timeScaleReactive off, a paused
			// timeScale does not stall it.
			_delay -= timeScaleReactive ? Time.deltaTime : Time.unscaledDeltaTime;
			return;
		}
		
		_time -= timeScaleReactive ? Time.deltaTime : Time.unscaledDeltaTime;
		// Progress is the elapsed share of duration. With a one-second duration and 0.25 s gone,
		// _time is 0.75, so a fade from 0 to 1 gives 0.25.
		_f = Mathf.Lerp(_from, _to, 1.0f - Mathf.Clamp01(_time / duration));
		applyFade(_f);
		
		if (_time <= 0)
		{
			_time = 0f;
			_running = false;
			if (onFinish != null) onFinish.Invoke();
			// onFinish runs before this check, so it still sees the object active.
			if (isTransparent())
			{
				gameObject.SetActive(false);
			}
		}
	}
	#endregion
	#region Mine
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
	
	public void fadeIn()
	{
		fade(0f, 1f);
	}
	public void fadeOut()
	{
		fade(1f, 0f);
	}
	public void fade(float from, float to, float duration = 0, float delay = 0)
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
			
		// A zero or negative duration falls back to the inspector value.
		if (duration <= 0)
		{
			duration = this.duration;
		}
		
		gameObject.SetActive(true);
		_from = Mathf.Clamp01(from);
		_to = Mathf.Clamp01(to);
		_time = duration;
		_delay = delay;
		_running = true;
	}
	
	public void setOpaque()
	{
		factor = 1.0f;
	}
	public void setTransparent()
	{
		factor = 0f;
	}
	
	public bool isRunning()
	{
		return _running;
	}
	public bool isOpaque()
	{
		return (_f == 1.0f);
	}
	public bool isTransparent()
	{
		return (_f == 0f);
	}
	
	private void applyFade(float f)
	{
		_texture.alpha = alphaCurve.Evaluate(f);
	}
	#endregion
	#endregion
}
