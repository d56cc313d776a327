/*
 * Singleton holder of the customers, whose clear, pause and resume calls go to each Buddy in array
 * order.
 */
using UnityEngine;

/// <summary>
/// The customers, one per order slot (buddies[orderId]).
/// </summary>
public class BuddyManager : MonoBehaviour {

	public Buddy[] buddies;

	static BuddyManager _instance;
	public static BuddyManager Instance {
		get {
			// Searches the scene when asked before Awake has run; Awake only takes this object if
			// no instance is set yet.
			if (_instance == null) _instance = FindObjectOfType<BuddyManager>();
			return _instance;
		}
	}

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public void clear () {
		foreach (Buddy buddy in buddies) buddy.clear ();
	}

	public void pauseBuddies () {
		foreach (Buddy buddy in buddies) buddy.pause ();
	}

	public void resumeBuddies () {
		foreach (Buddy buddy in buddies) buddy.resume ();
	}
}
