/*
 * Fills a Text from a template, either a translated string or override_string_content, replacing
 * an integer placeholder and a string placeholder with values from two observable fields. String
 * changes redraw at once. Integer changes either redraw at once or, with increment on, count from
 * the old number to the new one. A missing field reads as an empty string or zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[ExecuteInEditMode]
public class TextPlayerPreference : MonoBehaviour {
	public ScriptFieldIntObservable pref_int;
	public ScriptFieldStringObservable pref_string;
	public Text txt;
	
	public bool override_string;
	public string override_string_content;
	public bool increment = true;
	public TranslatedString toreplace;
	public string placeholder_int = "%1$d";
	public string placeholder_string = "%1$s";
	
	private string mstring{
		get{
			return pref_string.f == null? string.Empty : pref_string.f.Get();
		}
	}
	private int mint{
		get{
			return pref_int.f == null? 0 : pref_int.f.Get();
		}
	}
	
	void Awake(){
		if(txt == null)
			txt = GetComponent<Text>();
		
		set(mstring, mint);
		
		currentVal = mint;
		v = currentVal;
		// Putting t far in the past makes the first LateUpdate clamp the lerp to 1, so the
		// starting value shows without counting.
		t = Time.time - 1000;
		
		if( pref_int.f != null) {
			if(!increment)
		pref_int.f.addObserver(set);
			else
		pref_int.f.addObserver(countUp = (int v2)=>{
			// Counting starts half a second after the change and lasts one second. Example: 10 to
			// 20 shows 10 until 0.5 s, 15 at 1.0 s and 20 at 1.5 s.
			t = Time.time + 0.5f;
			// The count starts from the previous target, not from the number on screen.
			v = currentVal;
			currentVal = v2;
		});
		}
		if( pref_string.f != null) {
		pref_string.f.addObserver(set);
		}
	}
	void OnDestroy(){
		if( pref_int.f != null) {
		pref_int.f.removeObserver(set);
		pref_int.f.removeObserver(countUp);
		}
		if( pref_string.f != null)
		pref_string.f.removeObserver(set);
	}
	
	void set(int a){
		set(mstring, a);
	}
	void set(string a){
		set(mstring, mint);
	}

	public string str {
		get {
			return override_string? override_string_content : toreplace.str;
		}
	}

	void set(string s2, int d){
		var s = str;
		// Replace swaps every occurrence of the placeholder, not just the first.
		if(s.Contains(placeholder_int))
			s = s.Replace(placeholder_int, string.Empty + d);
		if(s.Contains(placeholder_string))
			s = s.Replace(placeholder_string, s2);
		
		txt.text = s;
	}
	
	int currentVal;
	float t;
	int v;
	System.Action<int> countUp;
	void LateUpdate () {
		if(increment && Application.isPlaying){
			float LerpT = Mathf.Clamp01(Time.time- t);
			set((int)Mathf.Lerp(v, currentVal, LerpT));
		}
	}
}
