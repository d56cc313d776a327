using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The time a customer waits for an order: counts totalTime down once shown, its bar following
/// the share left, and calls onTimerOut when it runs out. stop() keeps whether it was running, so
/// resume() after a pause restarts only a timer that was counting.
/// </summary>
public class OrderTimer : MonoBehaviour {

	public delegate void onTimerOutDelegate();
	public onTimerOutDelegate onTimerOut;

	public Image bar;
	public TweenControllerUI anim;
	public float totalTime = 0f;

	private float _time = 0f;
	private bool _running = false;
	private bool _resumable = false;

	public float time {
		get { return _time; }
	}

	public float factor {
		get { return totalTime > 0 ? _time / totalTime : 0f; }
	}

	public bool isRunning () {
		return _running;
	}

	public void show () {
		gameObject.SetActive (true);
		_time = totalTime;
		_running = true;
		bar.fillAmount = 1f;
		anim.setToStart ();
		anim.playForward ();
	}

	public void stop () {
		_resumable = _running;
		_running = false;
	}

	public void resume () {
		_running = _resumable;
	}

	void Update () {
		if (!_running || GameUI.paused) return;

		_time = Mathf.Max (0f, _time - Time.deltaTime);
		bar.fillAmount = factor;

		if (_time <= 0f) {
			_running = false;
			_resumable = false;
			if (onTimerOut != null) onTimerOut ();
		}
	}
}
