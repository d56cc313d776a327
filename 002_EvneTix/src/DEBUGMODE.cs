using UnityEngine;

public class DEBUGMODE : MonoBehaviour {
	public static DEBUGMODE d;
	void Awake() {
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
		int x = Screen.height;
		int y = 12;
		select.normal.textColor = Color.white;
		GUI.Label(new Rect(0, x-y+0, 500, y),content,select);
		GUI.Label(new Rect(0, x-y-2, 500, y),content,select);
		GUI.Label(new Rect(2, x-y+0, 500, y),content,select);
		GUI.Label(new Rect(2, x-y-2, 500, y),content,select);
		select.normal.textColor = Color.black;
		GUI.Label(new Rect(1, x-y-1, 500, y),content,select);
	}
}
