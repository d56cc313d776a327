using System;
using UnityEngine;

namespace EvneTix.ChannelAds.Common
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// Java calls the lower-case on* methods by name through this proxy, so their names and string
    /// parameters must match the listener interface. Those calls may arrive on a Java thread rather
    /// than Unity's main thread.
    /// </summary>
    public class ChannelAdsClient : AndroidJavaProxy
    {
        private AndroidJavaObject AdsView;

        public event EventHandler<EventArgs> OnAdLoaded;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public event EventHandler<EventArgs> OnAdOpening;

        public event EventHandler<EventArgs> OnAdStarted;




        /// <summary>
        /// Reuses AdFailedToLoadEventArgs, but here Message carries the reward type string, not an
        /// error.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdRewarded;

        public event EventHandler<EventArgs> OnAdClick;

        public event EventHandler<EventArgs> OnAdClosed;

        public event EventHandler<EventArgs> OnAdLeavingApplication;


        public event EventHandler<EventArgs> OnVideoCloseAfterComplete;

        public event EventHandler<EventArgs> OnFrequency;

        public event EventHandler<AdFailedToLoadEventArgs> OnNetError;


        /// <summary>
        /// This interface name must stay equal to Utils.ChannelAdsListenerName, or Java cannot
        /// route callbacks here.
        /// </summary>
        public ChannelAdsClient() : base("com.ycoolgame.channelAds.IChannelAdsListener")
        {
            
            AndroidJavaClass UPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // Works only in an Android player, where UnityPlayer exposes currentActivity.
            AndroidJavaObject jo = UPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // Passing this as the listener is what lets the Java client raise the on* callbacks
            // below.
            this.AdsView = new AndroidJavaObject("com.ycoolgame.channelAds.ChannelAdsClient", jo, this);
        }


        /// <summary>  Create one Ads Item.  </summary>
        /// <param name="adUnitId">id</param>
        public void CreateChannelAds(object adUnitId)
        {
            // Wrapping the id makes the Java method receive exactly one argument.
            this.CreateChannelAds(new object[] { adUnitId });
        }

        /// <summary>  Create one Ads Item.  </summary>
        public void CreateChannelAds(object[] adUnitId)
        {
            // Each array element becomes a separate Java argument, so the length must match the
            // Java method's parameter count.
            this.AdsView.Call("CreateChannelAds", adUnitId);
        }

        /// <summary>  Loads an Ads request.  </summary>
        public void LoadChannelAds()
        {
            this.AdsView.Call("LoadChannelAds");
        }

        /// <summary>  return whether request is loaded.  </summary>
        public bool IsLoaded()
        {
            return this.AdsView.Call<bool>("IsLoaded");
        }

        /// <summary>  show this Ads.  </summary>
        public void ShowChannelAds()
        {
            this.AdsView.Call("ShowChannelAds");
        }

        /// <summary>  show this Ads.  </summary>
        public void ShowChannelAds(string node)
        {
            this.AdsView.Call("ShowChannelAds", node);
        }


        /// <summary>  hide this Ads.  </summary>
        public void HideChannelAds()
        {
            this.AdsView.Call("HideChannelAds");
        }

        /// <summary>  destory this Ads.  </summary>
        public void DestroyChannelAds()
        {
            this.AdsView.Call("DestroyChannelAds");
        }

        /// <summary>  return mediationAdapterClassName for current Ads.  </summary>
        public string MediationAdapterClassName()
        {
            return this.AdsView.Call<string>("MediationAdapterClassName");
        }



        /// <summary>  listener callback.  </summary>
        public void onAdLoaded()
        {
            // An event with no subscribers is null; the check keeps a callback from throwing. The
            // other callbacks follow the same pattern.
            if (OnAdLoaded != null)
            {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        /// <summary>  listener callback.  </summary>
        public void onAdFailedToLoad(string errorReason)
        {
            if (OnAdFailedToLoad != null)
            {
                AdFailedToLoadEventArgs args = new AdFailedToLoadEventArgs()
                {
                    Message = errorReason
                };
                OnAdFailedToLoad(this, args);
            }
        }

        /// <summary>  listener callback.  </summary>
        public void onAdOpening()
        {
            if (OnAdOpening != null)
            {
                OnAdOpening(this, EventArgs.Empty);
            }
        }

        /// <summary>  listener callback.  </summary>
        public void onAdStarted()
        {
            if (OnAdStarted != null)
            {
                OnAdStarted(this, EventArgs.Empty);
            }
        }

        /// <summary>  listener callback.  </summary>
        public void onAdClick()
        {
            if (OnAdClick != null)
            {
                OnAdClick(this, EventArgs.Empty);
            }
        }

        /// <summary>  listener callback.  </summary>
        public void onAdClosed()
        {
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }



        /// <summary>  listener callback with message.  </summary>
        public void onAdRewarded(string type)
        {
            if (OnAdRewarded != null)
            {
                AdFailedToLoadEventArgs args = new AdFailedToLoadEventArgs()
                {
                    Message = type
                };
                OnAdRewarded(this, args);
            }
        }

        /// <summary>  listener callback.  </summary>
        public void onAdLeftApplication()
        {
            if (OnAdLeavingApplication != null)
            {
                OnAdLeavingApplication(this, EventArgs.Empty);
            }
        }

        /// <summary>  listener callback.  </summary>
        public void onVideoCloseAfterComplete()
        {
            if (OnVideoCloseAfterComplete != null)
            {
                OnVideoCloseAfterComplete(this, EventArgs.Empty);
            }
        }

        /// <summary>  listener callback.  </summary>
        public void onFrequency()
        {
            if (OnFrequency != null)
            {
                OnFrequency(this, EventArgs.Empty);
            }
        }

        /// <summary>  listener callback.  </summary>
        public void onNetError(string error)
        {
            if (OnNetError != null)
            {
                AdFailedToLoadEventArgs args = new AdFailedToLoadEventArgs()
                {
                    Message = error
                };
                OnNetError(this, args);
            }
        }



        

        /// <summary>  call java function.  </summary>
        /// <param name="_methodName">function name</param>
        public T Call<T>(string _methodName)
        {
            // An empty array targets a Java overload that takes no parameters.
            return this.Call<T>(_methodName, new object[0]);
        }

        /// <summary>  call java function.  </summary>
        /// <param name="_methodName">function name</param>
        /// <param name="_content">parameters</param>
        public T Call<T>(string _methodName, object[] _content)
        {
            // Any method name can be reached here, so a wrong name or signature fails at runtime,
            // not at compile time.
            return this.AdsView.Call<T>(_methodName, _content);
        }


        /// <summary>  call java function.  </summary>
        /// <param name="_methodName">function name</param>
        public void Call(string _methodName)
        {
            this.AdsView.Call(_methodName);
        }

        /// <summary>  call java function.  </summary>
        /// <param name="_methodName">function name</param>
        /// <param name="_content">parameters</param>
        public void Call(string _methodName, object[] _content)
        {
            this.AdsView.Call(_methodName, _content);
        }
    }
}
