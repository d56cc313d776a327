/*
 * Keeps a single DEBUGMODE component alive across scenes and draws "TEST MODE ENABLED" at the
 * bottom-left of the screen as black text with a white outline.
 */
using UnityEngine;

public class DEBUGMODE : MonoBehaviour {
	public static DEBUGMODE d;
	void Awake() {
		// A second instance removes only its own component, not its GameObject, while the first
		// one survives scene loads.
		if (d != this && d != null) {
			Destroy(this);
		} else {
			d = this;
			DontDestroyOnLoad(this);
		}
	}
	void OnGUI() {
		GUIStyle select = new GUIStyle();
		select.fontSize = 12;
		GUIContent content = new GUIContent("TEST MODE ENABLED");
		select.fontStyle = FontStyle.Bold;
		int screenHeight = Screen.height;
		int labelHeight = 12;
		select.normal.textColor = Color.white;
		// Four white copies offset by two pixels surround the black copy drawn last at (1, -1),
		// and together they form the outline.
		GUI.Label(new Rect(0, screenHeight-labelHeight+0, 500, labelHeight),content,select);
		GUI.Label(new Rect(0, screenHeight-labelHeight-2, 500, labelHeight),content,select);
		GUI.Label(new Rect(2, screenHeight-labelHeight+0, 500, labelHeight),content,select);
		GUI.Label(new Rect(2, screenHeight-labelHeight-2, 500, labelHeight),content,select);
		select.normal.textColor = Color.black;
		GUI.Label(new Rect(1, screenHeight-labelHeight-1, 500, labelHeight),content,select);
	}
}
