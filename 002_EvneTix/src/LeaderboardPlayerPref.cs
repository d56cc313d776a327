/*
 * Sends scores to leaderboards. Start registers each configured entry with its score source. A
 * change stores the value and marks it pending. LateUpdate, throttled and skipped on Amazon, calls
 * Send on every entry, and pending ones are submitted through PluginScript. The component is a
 * scene singleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AndroidPlugin;

[ExecuteInEditMode]
public class LeaderboardPlayerPref : MonoBehaviour {

	public bool debug;

	/// <summary>
	/// Filled lazily by shared through FindObjectOfType, so it stays null when no such object
	/// exists.
	/// </summary>
	static LeaderboardPlayerPref i;
	public static LeaderboardPlayerPref shared{
		get{
			if (i == null) {
				i = FindObjectOfType<LeaderboardPlayerPref> ();
			}
			return i;
		}
	}

	void Awake(){
		// Runs only in play mode, because ExecuteInEditMode also calls Awake in the editor. A
		// second copy destroys itself.
		if (Application.isPlaying) {
			//Initialisation du singleton
			if (i != null && i != this) {
				Destroy (this);
				Destroy (gameObject);
				return;
			} else {
				if (!transform.parent) {
					DontDestroyOnLoad (this);
				}
				i = this;
			}
		}
	}

	public GameObject defaultObservable;

	public List<A> observers;
	public List<B> observersArrayInt;
	public List<C> observersTransaction;
	List<ObservableRoot> observers_;

	public abstract class ObservableRoot{
		[leaderboard]
		public string leaderboard;
		public bool debug;

		protected int v;
		protected bool topush = false;

		public abstract void Register ();

		/// <summary>
		/// Only the latest value stored since the previous Send is submitted. Intermediate scores
		/// are dropped.
		/// </summary>
		public void Send(){
			if( topush ){
				PluginScript.Instance.submitScore (leaderboard, v);
				topush = false;
			}
		}
	}
	[Serializable]
	public class A : ObservableRoot{
		public ScriptFieldIntObservable preference;

		public void onchange( int v ){
			if (debug && shared.debug) {
				Debug.Log (leaderboard + " Nouveau score : " + v);
			}
			this.v = v;
			topush = true;
		}

		public override void Register ()
		{
			preference.f.addObserver (onchange);
		}
	}
	[Serializable]
	public class B : ObservableRoot{
		public ScriptFieldPlayerPreferenceArrayInt preference;
		public int index;

		public void onchange( int index, int v ){
			// The array source reports every index, so changes at other positions are ignored.
			if (this.index != index) {
				return;
			}
			if (debug && shared.debug) {
				Debug.Log (leaderboard + " Nouveau score : " + v);
			}
			this.v = v;
			topush = true;
		}

		public override void Register ()
		{
			preference.f.onchange += onchange;
		}
	}
	[Serializable]
	public class C : ObservableRoot{
		public ScriptFieldPlayerPreferenceTransaction preference;

		public void onchange( int v ){
			if (debug && shared.debug) {
				Debug.Log (leaderboard + " Nouveau score : " + v);
			}
			this.v = v;
			topush = true;
		}

		public override void Register ()
		{
			preference.f.onchange += onchange;
		}
	}

	public List<ObservableRoot> Gobservers{
		get{ 
			// Built once on first access, so later edits to the three lists are not seen.
			if (observers_ == null) {
				observers_ = new List<ObservableRoot> ();
				if (observers != null) {
					foreach (A a in observers) {
						observers_.Add (a);
					}
				}
				if (observersArrayInt != null) {
					foreach (B b in observersArrayInt) {
						observers_.Add (b);
					}
				}
				if (observersTransaction != null) {
					foreach (C c in observersTransaction) {
						observers_.Add (c);
					}
				}
			}
			return observers_;
		}
	}

	void Start(){
		foreach( ObservableRoot o in Gobservers ){
			o.Register ();
		}
	}

	public bool add;
	float lastcheck;
	void LateUpdate(){
		// At most one pass every three seconds. lastcheck starts at 0, so the first pass comes on
		// the first frame after Time.time reaches 3.
		if (Time.time - lastcheck < 3) {
			return;
		}
		if (Core.IsAmazon ()) {
			return;
		}
		lastcheck = Time.time;
		//Soumission des scores
		foreach (ObservableRoot obs in Gobservers) {
			obs.Send ();
		}
	}
}
