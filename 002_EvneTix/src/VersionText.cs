/*
 * Shows the plugin's version string in the Text each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class VersionText : MonoBehaviour {
	private void OnEnable() {
		GetComponent<Text>().text = PluginScript.Instance.versionCode;
	}
}
