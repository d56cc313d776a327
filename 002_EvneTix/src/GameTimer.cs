/*
 * A single clock object whose Update takes frame time off while running and unpaused. The running
 * flag drops before onTimerEnds is invoked, so the callback fires once per start.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The day's clock: counts down from start(time) while the game is not paused, shows m:ss and
/// calls onTimerEnds when it reaches 0.
/// </summary>
public class GameTimer : MonoBehaviour {

	public delegate void onTimerEndsDelegate();
	public onTimerEndsDelegate onTimerEnds;

	public Text label;

	private float _time = 0f;
	private bool _running = false;

	static GameTimer _instance;
	public static GameTimer Instance {
		get {
			if (_instance == null) _instance = FindObjectOfType<GameTimer>();
			return _instance;
		}
	}

	void Awake () {
		if (_instance == null) _instance = this;
	}

	void Update () {
		// A paused game freezes the countdown but leaves it running, so it goes on by itself after
		// the pause.
		if (!_running || GameUI.paused) return;

		// Clamped at zero, so the label never shows a negative time.
		_time = Mathf.Max (0f, _time - Time.deltaTime);
		refresh ();

		if (_time <= 0f) {
			_running = false;
			if (onTimerEnds != null) onTimerEnds ();
		}
	}

	public void setTimer (float time) {
		_time = time;
		refresh ();
	}

	public void start (float time) {
		setTimer (time);
		_running = true;
	}

	public void stop () {
		_running = false;
	}

	public void resume () {
		_running = true;
	}

	/// <summary>
	/// Only changes the time: after the timer has ended or been stopped, resume is also needed.
	/// </summary>
	public void addTime (float time) {
		setTimer (_time + time);
	}

	private void refresh () {
		// Rounds up, so 0.2 seconds left shows 0:01 and 75 seconds shows 1:15.
		int seconds = Mathf.CeilToInt (_time);
		label.text = (seconds / 60) + ":" + (seconds % 60).ToString ("00");
	}
}
