/*
 * Shows the attached Image only while the boolean preference equals valueToEnable. It subscribes
 * to the change event in Start and applies the current value once. Clicking toggles the
 * preference, which then updates the Image through that event.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckBoxPlayerPref : MonoBehaviour
{
    public ScriptFieldPlayerPreferenceBool preference;

    public bool valueToEnable = true;

    void Start()
    {
        preference.f.onchange += onChange;

        onChange(preference.f.val);
    }

    void onChange(bool val)
    {
        GetComponent<Image>().enabled = (val == valueToEnable);
    }

    public void OnClickButton()
    {
        preference.f.val = !preference.f.val;
    }
}
