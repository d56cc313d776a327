using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's sounds and music, played through SoundEventManager. Sounds play only while
/// PrefManager.soundEnabled and music only while PrefManager.musicEnabled; a sound's callback
/// runs when it ends, or at once when it is not played.
/// </summary>
public class SoundManager : MonoBehaviour {

	public AudioClip menuBack;
	public AudioClip menuButton;
	public AudioClip menuCash;
	public AudioClip menuFront;
	public AudioClip menuIn;
	public AudioClip menuOut;
	public AudioClip menuPush;
	public AudioClip musicMenus;
	public AudioClip musicGame;
	public AudioClip gameAmbiance;
	public AudioClip jingleNewItem;
	public AudioClip jingleVictory;
	public AudioClip jingleGameOver;
	public AudioClip orderIn;
	public AudioClip orderOut;
	public AudioClip orderWrong;
	public AudioClip shopBuy;
	public AudioClip shopUpgrade;
	public AudioClip timerEnd;
	public AudioClip[] starSounds;

	// The sounds playing and the music looping, by clip.
	Dictionary<AudioClip, List<AudioClipConfig>> sounds = new Dictionary<AudioClip, List<AudioClipConfig>> ();
	Dictionary<AudioClip, AudioClipConfig> musics = new Dictionary<AudioClip, AudioClipConfig> ();

	static SoundManager _instance;
	public static SoundManager Instance {
		get {
			if (_instance == null) _instance = FindObjectOfType<SoundManager>();
			return _instance;
		}
	}

	/// <summary>
	/// One instance is kept across scenes, so the music it started goes on and can be stopped.
	/// </summary>
	void Awake () {
		if (_instance != null && _instance != this) {
			Destroy (this);
			return;
		}
		_instance = this;
		if (transform.parent == null) DontDestroyOnLoad (this);
	}

	SoundEventManager player {
		get {
			if (SoundEventManager.I == null) gameObject.AddComponent<SoundEventManager> ();
			return SoundEventManager.I;
		}
	}

	static AudioClipConfig config (AudioClip clip) {
		AudioClipConfig cfg = new AudioClipConfig ();
		cfg.Clip = clip;
		cfg.preferenceVolumeScaler = new ScriptFieldPlayerPreferenceFloat ();
		return cfg;
	}

	public bool gameMusicIsPlaying {
		get { return musicGame != null && musics.ContainsKey (musicGame); }
	}

	public void PlaySound (AudioClip clip, float delay = 0) {
		PlaySound (clip, null, delay);
	}

	public void PlaySound (AudioClip clip, Action onFinish, float delay = 0) {
		if (onFinish == null) onFinish = delegate {};
		if (clip == null || !PrefManager.soundEnabled) {
			onFinish ();
			return;
		}
		AudioClipConfig cfg = config (clip);
		if (!sounds.ContainsKey (clip)) sounds [clip] = new List<AudioClipConfig> ();
		sounds [clip].Add (cfg);
		player.Play (cfg, delegate {
			sounds [clip].Remove (cfg);
			onFinish ();
		}, delay);
	}

	public void StopSound (AudioClip clip) {
		if (clip == null || !sounds.ContainsKey (clip)) return;
		foreach (AudioClipConfig cfg in sounds [clip].ToArray ()) cfg.Stop ();
	}

	/// <summary>
	/// Loops clip, its volume rising over fade seconds; a music already playing goes on.
	/// </summary>
	public void PlayMusic (AudioClip clip, float fade = 1f) {
		if (clip == null || !PrefManager.musicEnabled || musics.ContainsKey (clip)) return;
		AudioClipConfig cfg = config (clip);
		cfg.fadeInTime = fade / clip.length;
		musics [clip] = cfg;
		player.PlayLoop (cfg);
	}

	/// <summary>
	/// Stops the music, its volume falling over fade seconds.
	/// </summary>
	public void StopMusic (AudioClip clip, float fade) {
		if (clip == null || !musics.ContainsKey (clip)) return;
		AudioClipConfig cfg = musics [clip];
		musics.Remove (clip);
		// SoundEventManager takes the point of the clip where the fade starts, 1 being its end.
		player.StopLoop (cfg, 1 - fade / clip.length);
	}
}
