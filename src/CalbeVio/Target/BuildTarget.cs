using UnityEngine;

namespace CalbeVio.Target
{
    // Build target
    public static class BuildTarget
    {
        public static bool IsAnyAndroid()
        {
            return Application.platform == RuntimePlatform.Android;
        }

        public static bool IsIOS()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer;
        }

        public static bool IsAndroidAmazon()
        {
            #if UNITY_ANDROID_AMAZON
            return true;
            #else
            return false;
            #endif
        }

        public static bool IsAndroidGooglePlay()
        {
            return IsAnyAndroid () && !IsAndroidAmazon ();
        }

        public static bool IsEditor()
        {
            #if UNITY_EDITOR
            return true;
            #else
            return false;
            #endif
        }
    }
}
