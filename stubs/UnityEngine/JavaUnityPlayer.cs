// Stand-in for the Java side of the Unity player (com.unity3d.player.UnityPlayer and its activity),
// written for this project: there is no Android activity here, only an object standing for it.
namespace UnityEngine
{
    /// <summary>com.unity3d.player.UnityPlayer: the static currentActivity.</summary>
    internal sealed class JavaUnityPlayer
    {
        public const string ClassName = "com.unity3d.player.UnityPlayer";

        private static AndroidJavaObject activity;

        /// <summary>The activity the game runs in (one for the whole run).</summary>
        public static AndroidJavaObject currentActivity
        {
            get
            {
                if (activity == null)
                    activity = new AndroidJavaObject(JavaUnityPlayerActivity.ClassName, typeof(JavaUnityPlayerActivity), new JavaUnityPlayerActivity());
                return activity;
            }
        }
    }

    /// <summary>com.unity3d.player.UnityPlayerActivity: stands for the activity; the game calls nothing on it.</summary>
    internal sealed class JavaUnityPlayerActivity
    {
        public const string ClassName = "com.unity3d.player.UnityPlayerActivity";
    }
}
