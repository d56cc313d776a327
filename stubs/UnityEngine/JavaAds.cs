// Stand-in for the ads channel's Java side (com.ycoolgame.channelAds.ChannelAdsClient), the ads
// stand-in, written for this project from the calls the game makes. An ad loads when asked; a
// shown ad reports opening, started, rewarded and closed to the listener, synchronously.
namespace UnityEngine
{
    /// <summary>
    /// com.ycoolgame.channelAds.ChannelAdsClient, built with the activity and the listener
    /// (com.ycoolgame.channelAds.IChannelAdsListener: onAdLoaded, onAdOpening, onAdStarted,
    /// onAdRewarded(string), onAdClosed, ...).
    /// </summary>
    internal sealed class JavaChannelAdsClient
    {
        public const string ClassName = "com.ycoolgame.channelAds.ChannelAdsClient";

        private readonly AndroidJavaObject activity;
        private readonly AndroidJavaProxy listener;
        private object[] adUnitId = new object[0];
        private bool loaded;

        public JavaChannelAdsClient(AndroidJavaObject activity, AndroidJavaProxy listener)
        {
            this.activity = activity;
            this.listener = listener;
        }

        /// <summary>Creates the ad item with whatever ids the game gives.</summary>
        public void CreateChannelAds(object[] ids)
        {
            adUnitId = ids;
        }

        /// <summary>Loads an ad: it is loaded at once and the listener hears onAdLoaded.</summary>
        public void LoadChannelAds()
        {
            loaded = true;
            Tell("onAdLoaded");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void ShowChannelAds()
        {
            ShowChannelAds("");
        }

        /// <summary>
        /// Shows the loaded ad: onAdOpening, onAdStarted, onAdRewarded(node), onAdClosed. The ad is
        /// used up (IsLoaded false until the next load). Nothing happens when no ad is loaded.
        /// </summary>
        public void ShowChannelAds(string node)
        {
            if (!loaded)
                return;
            loaded = false;
            Tell("onAdOpening");
            Tell("onAdStarted");
            Tell("onAdRewarded", node ?? "");
            Tell("onAdClosed");
        }

        public void HideChannelAds()
        {
        }

        public void DestroyChannelAds()
        {
            loaded = false;
        }

        /// <summary>No mediation adapter here.</summary>
        public string MediationAdapterClassName()
        {
            return null;
        }

        private void Tell(string method, params object[] args)
        {
            if (listener != null)
                listener.Invoke(method, args);
        }
    }
}
