/*
 * Holds the Java class names used to reach the Android channel and ad SDKs through Unity's Java
 * bridge, plus a logging helper that tags its messages.
 */
using UnityEngine;

namespace EvneTix.Channel
{
    public class Utils
    {
        public const string UnityActivityClassName = "com.unity3d.player.UnityPlayer";

        ///<summary>
        /// Android SDK Information
        /// 貌似控制SDK的Java类名
        /// </summary>
        public const string ChannelClassName = "com.ycoolgame.channelSDK.Android.ChannelControl";

        /// <summary>
        /// 貌似是回调类的名称
        /// </summary>
        public const string ChannelListenerName = "com.ycoolgame.channelSDK.Common.IChannelControlListener";

        /// <summary>
        /// 广告的回调类的名称
        /// </summary>
        public const string ChannelAdsListenerName = "com.ycoolgame.channelAds.IChannelAdsListener";
        public const string ChannelAdsClassName = "com.ycoolgame.channelAds.ChannelAdsClient";

        public static void CheckInitialization()
        {

        }

        public static void Log(string _str)
        {
            // Every message gets the same fixed prefix, so SDK lines can be filtered out of the
            // Unity log.
            Debug.Log("Unity_YKSDKs—Channer:" + _str);
        }

    }
}
