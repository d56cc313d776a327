/*
 * Enum version of the radio button, reaching its preference through a ScriptField wrapper. Start
 * binds once. It prefers a Button and falls back to an AdvancedButton, and that choice also
 * decides which Selectable is disabled when this option is selected. Equals compares the enum
 * value, not a reference.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RadioPlayerPrefEnum<E, Preference, Field> : MonoBehaviour where Preference: PlayerPreferenceEnum<E> where Field:ScriptField<Preference> {
	public E value;

	public Field preference;

	public Button btn;
	public AdvancedButton btn2;
	bool initialized;
	void Start(){
		if(initialized) return;
		initialized = true;
		btn = GetComponent<Button>();
		btn2 = GetComponent<AdvancedButton>();
		if(btn == null){
		btn2.onClick.AddListener(()=>{
			preference.f.val = value;
		});
		} else {
		btn.onClick.AddListener(()=>{
			preference.f.val = value;
		});
		}
		selected = preference.f.val.Equals(value);
		preference.f.onchange += Changed;
	}

	void Changed(E i){
		selected = i.Equals(value);
	}
	void OnDestroy(){preference.f.onchange -= Changed;}

	bool selected_;
	public bool selected{
		get{
			// Reading selected before Unity calls Start binds the button early; the initialized
			// flag stops a second binding.
			if(!initialized)Start();
			return selected_;
		}
		set{
			selected_ = value;
			(btn == null? (Selectable)btn2 : (Selectable)btn).interactable = !value;
		}
	}
}
