using UnityEngine;
//destroys the game object on platforms where it is not marked as available


public class AvailableOnPlatform : MonoBehaviour {

	public bool[] available;

	void Awake()
	{

		// The array is indexed by the numeric RuntimePlatform value, so it must be long enough for
		// every platform it runs on.
		if (!available[(int)Application.platform])
			Destroy(gameObject);
	}

}
