using System;
using UnityEngine;
using UnityEngine.Advertisements;
using EvneTix.ChannelAds.Common;

/// <summary>
/// Rewarded videos through the ads channel (EvneTixManager's channelAdsClient): a video watched to
/// its reward ends as Finished, one closed before as Skipped, one that fails as Failed. The next
/// video is loaded after each.
/// </summary>
public class VideoReward : MonoBehaviour {

	ChannelAdsClient client;
	Action<ShowResult> onResult;
	bool rewarded;

	static VideoReward _instance;
	public static VideoReward Instance {
		get {
			if (_instance == null) _instance = FindObjectOfType<VideoReward>();
			return _instance;
		}
	}

	void Awake () {
		if (_instance == null) _instance = this;
	}

	/// <summary>
	/// The channel's client, listened to from the first time it is used.
	/// </summary>
	ChannelAdsClient Client {
		get {
			ChannelAdsClient c = EvneTixManager._instance != null ? EvneTixManager._instance.channelAdsClient : null;
			if (c != null && c != client) {
				client = c;
				client.OnAdRewarded += (sender, args) => rewarded = true;
				client.OnAdClosed += (sender, args) => end (rewarded ? ShowResult.Finished : ShowResult.Skipped);
				client.OnAdFailedToLoad += (sender, args) => end (ShowResult.Failed);
				client.OnNetError += (sender, args) => end (ShowResult.Failed);
			}
			return client;
		}
	}

	public bool IsReady () {
		return Client != null && client.IsLoaded ();
	}

	public void Show (Action<ShowResult> onFinish) {
		if (!IsReady ()) {
			onFinish (ShowResult.Failed);
			return;
		}
		onResult = onFinish;
		rewarded = false;
		client.ShowChannelAds ();
	}

	void end (ShowResult result) {
		if (onResult == null) return;
		Action<ShowResult> a = onResult;
		onResult = null;
		client.LoadChannelAds ();
		a (result);
	}
}
