/*
 * Removes its whole GameObject in Awake whenever Core.IsAmazon returns true.
 */
using UnityEngine;
using AndroidPlugin;

public class KillOnAmazon : MonoBehaviour {

	void Awake(){
		if (Core.IsAmazon ()) {
			Destroy (gameObject);
		}
	}
}
