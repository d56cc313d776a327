/*
 * Keeps the attached game object alive across every scene load.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptManager : MonoBehaviour {

	private void Awake () {
		DontDestroyOnLoad (this);
	}
}
