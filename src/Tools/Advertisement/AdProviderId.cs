namespace Tools.Advertisement
{
    /// <summary>
    /// Contains the different ad providers that will be used.
    /// </summary>
    public enum AdProviderId
    {
        /// <summary>
        /// Explicit values start at 1, so 0 matches no provider.
        /// </summary>
        AD_PROVIDER_UNITYADS = 1,
        AD_PROVIDER_CHARTBOOST = 2,
        AD_PROVIDER_BRANOBEX = 3,
        AD_PROVIDER_ADMOB = 4
    }
}
