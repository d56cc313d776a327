/*
 * Shows a transaction preference's integer in a Text. With increment on, it counts from the old
 * number to the new one over speed seconds after delay. It raises onStartAnim and onEndAnim around
 * the count and can pulse rootScale along the moneyLerp curve.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[ExecuteInEditMode]
public class TextPlayerPreferenceTransaction : MonoBehaviour {
	public Transform rootScale;
	public ScriptFieldPlayerPreferenceTransaction pref;
	public Text txt;
	public bool increment = true;
	public float speed = 1;
	public float delay;
	public TranslatedString toreplace;
	public bool debug;
	public Lerp moneyLerp;

	public event System.Action<int, int> onStartAnim = (int i, int j)=>{};
	public event System.Action onEndAnim = ()=>{};

	void Awake(){
		if(txt == null)
			txt = GetComponent<Text>();
		
		set(pref.f.val);
		
		currentVal = pref.f.val;
		v = currentVal;
		t = Time.time - 1000;
		
		if(!increment)
			pref.f.onchange += set;
		else
			pref.f.onchange += changed;
		
	}
	void changed(int v2){
		if(debug)
			Debug.Log("currentVal=" + currentVal + " v=" + v + " v2="+v2  + " " + ((Time.time - t - delay) > speed));
		// If the last count has finished, the new one starts from the last target. Otherwise it
		// starts from the number on screen, so a change mid-count goes on without a jump. Example:
		// speed 1, delay 0, 0 to 100, and 150 arriving at 0.4 s restarts as 40 to 150.
		if((Time.time - t - delay) > speed) {
			v = currentVal;
			currentVal = v2;
		} else {
			v = displayedVal;
			currentVal = v2;
		}
		t = Time.time;
		
		// Updating the text now shows the change on the same frame.
		LateUpdate();
	}
	public void OnDestroy(){
		if(!increment)
			pref.f.onchange -= set;
		else
			pref.f.onchange -= changed;
	}
	
	/// <summary>
	/// With t at zero, LerpT_ is large in play mode, so the text jumps to currentVal and a running
	/// count ends, firing onEndAnim.
	/// </summary>
	public void ClearSum(){
		v = currentVal;
		t = 0;
		LateUpdate();
	}
	
	void set(int v){
		displayedVal = v;
		set(string.Empty + v);
	}
	void set(string v){
		if(string.IsNullOrEmpty(toreplace.key))
			txt.text = v;
		else
		txt.text = toreplace.str.Replace("%1$d", v);
	}
	
	bool started;
	int currentVal;
	float t;
	int v, displayedVal;
	void LateUpdate () {
		if(increment && Application.isPlaying){
			float LerpT_ = (Time.time - t - delay) / speed;
			// The start event fires once per count and only while the text object is active; it
			// passes the target first, then the start value.
			if(LerpT_ > 0 && LerpT_ < 1 && !started && txt.gameObject.activeInHierarchy){
			started = true;
			onStartAnim(currentVal, v);
			}
			if(LerpT_ > 1 && started){
				started = false;
				onEndAnim();
			}
			
			float LerpT = Mathf.Clamp01(LerpT_);
			var i = (int)Mathf.Lerp(v, currentVal, LerpT);
			if(i < currentVal){
				set(i);
			} else if (i > currentVal){
				set(i);
			} else {
				set(i);
			}
			if(rootScale != null){
				// The scale follows the curve at the clamped lerp factor, so the pulse stays at
				// the curve's end value after the count.
				rootScale.localScale = Vector3.one * moneyLerp.curve.Evaluate(LerpT);
			}
		}
	}
}
