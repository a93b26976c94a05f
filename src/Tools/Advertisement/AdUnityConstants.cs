namespace Tools.Advertisement
{
    public static class AdUnityConstants
    {
        public const string DEBUG_MODE = "DEBUG_MODE";
        /// <summary>
        /// getAppId reads this key, or IOS_APP_ID on the iPhone.
        /// </summary>
        public const string ANDROID_APP_ID = "ANDROID_APP_ID";
        public const string IOS_APP_ID = "IOS_APP_ID";
    }
}
