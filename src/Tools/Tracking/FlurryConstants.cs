/*
 * Parameter keys read by TrackingFlurry.initialize: the API key and debug flag.
 */
namespace Tools.Tracking
{
    public static class FlurryConstants
    {
        public const string DEBUG_MODE = "DEBUG_MODE";
        public const string API_KEY = "API_KEY";
    }
}
