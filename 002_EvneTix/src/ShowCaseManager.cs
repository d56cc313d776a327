using UnityEngine;

/// <summary>
/// The showcase: slots where finished cupcakes wait to be served. A cupcake is dragged from the
/// crafting cake onto an empty slot, and from a slot onto an order or the trash while activated;
/// clear() empties the slots and makes them ready.
/// </summary>
public class ShowCaseManager : MonoBehaviour {

	public Cupcake[] cupcakes;

	private bool _activated = true;

	static ShowCaseManager _instance;
	public static ShowCaseManager Instance {
		get {
			if (_instance == null) _instance = FindObjectOfType<ShowCaseManager>();
			return _instance;
		}
	}

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public bool activated {
		get { return _activated; }
	}

	public void clear () {
		foreach (Cupcake cupcake in cupcakes) cupcake.clear ();
		_activated = true;
	}

	public void setActivated (bool active) {
		_activated = active;
	}
}
