/*
 * Plays configured audio clips through a pool of AudioSource components and drives each playback's
 * pitch and volume frame by frame from a coroutine. AudioClipConfig holds the settings for one
 * sound together with the live state of its current playback: progress, a playing flag, and stop
 * and fade-out flags. Two simultaneous plays of the same config therefore share that state, and
 * PlayMulti avoids this by playing a duplicate. SoundEventManager is a scene singleton that
 * resolves RefAudioClip names to configs, pops a free AudioSource or adds one to its own
 * GameObject, and pushes the source back when the coroutine calls the finish callback. Looping
 * sounds repeat until StopLoop clears the loop flag, after which the coroutine fades out and stops
 * the source.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Name key that findcfg looks up against AudioClipConfig.username; references with the same
/// username resolve to the same config.
/// </summary>
[System.Serializable]
public class RefAudioClip
{
	public string username;
}

/// <summary>
/// The Coplay and CoplayLoop coroutines write progress and flags into these fields, and StopLoop
/// reaches a running playback only through them.
/// </summary>
[System.Serializable]
public class AudioClipConfig
{
	public enum PitchMode
	{
		NoPitch,
		ForcePitch,
		RandPitch,
	}

	/// <summary>
	/// Constant multiplier on the volume, applied on top of the fade ramps and the preference
	/// scaler.
	/// </summary>
	public float globalMulVolume = 1;
	/// <summary>
	/// fadeInTime and fadeOutTime are fractions of the sound's length, not seconds. Volume ramps up
	/// over [0, fadeInTime) and down over (fadeOutTime, 1].
	/// </summary>
	public float fadeInTime;
	public float fadeOutTime = 1;
	public ScriptFieldPlayerPreferenceFloat preferenceVolumeScaler=null;

	public AudioClip clip;

	/// <summary>
	/// Minimum spacing in seconds between PlayLocked starts. dontPlayLockedBefore holds the
	/// earliest allowed start; it begins at float.MinValue, so the first call always passes.
	/// </summary>
	public float lockedTime = 0.05f;
	public float dontPlayLockedBefore = float.MinValue;

	public ResRef clipRes;

	public string username;

	/// <summary>
	/// With RandPitch the pitch is 1 plus a random value in this range, so -0.1..0.1 gives
	/// 0.9..1.1.
	/// </summary>
	public float minRandomPitchAmplitude;
	public float maxRandomPitchAmplitude;
	public float forcePitch;

	/// <summary>
	/// Pitch drawn for the current RandPitch playback; length divides the clip length by it.
	/// </summary>
	public float currentPitch;

	public PitchMode pitchMode;

	/// <summary>
	/// Set only by Play outside play mode, where no component runs the coroutine, so that Stop can
	/// step it by hand.
	/// </summary>
	public System.Collections.IEnumerator currentCoroutine;

	public AudioClipConfig()
	{
	}

	/// <summary>
	/// Copies the settings and current pitch, but not lockedTime, the lock time or the playback
	/// state. It appends " (copy)" to the name, which keeps the copy from clashing with its source
	/// in findcfg's name table.
	/// </summary>
	public AudioClipConfig(AudioClipConfig c)
	{
		pitchMode = c.pitchMode;
		globalMulVolume = c.globalMulVolume;
		fadeInTime = c.fadeInTime;
		fadeOutTime = c.fadeOutTime;
		minRandomPitchAmplitude = c.minRandomPitchAmplitude;
		maxRandomPitchAmplitude = c.maxRandomPitchAmplitude;
		forcePitch = c.forcePitch;
		currentPitch = c.currentPitch;
		preferenceVolumeScaler = c.preferenceVolumeScaler;
		clip = c.clip;
		clipRes = c.clipRes;
		username = c.username + " (copy)";
	}

	public AudioClip Clip
	{
		get
		{
			// In play mode the clip is loaded once through ResLoader and cached in the field. In
			// the editor an unassigned clip is loaded through Resources on each read and is not
			// cached.
			if (Application.isPlaying)
			{
				if (!clip)
				{
					clip = ResLoader.I.Get<AudioClip>(clipRes.res);
				}
				return clip;
			}
			if (clip)
				return clip;
			return Resources.Load<AudioClip>(clipRes.res);
		}
		set
		{
			clip = value;
		}
	}

	/// <summary>
	/// Playback duration in seconds after pitch: a 2 s clip at pitch 2 lasts 1 s. RandPitch uses
	/// currentPitch, which is set when playback starts; the result is 0 when no clip resolves.
	/// </summary>
	public float length
	{
		get
		{
			if (!Clip) return 0;
			float l = Clip.length;
			if (pitchMode == PitchMode.ForcePitch)
				return l / forcePitch;
			if (pitchMode == PitchMode.NoPitch)
				return l;
			return l / currentPitch;
		}
	}

	/// <summary>
	/// Gives a linear ramp from 0 below fadeInTime, a linear ramp down to 0 above fadeOutTime, and
	/// a flat level in between. The result is scaled by globalMulVolume and by the preference
	/// value, or by 1 when that value is absent. With multiplier 1, fadeInTime 0.1 and fadeOutTime
	/// 0.9, percent 0.05 and percent 0.95 both give 0.5.
	/// </summary>
	public float volume(float percent,float fadeInTime,float fadeOutTime)
	{
		var scaler = preferenceVolumeScaler.f != null ? preferenceVolumeScaler.f.val : 1.0f;
		if (percent < fadeInTime)
		{
			return globalMulVolume * percent / fadeInTime * scaler;
		}
		else if (percent > fadeOutTime)
			return globalMulVolume * (1 - (percent - fadeOutTime) / (1 - fadeOutTime)) * scaler;
		else
			return globalMulVolume * scaler;
	}

	public float volume(float percent)
	{
		return volume(percent, fadeInTime, fadeOutTime);
	}

	/// <summary>
	/// Resets the playback state without touching any AudioSource.
	/// </summary>
	public void clean()
	{
		currentCoroutine = null;
		isPlaying_ = false;
		playPercent_ = 0;
	}

	/// <summary>
	/// Clears the playing flag, then steps the hand-driven coroutine so it can leave its playback
	/// loop and reach its ending, which stops the source and calls onFinish.
	/// </summary>
	public void Stop() {
		isPlaying_ = false;
		if (currentCoroutine != null) {
			currentCoroutine.MoveNext();
			currentCoroutine.MoveNext();
		}
	}

	/// <summary>
	/// In play mode the coroutine runs on the SoundEventManager attached to the source's
	/// GameObject, so the source must live on one; getAudioSource puts sources on the manager's own
	/// object. Outside play mode the coroutine is stored and advanced only to its first yield, with
	/// the delay dropped.
	/// </summary>
	public void Play(AudioSource audiosource, System.Action onFinish, float delay = 0)
	{
		if (Application.isPlaying)
		{
			var c = Coplay(audiosource, onFinish, delay);
			var comp = audiosource.GetComponent<SoundEventManager>();
			comp.StartCoroutine(c);
		}
		else
		{
			currentCoroutine = Coplay(audiosource, onFinish);
			currentCoroutine.MoveNext();

		}
	}

	public void PlayLoop(AudioSource audiosource, System.Action onFinish, float delay = 0, float starttime = 0)
	{
		var c = CoplayLoop(audiosource, onFinish, delay,starttime);
		var comp = audiosource.GetComponent<SoundEventManager>();
		comp.StartCoroutine(c);
	}

	/// <summary>
	/// Game time in play mode, or seconds since local midnight outside it.
	/// </summary>
	public float time
	{
		get
		{
			if (Application.isPlaying)
				return Time.time;
			return (float)System.DateTime.Now.TimeOfDay.TotalSeconds;
		}
	}

	float playPercent_ = 0;
	public float playPercent { get { return playPercent_; } }

	/// <summary>
	/// Position in seconds within the current pass of the clip: playPercent 2.25 with length 4
	/// gives 1.
	/// </summary>
	public float playedTime
	{
		get
		{
			return (playPercent % 1) * length;
		}
	}

	bool isPlaying_ = false;

	public bool isPlaying { get { return isPlaying_; } }


	/// <summary>
	/// Copy that PlayMulti plays so each simultaneous playback has its own state. username,
	/// lockedTime and the lock time are not copied, so the copy keeps the defaults.
	/// </summary>
	public AudioClipConfig dup()
	{
		AudioClipConfig ret = new AudioClipConfig();
		ret.Clip = Clip;
		ret.pitchMode = pitchMode;
		ret.minRandomPitchAmplitude = minRandomPitchAmplitude;
		ret.maxRandomPitchAmplitude = maxRandomPitchAmplitude;
		ret.forcePitch = forcePitch;
		ret.fadeInTime = fadeInTime;
		ret.fadeOutTime = fadeOutTime;
		ret.globalMulVolume = globalMulVolume;
		ret.preferenceVolumeScaler = preferenceVolumeScaler;
		ret.clipRes = clipRes;
		return ret;
	}

	/// <summary>
	/// One-shot coroutine that yields once per frame. It waits out the delay and plays until the
	/// source ends, isPlaying_ is cleared or stopped is set. If stopped was set it then fades out,
	/// and in every case it stops the source, clears isPlaying_ and calls onFinish.
	/// </summary>
	System.Collections.IEnumerator Coplay(AudioSource audiosource, System.Action onFinish, float delay = 0,float starttime=0)
	{
		// Cleared so that a stop request left over from an earlier playback does not end this one
		// at once.
		stopped = false;
		audiosource.clip = Clip;
		audiosource.loop = false;
		if (pitchMode == PitchMode.RandPitch)
		{
			currentPitch = 1 + Random.Range(minRandomPitchAmplitude, maxRandomPitchAmplitude);
			audiosource.pitch = currentPitch;
		}
		else if (pitchMode == PitchMode.ForcePitch)
		{
			audiosource.pitch = forcePitch;
		}
		else if (pitchMode == PitchMode.NoPitch)
		{
			audiosource.pitch = 1;
		}


		isPlaying_ = true;

		// starttime counts toward the delay. With delay 2 and starttime 0.5 it waits 1.5 s and
		// starts at clip time 0; with delay 1 and starttime 3 it starts at once at clip time 2.
		float t0 = time - starttime;
		while (time - t0 < delay)
			yield return 1;

		float startTime = time;

		audiosource.time = Mathf.Max(0, starttime - delay);
		audiosource.Play();

		float percent = 0;
		while (audiosource.isPlaying && isPlaying_ && !stopped)
		{
			// Progress is a fraction of the pitched length. Clamping it to fadeOutTime keeps the
			// natural tail at full volume, so a fade-out here comes only from a stop request.
			percent = (time - startTime) / length;
			playPercent_ = percent;
			audiosource.volume = volume(Mathf.Min(percent, fadeOutTime));
			yield return 1;
		}

		if (stopped)
		{
			// Without an explicit fade point the config's fadeOutTime is used, and the override
			// flag is consumed.
			if (!overridefadeout)
				fadeOutTimeOverrided = fadeOutTime;
			overridefadeout = false;
			startTime = time;

			// The fade lasts (1 - fadeOut) * length seconds and maps elapsed time onto progress
			// fadeOut..1. If playback is stopped mid fade-in, startTime moves back so the fade
			// begins at the volume already reached. For example, length 10, fadeOut 0.8, fadeIn
			// 0.2 and a stop at percent 0.1 (volume 0.5) place startTime 1 s into a 2 s fade,
			// where volume(0.9) is again 0.5.
			if (percent < fadeInTime)
			{
				startTime = time - (1 - fadeOutTimeOverrided) * length * (1 - percent / fadeInTime);
			}

			// With a fade point of 1 the fade lasts zero seconds and this loop is skipped, so the
			// sound stops at once; StopLoopNow relies on this.
			while ((time - startTime) < (1 - fadeOutTimeOverrided) * length)
			{
				percent = (time - startTime) / ((1 - fadeOutTimeOverrided) * length);
				percent = fadeOutTimeOverrided + (1 - fadeOutTimeOverrided) * percent;
				audiosource.volume = volume(percent, fadeInTime, fadeOutTimeOverrided);
				Debug.Log("audiosource.volume  = "+audiosource.volume+"percent = "+percent);
				yield return 1;
			}
		}

		audiosource.Stop();
		isPlaying_ = false;
		onFinish();
	}

	/// <summary>
	/// Flags shared by both coroutines and StopLoop. Because they live on the config, a stop
	/// reaches whichever playback is currently using it.
	/// </summary>
	bool inLoop = false;
	bool overridefadeout = false;
	float fadeOutTimeOverrided;
	bool stopped = false;

	/// <summary>
	/// Looping counterpart of Coplay: the source repeats until inLoop is cleared, then runs the
	/// same fade-out, and the source is stopped before onFinish is called.
	/// </summary>
	System.Collections.IEnumerator CoplayLoop(AudioSource audiosource, System.Action onFinish, float delay = 0,float starttime = 0)
	{
		inLoop = true;
		audiosource.loop = true;
		audiosource.clip = Clip;

		if (pitchMode == PitchMode.RandPitch)
		{
			currentPitch = 1 + Random.Range(minRandomPitchAmplitude, maxRandomPitchAmplitude);
			audiosource.pitch = currentPitch;
		}
		else if (pitchMode == PitchMode.ForcePitch)
		{
			audiosource.pitch = forcePitch;
		}
		else if (pitchMode == PitchMode.NoPitch)
		{
			audiosource.pitch = 1;
		}

		isPlaying_ = true;

		float t0 = time - starttime;
		playPercent_ = 0;

		while (time - t0 < delay)
			yield return 1;

		// Progress counts from the clip start, so starttime 3 on a 10 s clip begins at percent
		// 0.3. percent keeps growing past 1 across repeats, and playedTime folds it back with the
		// modulo.
		float startTime = time - starttime;

		audiosource.time = starttime;
		audiosource.Play();

		float percent = 0;
		while (inLoop)
		{
			percent = (time - startTime) / length;
			playPercent_ = percent;
			audiosource.volume = volume(Mathf.Min(percent, fadeOutTime));
			yield return 1;
		}

		if (!overridefadeout)
			fadeOutTimeOverrided = fadeOutTime;
		overridefadeout = false;
		startTime = time;

		if (percent < fadeInTime)
		{
			startTime = time - (1 - fadeOutTimeOverrided) * length * (1 - percent / fadeInTime);
		}

		while ((time - startTime) < (1 - fadeOutTimeOverrided) * length)
		{
			percent = (time - startTime) / ((1 - fadeOutTimeOverrided) * length);
			percent = fadeOutTimeOverrided + (1 - fadeOutTimeOverrided) * percent;
			audiosource.volume = volume(percent, fadeInTime, fadeOutTimeOverrided);
			yield return 1;
		}

		audiosource.Stop();
		onFinish();
		isPlaying_ = false;
	}

	/// <summary>
	/// Ends the playback with a fade that starts at the given progress fraction and lasts (1 -
	/// value) * length seconds; a value of 1 stops at once.
	/// </summary>
	public void StopLoop(float fadeOutTime)
	{
		overridefadeout = true;
		fadeOutTimeOverrided = fadeOutTime;
		inLoop = false;
		stopped = true;
	}

	/// <summary>
	/// Same stop, but the fade point is the config's own fadeOutTime.
	/// </summary>
	public void StopLoop()
	{
		inLoop = false;
		overridefadeout = false;
		stopped = true;
	}
}

/// <summary>
/// Singleton component that owns the clip list, the AudioSource pool and the name lookup; playback
/// coroutines run on it.
/// </summary>
public class SoundEventManager : MonoBehaviour
{
	public ScriptFieldPlayerPreferenceFloat defaultPreferenceVolumeScaler=null;
	public List<AudioClipConfig> clips;
	public List<string> loadPath;

	/// <summary>
	/// Sources waiting for reuse; the stack is created lazily and refilled only by finish
	/// callbacks.
	/// </summary>
	protected Stack<AudioSource> pipeAudio = null;
	readonly System.Action nullaction = delegate { };
	public Dictionary<string, AudioClipConfig> clips_by_name = null;

	public void Play(AudioSource audiosource, AudioClipConfig cfg, System.Action onFinish, float delay = 0)
	{
		cfg.Play(audiosource, onFinish, delay);
	}

	static public SoundEventManager I_;

	/// <summary>
	/// Reuses a free source when one exists, otherwise adds a new AudioSource to this GameObject,
	/// so the pool grows to the peak number of simultaneous sounds.
	/// </summary>
	protected AudioSource getAudioSource()
	{
		if (pipeAudio == null)
		{
			pipeAudio = new Stack<AudioSource>();
		}

		if (pipeAudio.Count == 0)
		{
			return gameObject.AddComponent<AudioSource>();
		}
		return pipeAudio.Pop();
	}

	/// <summary>
	/// The source returns to the pool only after the caller's callback has run. A playback that
	/// never finishes, such as an unstopped loop, keeps its source.
	/// </summary>
	protected System.Action onFinishFreeAudio(AudioSource a, System.Action onFinish)
	{
		System.Action action = delegate {
			onFinish();
			pipeAudio.Push(a); // on remet l'audio source en pipe une fois fini
		};
		return action;
	}

	/// <summary>
	/// Plays the shared config itself, so its state and stop flags refer to this latest play. A
	/// null config, such as one returned for an unknown name, does nothing.
	/// </summary>
	public void Play(AudioClipConfig cfg, System.Action onFinish, float delay = 0)
	{
		if (cfg == null) return;
		AudioSource audiosource = getAudioSource();

		Play(audiosource, cfg, onFinishFreeAudio(audiosource, onFinish), delay);
	}

	public void Play(RefAudioClip refaudio, System.Action onFinish, float delay = 0)
	{
		Play(findcfg(refaudio), onFinish, delay);
	}

	public bool Exists(RefAudioClip r) { return (findcfg(r) != null); }

	public void Play(RefAudioClip refaudio, float delay = 0)
	{
		Play(refaudio, nullaction, delay);
	}

	public void Play(AudioClipConfig cfg, float delay = 0)
	{
		Play(cfg, nullaction, delay);
	}

	/// <summary>
	/// Plays a duplicate and returns it, so the caller can stop that single instance; stopping by
	/// name reaches only the shared config.
	/// </summary>
	public AudioClipConfig PlayMulti(AudioClipConfig cfg, System.Action onFinish, float delay = 0)
	{
		if (cfg == null) return null;
		AudioSource audiosource = getAudioSource();

		cfg = cfg.dup();

		Play(audiosource, cfg, onFinishFreeAudio(audiosource, onFinish), delay);
		return cfg;
	}

	public AudioClipConfig PlayMulti(RefAudioClip refaudio, System.Action onFinish, float delay = 0)
	{
		return PlayMulti(findcfg(refaudio), onFinish, delay);
	}

	public AudioClipConfig PlayMulti(RefAudioClip refaudio, float delay = 0)
	{
		return PlayMulti(refaudio, nullaction, delay);
	}

	/// <summary>
	/// Plays only if the scheduled start lies past the lock, then moves the lock to start +
	/// lockedTime. With lockedTime 0.05, a call at t=10 blocks calls whose start falls at or before
	/// 10.05. Returns whether the sound was played.
	/// </summary>
	public bool PlayLocked(RefAudioClip refaudio, float delay = 0, System.Action onFinish = null)
	{
		if (onFinish == null)
			onFinish = nullaction;
		var cfg = findcfg(refaudio);
		if (cfg != null && cfg.dontPlayLockedBefore < Time.time + delay)
		{
				cfg.dontPlayLockedBefore = Time.time + delay + cfg.lockedTime;
			PlayMulti(refaudio, onFinish, delay);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Looping plays use the shared config rather than a duplicate, so StopLoop by name or by
	/// config can reach them.
	/// </summary>
	public void PlayLoop(AudioClipConfig cfg, System.Action onFinish, float delay = 0, float starttime = 0)
	{
		if (cfg == null) return;
		AudioSource audiosource = getAudioSource();

		cfg.PlayLoop(audiosource, onFinishFreeAudio(audiosource, onFinish), delay, starttime);
	}

	public void PlayLoop(AudioClipConfig cfg, float delay = 0, float starttime = 0)
	{
		if (cfg == null) return;
		AudioSource audiosource = getAudioSource();

		cfg.PlayLoop(audiosource, onFinishFreeAudio(audiosource, nullaction), delay, starttime);
	}

	public void PlayLoop(RefAudioClip refaudio, float delay = 0, float startTime = 0)
	{
		PlayLoop(findcfg(refaudio), nullaction, delay, startTime);
	}

	/// <summary>
	/// -1 means no fade point was given, so the config uses its own fadeOutTime; unknown names are
	/// ignored.
	/// </summary>
	public void StopLoop(RefAudioClip refaudio, float timeFadeout = -1)
	{
		if (findcfg(refaudio) == null)
			return;
		if (timeFadeout == -1)
			findcfg(refaudio).StopLoop();
		else
			findcfg(refaudio).StopLoop(timeFadeout);
	}

	public void StopLoop(AudioClipConfig a, float timeFadeout = -1)
	{
		if (timeFadeout == -1)
			a.StopLoop();
		else
			a.StopLoop(timeFadeout);
	}

	/// <summary>
	/// A fade point of 1 gives a zero-length fade, stopping the sound at once.
	/// </summary>
	public void StopLoopNow(RefAudioClip refaudio)
	{
		if (findcfg(refaudio) != null)
			findcfg(refaudio).StopLoop(1);
	}

	public void StopLoopNow(RefAudioClip refaudio, float fade)
	{
		if (findcfg(refaudio) != null)
			findcfg(refaudio).StopLoop(fade);
	}

	public void StopLoopNow(AudioClipConfig a, float fade = 1)
	{
		a.StopLoop(fade);
	}

	/// <summary>
	/// Keeps the first config for a repeated name and logs the others. An unknown name logs an
	/// error and returns null, which the Play, PlayMulti, PlayLoop and PlayLocked paths treat as
	/// nothing to play.
	/// </summary>
	public AudioClipConfig findcfg(RefAudioClip r)
	{
		if (clips_by_name == null || clips_by_name.Count != clips.Count) // oui, c'est crado mais ça permet de changer de scene
		{
			clips_by_name = new Dictionary<string, AudioClipConfig>();
			foreach (AudioClipConfig a in clips)
			{
				if (clips_by_name.ContainsKey(a.username))
					Debug.LogError("THE SOUND EVENT MANAGER ALREADY CONTAINS THIS KEY : "+a.username);
				else
					clips_by_name.Add(a.username, a);
			}
		}

		if (!clips_by_name.ContainsKey(r.username))
		{
			Debug.LogError("MISSING SOUND " + r.username);
			return null;
		}

		return clips_by_name[r.username];
	}

	/// <summary>
	/// Falls back to a scene search when no instance has registered in Awake yet.
	/// </summary>
	public static SoundEventManager I
	{
		get
		{
			if (I_ == null)
			{
				I_ = FindObjectOfType<SoundEventManager>();
			}
			return I_;
		}
	}

	/// <summary>
	/// The first instance wins, and later ones destroy their whole GameObject. DontDestroyOnLoad is
	/// applied only at the root, since Unity keeps only root objects across scene loads.
	/// </summary>
	public void Awake()
	{
		if (I_ != null && I_ != this)
		{
			Destroy(gameObject);
			return;
		}
		I_ = this;
		if (transform.parent == null)
		{
			DontDestroyOnLoad(this);
		}
	}

}
