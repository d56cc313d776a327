/*
 * Base for time-driven tweens. Update counts the remaining time down, turns it into a 0 to 1
 * factor and passes it to the subclass's applyFactor. The play methods set the direction and time
 * and enable the component so that Update runs. On finishing, None disables the component and
 * raises onFinish and onFinishId, while Loop and PingPong refill the time and keep going.
 */
using UnityEngine;

public abstract class TweenUI : MonoBehaviour
{
	public enum Behavior
	{
		None,
		Loop,
		PingPong,
	}

	public bool				playOnAwake				= true;
	public float			duration				= 1.0f;
	public float			delay					= 0.0f;
	public bool				TimeScaleReactive		= true;

	[HideInInspector]
	public float			multiply				= 1.0f;
	public Behavior			behavior				= Behavior.None;
	/// <summary>
	/// 1 plays from start to end and -1 the reverse; Update flips the factor only for 1.
	/// </summary>
	protected int			_dir					= 1;
	[HideInInspector]
	public int				id						= 0;

	protected bool			_running;
	protected bool			_paused;
	protected float			_delay;
	protected float			_f;
	protected float			_time;

	public delegate void onFinishDelegate();
	public delegate void onFinishIdDelegate(int id);
	public delegate void onChangeDelegate();
	public delegate void onLoopDelegate();
	public delegate void onPingpongDelegate();

	public onFinishDelegate		onFinish;
	public onFinishIdDelegate	onFinishId;
	public onChangeDelegate		onChange;
	public onLoopDelegate		onLoop;
	public onPingpongDelegate	onPingpong;

	//-------------------------------------------------------------------------

	protected abstract void applyFactor();

	//-------------------------------------------------------------------------

	public virtual void Awake()
	{
		if(playOnAwake)
		{
			playForward();
		}
		else
		{
			// A disabled component gets no Update calls, so the tween waits until a play call
			// enables it.
			this.enabled = false;
		}
	}

	//-------------------------------------------------------------------------

	public virtual void Update()
	{
		if(!_running || _paused)
		{
			return;
		}

		// The delay uses up whole frames: the frame that empties it does not advance _time.
		if(_delay > 0f)
		{
			_delay -= TimeScaleReactive ? Time.deltaTime : Time.unscaledDeltaTime;
			return;
		}

		_time -= TimeScaleReactive ? Time.deltaTime : Time.unscaledDeltaTime;

		// Example: with duration 2 playing forward, after 0.5 s _time is 1.5 and _f is 0.75, which
		// the flip turns into 0.25.
		_f = _time / duration;

		if(_dir > 0)
		{
			_f = 1f-_f;
		}

		_f = Mathf.Clamp01(_f);

		applyFactor();

		//callback
		if(onChange != null)
		{
			onChange.Invoke();
		}

		if(_time <= 0f)
		{
			switch(behavior)
			{
				case Behavior.None:
				default:
					_time = 0;
					_running = false;
					this.enabled = false;

					//callback
					if(onFinish != null)
					{
						onFinish.Invoke();
					}
					if(onFinishId != null)
					{
						onFinishId.Invoke(id);
					}
					break;
				case Behavior.Loop:
					// Adding instead of assigning keeps the overshoot past zero, so the timing
					// does not drift across loops.
					_time += duration;

					//callback
					if(onLoop != null)
					{
						onLoop.Invoke();
					}
					break;
				case Behavior.PingPong:
					_time += duration;
					_dir *= -1;

					//callback
					if(onPingpong != null)
					{
						onPingpong.Invoke();
					}
					break;
			}
		}
	}

	//-------------------------------------------------------------------------

	public float factor
	{
		// Setting the factor applies it at once even while stopped, which is how setToStart and
		// setToEnd snap the target.
		set															{ _f = Mathf.Clamp01(value); applyFactor(); }
		get															{ return _f; }
	}

	//-------------------------------------------------------------------------

	public virtual void playForward()
	{
		if(_dir < 0 && _time > 0)
		{
			// Mirroring the remaining time keeps the factor in place when reversing: backward with
			// 0.5 s of 2 left gives _f 0.25, and forward with 1.5 s left also gives 0.25.
			_time = duration - _time;
		}
		else if(_time == 0)
		{
			// A finished or reset tween starts over with the full duration and its delay, while
			// one already moving forward keeps its time.
			_time = duration;
			_delay = delay;
		}

		this.enabled = true;
		_dir = 1;
		_running = true;
		_paused = false;
	}

	public virtual void playBackward()
	{
		if(_dir > 0 && _time > 0)
		{
			_time = duration - _time;
		}
		else if(_time == 0)
		{
			_time = duration;
			_delay = delay;
		}

		this.enabled = true;
		_dir = -1;
		_running = true;
		_paused = false;
	}

	//-------------------------------------------------------------------------

	public virtual void revert()
	{
		_dir *= -1;
		_f	  = 1f - _f;
	}

	//-------------------------------------------------------------------------

	public virtual void stop()
	{
		_running = false;
		_paused = false;
		this.enabled = false;
	}

	public virtual void pause()
	{
		if(!isRunning())
		{
			return;
		}

		_paused = true;
	}

	public virtual void resume()
	{
		if(!isPaused())
		{
			return;
		}

		_paused = false;
	}

	//-------------------------------------------------------------------------

	public void setToStart()
	{
		// Zeroing the time also makes the next play start over with the full duration and delay.
		_time = 0;
		factor = 0;
	}

	public void setToEnd()
	{
		_time = 0;
		factor = 1;
	}

	//-------------------------------------------------------------------------

	public bool isRunning()
	{
		// Because enabled is also required, disabling the component from outside counts as not
		// running.
		return _running && this.enabled;
	}

	public bool isPaused()
	{
		return _paused && isRunning();
	}
}
