/*
 * Scene UI controller for a list of Pan panels. It shows and hides them, handles the back key
 * through the top BackButton entry, and steps each panel's pending animation enumerator once per
 * frame. inAnim is true while a timed lock from animateFor runs or any panel is animating. Back
 * presses are ignored then, and WaitEndAnim waits for it to end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI : MonoBehaviour {
	
	public List<Pan> pans;
	
	public Canvas canvas_;
	public Canvas canvas { get { 
			if(canvas_ == null) {
				canvas_ = FindObjectOfType<Canvas>();
			}
			return canvas_;
		} 
	}
	/// <summary>
	/// Size in canvas units. Example: 1080 px at scaleFactor 2 is 540.
	/// </summary>
	public float width{get{return Screen.width / canvas.scaleFactor;}}
	public float height{get{return Screen.height / canvas.scaleFactor;}}

	void Start(){
		foreach(var a in pans) {
			a.SetReadyToShow();
		}
	}

	public void Show(Pan p){
		p.gameObject.SetActive(true);
	}
	public void Hide(Pan p){
		p.gameObject.SetActive(false);
	}
	public void ShowOnly(Pan p){
		foreach(var a in pans) {
			a.gameObject.SetActive(a == p);
		}
	}

	public float TimeScale = 1;
	public bool handleBack = true;
	public bool BackButtonSound = true;
	public RefAudioClip sfxBack;

	void Update(){
		if(handleBack && Input.GetKeyDown(KeyCode.Escape) && !inAnim){
			if(BackButtonSound)
				OnBackButtonSound();
			else OnBackButton();
		}
		for(int i = 0; i < pans.Count; i++) {
			// Each panel's enumerator moves one step per frame and is dropped when it ends.
			if(pans[i].exAnim != null && !pans[i].exAnim.MoveNext()){
				pans[i].exAnim = null;
			}
		}
	}
	public void OnBackButtonSound(){
		SoundEventManager.I.Play(sfxBack);
		OnBackButton();
	}
	public void OnBackButton(){
		// Uses the last stack entry; an empty stack throws here.
		var p = BackButton.stack[BackButton.stack.Count-1];
		// A lockUI entry blocks input for the length of the back sound.
		if(p.lockUI) animateFor(SoundEventManager.I.findcfg(sfxBack).length);
		p.vnt.Invoke();
	}

	float nextEndAnim = 0;
	public void animateFor(float dt){
		// Max keeps the longer of the current and the new lock.
		nextEndAnim = Mathf.Max(nextEndAnim, Time.time + dt);
	}

	public bool inAnim{get{
			if(Time.time < nextEndAnim) return true;
			for(int i = pans.Count; --i >= 0; ) {
				if(pans[i].inAnim)
					return true;
			}
			return false;
		}}
	public IEnumerator WaitEndAnim(System.Action act){
		while(inAnim)yield return 1;
		act();
	}
}
