/*
 * Serializable settings for one recurring notification: an on/off flag, a day offset and
 * translated text.
 */
using UnityEngine;
using AndroidPlugin;
using System;

[System.Serializable]
public class Notif {
	public bool active = true;
	public int day;//nombre de jours
	public TranslatedString text;

	public Notif(){
		active = true;
		day = 0;
		text = new TranslatedString ();
	}
}
