namespace Tools.Advertisement
{
    /// <summary>
    /// Contains the ad event ids.
    /// </summary>
    public enum AdsEventIds
    {
        /// <summary>
        /// Video has a skipped event; interstitials do not.
        /// </summary>
        ON_VIDEO_FINISHED = 1,
        ON_VIDEO_SKIPPED = 2,
        ON_VIDEO_FAILED = 3,
        ON_VIDEO_CONTINUE = 4,

        ON_INTERSTITIAL_FINISHED = 5,
        ON_INTERSTITIAL_FAILED = 6,
        ON_INTERSTITIAL_CONTINUE = 7
    }
}
