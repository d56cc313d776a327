/*
 * Drives a set of UI tweens as one unit and reports when they have all finished. In automatic mode
 * it gathers every TweenUI on the same GameObject and counts their finish callbacks, raising
 * onFinish once the count reaches the tween count. In group mode it uses the inspector groups in
 * animations, tags each tween with its group index and keeps one counter per group. The int and
 * string overloads act on one group and do nothing in automatic mode. The parameterless stop,
 * pause, resume and isRunning cover every group in group mode, while the parameterless play and
 * setTo methods then do nothing.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class TweenControllerUI : MonoBehaviour
{
	/// <summary>
	/// Number of tweens that have finished since the last play or stop in automatic mode.
	/// </summary>
	private int				_finished;
	/// <summary>
	/// Per-group finish counts, indexed the same way as animations; allocated only in group mode.
	/// </summary>
	private int[]			_animsFinished;
	private TweenUI[]		_tweens;
	public TweenGroup[]		animations;
	/// <summary>
	/// Awake reads this to pick the mode, so changing it afterwards leaves the other mode's lists
	/// and counters unbuilt.
	/// </summary>
	public bool				automaticController = true;

	public delegate void onFinishDelegate();
	public delegate void onAnimIdFinishDelegate(int id);
	public delegate void onAnimNameFinishDelegate(string name);

	public onFinishDelegate			onFinish;
	public onAnimIdFinishDelegate	onAnimationIdFinish;
	public onAnimNameFinishDelegate	onAnimationNameFinish;

	//-------------------------------------------------------------------------

	void Awake()
	{
		_finished = 0;

		if(automaticController)
		{
			_tweens = GetComponents<TweenUI>();

			foreach(TweenUI tween in _tweens)
			{
				// Each tween's finish raises the shared counter, but a tween set to Loop or
				// PingPong never reports finish, so onFinish then never fires.
				tween.onFinish += onTweensFinish;
			}
		}
		else
		{
			for(int i = 0; i < animations.Length; ++i)
			{
				foreach(TweenUI tween in animations[i].tweens)
				{
					// The tween reports this index through onFinishId, which tells
					// onAnimationFinish which group's counter to raise.
					tween.id = i;
					tween.onFinishId += onAnimationFinish;
				}
			}

			_animsFinished = new int[animations.Length];
		}
	}

	//-------------------------------------------------------------------------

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

	//-------------------------------------------------------------------------

	public void playForward()
	{
		if(!automaticController)
		{
			return;
		}

		_finished = 0;

		foreach(TweenUI tween in _tweens)
		{
			tween.playForward();
		}
	}

	public void playForward(string animationName)
	{
		if(automaticController)
		{
			return;
		}

		// An unknown name maps to -1, which the int overload rejects, so nothing plays.
		playForward(getAnimationId(animationName));
	}

	public void playForward(int animationId)
	{
		if(automaticController || animationId < 0 || animationId >= animations.Length)
		{
			return;
		}

		// Resetting the group's count makes a restart wait for all of its tweens again, instead of
		// counting finishes left over from an interrupted run.
		_animsFinished[animationId] = 0;

		foreach(TweenUI tween in animations[animationId].tweens)
		{
			tween.playForward();
		}
	}

	//-------------------------------------------------------------------------

	public void playBackward()
	{
		if(!automaticController)
		{
			return;
		}

		_finished = 0;

		foreach(TweenUI tween in _tweens)
		{
			tween.playBackward();
		}
	}

	public void playBackward(string animationName)
	{
		playBackward(getAnimationId(animationName));
	}

	public void playBackward(int animationId)
	{
		if(automaticController || animationId < 0 || animationId >= animations.Length)
		{
			return;
		}

		_animsFinished[animationId] = 0;

		foreach(TweenUI tween in animations[animationId].tweens)
		{
			tween.playBackward();
		}
	}

	//-------------------------------------------------------------------------

	public void stop()
	{
		if(automaticController)
		{
			_finished = 0;

			foreach(TweenUI tween in _tweens)
			{
				tween.stop();
			}
		}
		else
		{
			for(int i = 0; i < animations.Length; ++i)
			{
				stop(i);
			}
		}
	}

	public void stop(string animationName)
	{
		stop(getAnimationId(animationName));
	}

	public void stop(int animationId)
	{
		if(automaticController || animationId < 0 || animationId >= animations.Length)
		{
			return;
		}

		_animsFinished[animationId] = 0;

		foreach(TweenUI tween in animations[animationId].tweens)
		{
			tween.stop();
		}
	}

	//-------------------------------------------------------------------------

	public void pause()
	{
		if(automaticController)
		{
			foreach(TweenUI tween in _tweens)
			{
				tween.pause();
			}
		}
		else
		{
			for(int i = 0; i < animations.Length; ++i)
			{
				pause(i);
			}
		}
	}

	public void pause(string animationName)
	{
		pause(getAnimationId(animationName));
	}

	public void pause(int animationId)
	{
		if(automaticController || animationId < 0 || animationId >= animations.Length)
		{
			return;
		}

		foreach(TweenUI tween in animations[animationId].tweens)
		{
			tween.pause();
		}
	}

	//-------------------------------------------------------------------------

	public void resume()
	{
		if(automaticController)
		{
			foreach(TweenUI tween in _tweens)
			{
				tween.resume();
			}
		}
		else
		{
			for(int i = 0; i < animations.Length; ++i)
			{
				resume(i);
			}
		}
	}

	public void resume(string animationName)
	{
		resume(getAnimationId(animationName));
	}

	public void resume(int animationId)
	{
		if(automaticController || animationId < 0 || animationId >= animations.Length)
		{
			return;
		}

		foreach(TweenUI tween in animations[animationId].tweens)
		{
			tween.resume();
		}
	}

	//-------------------------------------------------------------------------

	public void setToStart()
	{
		// _tweens is only filled in automatic mode, so in group mode this does nothing.
		if(!automaticController)
		{
			return;
		}

		foreach(TweenUI tween in _tweens)
		{
			tween.setToStart();
		}
	}

	public void setToStart(string animationName)
	{
		setToStart(getAnimationId(animationName));
	}

	public void setToStart(int animationId)
	{
		if(automaticController || animationId < 0 || animationId >= animations.Length)
		{
			return;
		}

		foreach(TweenUI tween in animations[animationId].tweens)
		{
			tween.setToStart();
		}
	}

	//-------------------------------------------------------------------------

	public void setToEnd()
	{
		if(!automaticController)
		{
			return;
		}

		foreach(TweenUI tween in _tweens)
		{
			tween.setToEnd();
		}
	}

	public void setToEnd(string animationName)
	{
		setToEnd(getAnimationId(animationName));
	}

	public void setToEnd(int animationId)
	{
		if(automaticController || animationId < 0 || animationId >= animations.Length)
		{
			return;
		}

		foreach(TweenUI tween in animations[animationId].tweens)
		{
			tween.setToEnd();
		}
	}

	//-------------------------------------------------------------------------

	public bool isRunning()
	{
		// Reports true as soon as any single tween is still running; in group mode, any group's.
		if(!automaticController)
		{
			for(int i = 0; i < animations.Length; ++i)
			{
				if(isRunning(i))
				{
					return true;
				}
			}

			return false;
		}

		foreach(TweenUI tween in _tweens)
		{
			if(tween.isRunning())
			{
				return true;
			}
		}

		return false;
	}

	public bool isRunning(string animationName)
	{
		return isRunning(getAnimationId(animationName));
	}

	public bool isRunning(int animationId)
	{
		if(automaticController || animationId < 0 || animationId >= animations.Length)
		{
			return false;
		}

		foreach(TweenUI tween in animations[animationId].tweens)
		{
			if(tween.isRunning())
			{
				return true;
			}
		}

		return false;
	}

	//-------------------------------------------------------------------------

	private void onTweensFinish()
	{
		_finished++;

		// Example: with three tweens, the third finish makes the count equal the length, fires
		// onFinish and resets the count to zero for the next run.
		if(_finished == _tweens.Length)
		{
			_finished = 0;

			if(onFinish != null)
			{
				onFinish.Invoke();
			}
		}
	}

	private void onAnimationFinish(int id)
	{
		_animsFinished[id]++;

		// A group is complete when its count reaches its tween count, and the id callback fires
		// before the name callback.
		if(_animsFinished[id] == animations[id].tweens.Length)
		{
			_animsFinished[id] = 0;

			if(onAnimationIdFinish != null)
			{
				onAnimationIdFinish.Invoke(id);
			}

			if(onAnimationNameFinish != null)
			{
				onAnimationNameFinish.Invoke(animations[id].name);
			}
		}
	}

	//-------------------------------------------------------------------------
	// Returns -1 if not found

	private int getAnimationId(string name)
	{
		// Names are compared exactly, and the first group with a matching name wins.
		for(int i = 0; i < animations.Length; ++i)
		{
			if(string.Equals(animations[i].name, name))
			{
				return i;
			}
		}

		return -1;
	}
}
