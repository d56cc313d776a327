/*
 * Forwards a Unity Ads show result to tracking and to the matching callback, and reports whether
 * continues remain. One instance is reached through Instance and kept across scene loads, and
 * callers set the delegates before a result arrives.
 */
using UnityEngine.Advertisements;
using UnityEngine;

public class UnityAdsManager: MonoBehaviour{

	[Header("Nombre de continue disponible par partie")]
	public int continueNb;
	/// <summary>
	/// Static, so the count is shared by every instance and outlives scene loads.
	/// </summary>
	public static int unityAdsRetrys = 0;

	public delegate void onStateDelegate();
	public onStateDelegate onFinish;
	public onStateDelegate onSkip;
	public onStateDelegate onFail;

	#region Singleton
	private static UnityAdsManager _instance;

	/// <summary>
	/// Searches the scene when accessed before any Awake has stored an instance.
	/// </summary>
	public static UnityAdsManager Instance { get{
			if (_instance == null) {
				_instance = FindObjectOfType<UnityAdsManager>();
			}
			return _instance;
		} 
	}

	#endregion

	public void Awake(){
		if (_instance == null) {
			_instance = this;
		}
	}

	public void Start(){
		DontDestroyOnLoad (this);
	}

	public void UnityAdsResult(ShowResult result){
		Debug.Log ("OnVideoFinish");
		switch (result) {
		case ShowResult.Finished:
			// The tag ends with the retry count, e.g. "unityads/videofinished/0" when the count is
			// zero.
			PluginScript.Instance.track ("unityads/videofinished/" + unityAdsRetrys);
			if (onFinish != null)
				onFinish ();
			break;
		case ShowResult.Skipped:
			PluginScript.Instance.track ("unityads/videoskipped/" + unityAdsRetrys);
			if (onSkip != null)
				onSkip ();
			break;
		case ShowResult.Failed:
			PluginScript.Instance.track ("unityads/videofailed/" + unityAdsRetrys);
			if (onFail != null)
				onFail ();
			break;
		}
	}

	public bool hasRetryLeft(){
		// With continueNb 3, counts 0 to 2 return true and 3 returns false.
		return unityAdsRetrys < continueNb;
	}
}
