/*
 * Shows the texture AppOfTheDayU5 loads on this object's RawImage and, unless AutoCallback is off,
 * forwards button clicks to that singleton.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class AppOfTheDayTexture : MonoBehaviour
{
    public bool AutoCallback = true;
    
	void Start()
	{
	    if (!AutoCallback)
	        return;

	    // Checks this object, then its parent, for each button type; a Button and an
	    // AdvancedButton can both be wired.
	    Button button = GetComponent<Button>();
	    if (button == null)
	        button = transform.parent.GetComponent<Button>();

	    if (button != null)
	        button.onClick.AddListener(AppOfTheDayU5.Instance.Clicked);

        AdvancedButton abutton = GetComponent<AdvancedButton>();
        if (abutton == null)
            abutton = transform.parent.GetComponent<AdvancedButton>();

        if (abutton != null)
            abutton.onClick.AddListener(AppOfTheDayU5.Instance.Clicked);
	}

    void OnEnable()
    {
        // Paired with OnDisable so only enabled images receive loaded textures.
        AppOfTheDayU5.Instance.addOnLoaded(SetTexture);
    }

    void OnDisable()
    {
        AppOfTheDayU5.Instance.onloaded -= SetTexture;
    }

    public void SetTexture(Texture t)
    {
        GetComponent<RawImage>().enabled = true;
        GetComponent<RawImage>().texture = t;
    }
}
