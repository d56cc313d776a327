using UnityEngine;
using System;
using AndroidPlugin;

[System.Serializable]
public class NotifParams {
	/// <summary>
	/// Fields are private and have no setters, so a value is fixed once it is built.
	/// </summary>
	DateTime _time;//heure à laquelle la notif doit arriver
	string _content;//contenu de la notification
	string _track;//track pour les stats

	/// <summary>
	/// Default is "now" with empty content, so it is already past when scheduling checks it.
	/// </summary>
	public NotifParams(){
		_time = DateTime.Now;
		_content = string.Empty;
		_track = "track";
	}

	public NotifParams( DateTime time, string content, string track ){
		_time = time;
		_content = content;
		_track = track;
	}

	public DateTime time{ get{ return _time; } }
	public string content{ get{ return _content; } }
	public string track{ get{ return _track; } }
}
