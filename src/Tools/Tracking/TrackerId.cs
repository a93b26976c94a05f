/*
 * Tracking providers; TrackingBridge.initialize creates a provider only for TRACKER_FLURRY.
 */
namespace Tools.Tracking
{
    public enum TrackerId
    {
        TRACKER_FLURRY = 1
    }
}
