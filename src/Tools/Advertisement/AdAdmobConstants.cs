/*
 * Parameter key names for AdMob setup: debug flag, test devices, per-platform banner and
 * interstitial unit IDs, banner type and location; each string equals its constant's name.
 */
namespace Tools.Advertisement
{
    public static class AdAdmobConstants
    {
        public const string DEBUG_MODE = "DEBUG_MODE";
        public const string TEST_DEVICES = "TEST_DEVICES";
        public const string ANDROID_AD_UNIT_ID = "ANDROID_AD_UNIT_ID";
        public const string ANDROID_INTERSTITIAL_UNIT_ID = "ANDROID_INTERSTITIAL_UNIT_ID";
        public const string IOS_AD_UNIT_ID = "IOS_AD_UNIT_ID";
        public const string IOS_INTERSTITIAL_UNIT_ID = "IOS_INTERSTITIAL_UNIT_ID";
        public const string BANNER_TYPE = "BANNER_TYPE";
        public const string BANNER_LOCATION = "BANNER_LOCATION";
    }
}
