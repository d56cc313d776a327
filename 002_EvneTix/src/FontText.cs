/*
 * Replaces a Text component's font with its FontPicker's choice at Start, in edit mode as well.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


[RequireComponent(typeof(Text))]
[ExecuteInEditMode]
public class FontText : MonoBehaviour {
	
	public FontPicker fontPicker;
	public Text t;
	
	void Start () {
		if (t == null) {
			t = GetComponent<Text>();
		}
		if (fontPicker == null) {
			FontPicker[] fps = GameObject.FindObjectsOfType<FontPicker>();
			// With no picker assigned, it uses a scene FontPicker whose defaultFont is this Text's
			// current font; if none matches, the font stays as it is.
			fontPicker = new List<FontPicker>(fps).Find(x => x.defaultFont == t.font);
		}
		
		if (fontPicker != null) {
			t.font = fontPicker.font;
		}
	}
}
