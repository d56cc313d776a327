/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class ButtonAnim : MonoBehaviour {
	void Start () {
		
	}
	void Update () {
		
	}
}
