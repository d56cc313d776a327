/*
 * Two-way binding between a UI Slider and a float preference. sliderChanged skips the write when
 * values already match, which ends the preference-to-slider-to-preference echo.
 */
using UnityEngine.Events;

public class SliderPlayerPref : UnityEngine.MonoBehaviour {
	public ScriptFieldPlayerPreferenceFloat preference;
	void Start () {
		var slider = GetComponent<UnityEngine.UI.Slider>();
		slider.value = preference.f.val;
		preference.f.onchange += (f)=>{
			slider.value = f;
		};
		slider.onValueChanged.AddListener(sliderChanged);
	}

	public void sliderChanged(System.Single f){
		if(f != preference.f.val)
		preference.f.val = f;
	}
}
