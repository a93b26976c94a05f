/*
 * Parameter key names for Chartboost setup: debug flag, per-platform app ID and signature, and
 * video and interstitial locations; each string equals its constant's name.
 */
namespace Tools.Advertisement
{
    public static class AdChartboostConstants
    {
        public const string DEBUG_MODE = "DEBUG_MODE";
        public const string ANDROID_APP_ID = "ANDROID_APP_ID";
        public const string ANDROID_APP_SIGNATURE = "ANDROID_APP_SIGNATURE";
        public const string IOS_APP_ID = "IOS_APP_ID";
        public const string IOS_APP_SIGNATURE = "IOS_APP_SIGNATURE";
        public const string VIDEO_LOCATION = "VIDEO_LOCATION";
        public const string INTERSTITIAL_LOCATION = "INTERSTITIAL_LOCATION";
    }
}
