namespace Tools.Advertisement
{
    /// <summary>
    /// Parameter keys for AdBranobex ad kinds.
    /// </summary>
    public static class AdBranobexConstants
    {
        public const string DEBUG_MODE = "DEBUG_MODE";
        public const string BANNER_ADS = "BANNER_ADS";
        public const string INTERSTITIAL_ADS = "INTERSTITIAL_ADS";
        public const string WALL_ADS = "WALL_ADS";
    }
}
