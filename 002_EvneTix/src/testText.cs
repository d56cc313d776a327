/*
 * Test helper that fills its Text with every distinct non-whitespace character across all
 * translations. The arrow keys step the test system language, and Z resets it to zero.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class testText : MonoBehaviour {

	void Start () {
		TextManager.Affect(GetComponent<Text>(), ()=>{
		var s = string.Empty;
		foreach (var item in TextManager.translate.allkeys()) {
			var translation = TextManager.translate[item].Replace("\n", " ");
			foreach (var c in translation) {
				if(s.Contains(string.Empty+c) || char.IsWhiteSpace(c)) continue;
				s += c;
			}
		}
			return s;
		});
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.UpArrow)) TextManager.translate.testSystemLanguage--;
		if(Input.GetKeyDown(KeyCode.DownArrow)) TextManager.translate.testSystemLanguage++;
		if(Input.GetKeyDown(KeyCode.Z)) 
			TextManager.translate.testSystemLanguage = 0;
	}
}
