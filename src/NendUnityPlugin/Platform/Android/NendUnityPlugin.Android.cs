using UnityEngine;

#if UNITY_ANDROID && !UNITY_EDITOR
namespace NendUnityPlugin.Platform.Android
{
    internal class CommonUtils
    {
        private const string UnityPlayerClassName = "com.unity3d.player.UnityPlayer";

        private AndroidJavaObject m_JavaObject = null;

        public CommonUtils ()
        {
        }

        internal static AndroidJavaObject GetCurrentActivity ()
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass(UnityPlayerClassName)) {
                return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
    }
}
#endif
