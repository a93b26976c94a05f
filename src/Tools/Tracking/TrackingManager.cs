using System.Collections.Generic;

using UnityEngine;

using Tools.Utils;

namespace Tools.Tracking
{
    /// <summary>
    /// Tracking manager, this class is in charge to control the flow
	/// off all the external service to be used specificaly with
	/// analytics systems
    /// </summary>
    public static class TrackingManager 
    {
		// bridge to make it able to send logs
        private static TrackingBridge m_trackingBridge = null;

        /// <summary>
        /// Gets the tracking bridge instance for the manager.
        /// </summary>
        static TrackingManager()
		{
            // create a new instance of tracking bridge if null
            if (null == TrackingManager.m_trackingBridge)
            {
                // The static constructor runs on first use and creates the bridge GameObject if
                // none exists.
                TrackingManager.m_trackingBridge = TrackingBridge.instance;
            }
        }

		/// <summary>
		/// Initialize the manager, this sets all the parameters need to init
		/// analytics systems
		/// </summary>
		/// <param name="p_trackerId">Constant to define what analytics service will be use</param>
		/// <param name="p_args">Set of parameters that will receive each service</param>
        public static void initialize(TrackerId p_trackerId, Parameters p_args = null)
		{
            // Only TrackerId.TRACKER_FLURRY sets up a provider; other ids are ignored.
            TrackingManager.m_trackingBridge.initialize(p_trackerId, p_args);
        }

		/// <summary>
		/// Send a new log that will be registration in the service initialized before
		/// </summary>
		/// <param name="p_eventName">Event Name.</param>
		/// <param name="p_params">Parameters.</param>
        public static void sendLog( string p_eventName, Dictionary<string,string> p_params )
        {
            // forward the log to the tracking bridge
            TrackingManager.m_trackingBridge.sendLog(p_eventName, p_params);
        }

		/// <summary>
		/// Close current session of analytics service
		/// </summary>
		public static void shutdown()
		{
			// Shuts down the provider but keeps it, so later logs are still forwarded.
			TrackingManager.m_trackingBridge.shutdown();
		}   
    }
}
