namespace Tools.Advertisement
{
    /// <summary>
    /// Contains the ad banner's type.
    /// </summary>
    public enum AdsBannerType
    {
        /// <summary>
        /// Banner sizes, given as width by height.
        /// </summary>
        Phone_320x50,
        Tablet_300x250,
        Tablet_468x60,
        Tablet_728x90,
        SmartBanner
    }
}
