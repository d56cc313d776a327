/*
 * Makes an AdvancedButton one option of a radio group bound to an integer PlayerPreference. A
 * click writes this option's value. The button becomes non-interactable while the preference
 * equals it. Binding happens once, from Start or an explicit SetPreference call, and the stored
 * handler lets OnDestroy unsubscribe.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(AdvancedButton))]
public class RadioPlayerPref : MonoBehaviour {
	public int value;

	public ScriptFieldPlayerPreference preference;
	
	void Start(){
		if(preference != null){
			SetPreference(preference.f);
		}
	}

	public AdvancedButton btn;

	bool initialized;
	public void SetPreference(PlayerPreference p){
		if(p == null)return;
		if(initialized) return;
		initialized = true;
		btn = GetComponent<AdvancedButton>();
		btn.onClick.AddListener(()=>{
			p.val = value;
		});
		selected = p.val == value;
		listened = p;
		p.onchange += onchange = (i)=>{
			selected = i == value;
		};
	}
	PlayerPreference listened;
	System.Action<int> onchange;
	void OnDestroy(){
		if(listened != null)
			listened.onchange -= onchange;
	}
	bool selected_;
	public bool selected{
		get{
			// Reading selected before binding runs Start early; with no preference assigned it
			// stays unbound.
			if(!initialized)Start();
			return selected_;
		}
		set{
		selected_ = value;
		btn.interactable = !value;
		}
	}
}
