using UnityEngine;

/// <summary>
/// The cupcake being made: items dropped on it stack up (one a rank), and it is dragged onto an
/// order, a showcase slot or the trash. It takes items and drags while activated; clear() makes a
/// new empty one, ready.
/// </summary>
public class CraftingCake : MonoBehaviour {

	public Cupcake cupcake;

	private bool _activated = true;

	static CraftingCake _instance;
	public static CraftingCake Instance {
		get {
			if (_instance == null) _instance = FindObjectOfType<CraftingCake>();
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
		cupcake.clear ();
		_activated = true;
	}

	public void setActivated (bool active) {
		_activated = active;
	}

	public bool add (Item.Type type) {
		return _activated && cupcake.add (type);
	}
}
