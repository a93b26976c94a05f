namespace Assets.MainEnums
{
    /// <summary>
    /// Ad options.
    /// </summary>
    public enum AdsOptions
    {
        /// <summary>
        /// Whether ads are enabled.
        /// </summary>
        ADS_NONE,
        ADS_USE
    }
}
