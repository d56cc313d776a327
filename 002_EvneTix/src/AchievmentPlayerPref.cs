/*
 * Keeps one persistent component that turns player-preference values into achievement submissions.
 * Start subscribes each entry in the four observer lists to its field's change notification, then
 * replays the field's current value. Each change is divided by step and compared with maximum;
 * reaching it fires the onComplete listeners once. Non-incremental entries then queue a full
 * submission, and incremental entries queue an increment. Queued sends collect in one delegate,
 * which LateUpdate runs and clears at most every five seconds, once CollectionEventManager has
 * reported that achievements are synchronised.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[ExecuteInEditMode]
public class AchievmentPlayerPref : MonoBehaviour {

	public bool debug = false;

	/// <summary>
	/// Singleton reference: Awake sets it in play mode, and shared finds it lazily otherwise.
	/// </summary>
	static AchievmentPlayerPref i = null;
	public GameObject defaultObservable;

	public List<A> 			observers;
	public List<B> 			observersArrayInt;
	public List<C> 			observersArray2DInt;
	public List<D>			observersBool;

	public abstract class ObservableRoot {
		[achievment]
		public string 			achievment;
		public bool				incremental = false;
		public int 				maximum = 1;
		public int 				step = 1;
		public bool				debug = false;
		/// <summary>
		/// The send this entry queued most recently; it is removed before a new one is queued, so
		/// at most one send per entry waits, carrying the latest value.
		/// </summary>
		private System.Action   exTask = null;

		private System.Action 					onCompleteListeners;
		public event System.Action 				onComplete {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{ onCompleteListeners += value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{ onCompleteListeners -= value;}
		}

		public abstract int getval();

		public void autocomplete () {
			if (incremental && maximum == 0) {
				maximum = PluginScript.Instance.GetAchievment(achievment).maximum;
			}
		}

		/// <summary>
		/// Example for an incremental entry with step 10 and maximum 5: v = 37 gives val 3 by
		/// integer division. If the synchronised step is 1 when the task runs, it submits an
		/// increment of 2 and stores 3. A later v = 80 gives val 8, capped at 5, so 2 more are
		/// sent. A non-incremental entry below maximum queues nothing.
		/// </summary>
		public void onchange(int v) {
			int val = v/step;
			if (debug && AchievmentPlayerPref.shared.debug) { 
				Debug.Log(achievment+" nouvelle valeur : "+val);
			}
			if (val >= maximum && !incremental) {
				if (debug && AchievmentPlayerPref.shared.debug) { 
					Debug.Log("SCHEDULE : Envoie de l'achievment non incrémental : "+achievment+" => "+val); 
				}
				if (onCompleteListeners != null) {
					onCompleteListeners(); 
					// Clearing onCompleteListeners makes them fire only once, even if later changes
					// also reach the maximum.
					onCompleteListeners = null;
				}
				AchievmentPlayerPref.shared.unSchedule(exTask);
				exTask = ()=>{
					if (debug && AchievmentPlayerPref.shared.debug) { 
						Debug.Log("Envoie de l'achievment non incrémental : "+achievment+" => "+val); 
					}
					PluginScript.Instance.submitAchievement(achievment);
				};
				AchievmentPlayerPref.shared.schedule(exTask);
			} else if (incremental) {
				if (val >= maximum) { if (onCompleteListeners != null) { onCompleteListeners(); onCompleteListeners = null; } }
				if (debug && AchievmentPlayerPref.shared.debug) { Debug.Log("on veut probablement envoyer un achievment : "+achievment+" => "+val); }
				AchievmentPlayerPref.shared.unSchedule(exTask);
				exTask = ()=>{
					// The check happens when the queued task runs, not when the value changes, so
					// it compares against the latest synchronised step; achievements with no
					// synchronised entry are never sent.
					if (CollectionEventManager.achievments_step.ContainsKey(achievment)) {
						if (debug && AchievmentPlayerPref.shared.debug) { Debug.Log("on teste un achievment : "+achievment+" => "+val+" (synchronised value : "+CollectionEventManager.achievments_step[achievment]+" max="+maximum+") "); }
						if (CollectionEventManager.achievments_step[achievment] < Mathf.Min(maximum, val)) {
							if (debug && AchievmentPlayerPref.shared.debug) { Debug.Log("on envoie un achievment : "+achievment+" => "+val+" (synchronised value : "+CollectionEventManager.achievments_step[achievment]+" max="+maximum+") "); }
							PluginScript.Instance.submitAchievementIncrement(achievment, Mathf.Max(0, Mathf.Min(maximum, val) - CollectionEventManager.achievments_step[achievment]));
							CollectionEventManager.achievments_step[achievment] = Mathf.Min(maximum, val);
						}
					}
				};
				AchievmentPlayerPref.shared.schedule(exTask);
			}
		}
	}

	[Serializable]
	public class A : ObservableRoot {
		public	ScriptFieldIntObservable 					preference;
		public override int getval() {
			return preference.f.Get() ;
		}
	}

	[Serializable]
	public class B : ObservableRoot { 
		public	ScriptFieldPlayerPreferenceArrayInt 		preference;
		public	int 										index = 0;

		public void onchange(int index, int v) {
			// Receives every change of the shared array and ignores those for other indexes.
			if (this.index != index) { return; }
			onchange(v);
		}
		public override int getval() {
			return preference.f[index];
		}
	}

	[Serializable]
	public class C : ObservableRoot { 
		public	ScriptFieldPlayerPreferenceArray2DInt 		preference;
		public	int 										index1 = 0;
		public	int 										index2 = 0;

		public void onchange(int index1, int index2, int v) {
			if (this.index1 != index1 || this.index2 != index2) { return; }
			onchange(v);
		}

		public override int getval() {
			return preference.f[index1, index2];
		}
	}

	[Serializable]
	public class D : ObservableRoot  {
		public	ScriptFieldPlayerPreferenceBool 			preference;
		public override int getval() {
			return (preference.f.val) ? 1 : 0;
		}
		public void onchange(bool b) {
			onchange((b) ? 1 : 0);
		}
	}

	/// <summary>
	/// Linear search in list order A, B, C, D; returns the first entry with that achievment name,
	/// or null.
	/// </summary>
	public ObservableRoot getAchiev(string achiev) {
		foreach (ObservableRoot obs in observables()) {
			if (obs.achievment == achiev) return obs;
		}
		return null;
	}

	public IEnumerable<ObservableRoot> observables() {
		foreach (var r in observers) yield return r;
		foreach (var r in observersArrayInt) yield return r;
		foreach (var r in observersArray2DInt) yield return r;
		foreach (var r in observersBool) yield return r;
	}

	bool synchronised = false;
	void Awake () {
		if (Application.isPlaying) {
			// Only in play mode: a second instance destroys itself and its object, and a root
			// object survives scene loads.
			if (i != null && i != this) { 
				Destroy(this);
				Destroy(this.gameObject);
				return;
			}
			if (!this.transform.parent) {
				DontDestroyOnLoad(this);
			}
			i = this;
		}
	}

	void Start () {
		// The sync subscription comes before the Amazon return, but LateUpdate returns on Amazon
		// before sending anything.
		CollectionEventManager.onAchievmentsSync += onSync;
		if(AndroidPlugin.Core.IsAmazon())
		{
			return;
		}
		foreach (A a in observers) { 
			if (a.preference.f == null) { 
				Debug.Log("achievment "+a.achievment+" has a bad configuration");
				continue; 
			}
			a.preference.f.addObserver(a.onchange);
		}
		foreach (B a in observersArrayInt) { a.preference.f.onchange += a.onchange; }
		foreach (C a in observersArray2DInt) { a.preference.f.onchange += a.onchange; }
		foreach (D a in observersBool) { a.preference.f.onchange += a.onchange; }

		if (Application.isPlaying) {
			// Replaying current values queues thresholds that were already reached before this
			// session.
			foreach (ObservableRoot r in observables()) {
				r.onchange(r.getval());
			}
		}
	}

	float lastcheck;
	void LateUpdate () {
		// lastcheck starts at 0, so the first pass happens once Time.time reaches 5 seconds.
		if (Time.time - lastcheck < 5) return;
		else {
			lastcheck = Time.time;
			if(AndroidPlugin.Core.IsAmazon())
			{
				return;
			}
			// Sends wait for onSync because incremental sends compare against synchronised steps.
			if (synchronised) {
				scheduled();
				scheduled = ()=>{};
			}
			bool signed = AndroidPlugin.GameServices.isSignedIn();
			// signedin never returns to false, so achievements load once, on the first pass that
			// sees a signed-in user.
			if (signed && !signedin) { 
				signedin = signed;
				if (signed) {
					AndroidPlugin.GameServices.Achievements.load();
				}
			}
		}
	}
	void onSync () {
		synchronised = true;
	}

	bool signedin = false;

	/// <summary>
	/// Starts as an empty delegate so it can be invoked with nothing queued, and is reset to one
	/// after each run.
	/// </summary>
	System.Action scheduled = ()=>{};
	private event System.Action toSchedule {
		[MethodImpl(MethodImplOptions.Synchronized)]
		add{ scheduled += value; }
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove{ scheduled -= value; }
	}

	void  schedule (System.Action a) {
		scheduled += a;
	}

	void  unSchedule (System.Action a) {
		scheduled -= a;
	}

	/*===== SHARED INSTANCE =====*/

	public static AchievmentPlayerPref shared { get {
			if (i == null) {
                i = FindObjectOfType<AchievmentPlayerPref>();
			}
			
			return i;
		}}
}
