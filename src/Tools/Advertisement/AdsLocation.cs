namespace Tools.Advertisement
{
    /// <summary>
    /// Contains the banner's location.
    /// </summary>
    public enum AdsLocation
    {
        /// <summary>
        /// Screen anchor for a banner.
        /// </summary>
        TopLeft,
        TopCenter,
        TopRight,
        Centered,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}
