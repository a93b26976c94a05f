using UnityEngine;
using System.Collections.Generic;

using Tools.Utils;

namespace Tools.Tracking
{
    /// <summary>
    /// Tracking bridge.
    /// </summary>
    internal class TrackingBridge : MonoBehaviour
    {
        // singleton instance
        private static TrackingBridge s_instance = null;

        private Tracking m_trackingProvider = null;

        /// <summary>
        /// Gets an instance of the TrackingBridge class.
        /// </summary>
        /// <value>The instance.</value>
        public static TrackingBridge instance
        {
            get
            {
                // An instance already in the scene is reused before a new one is created.
                if (null == s_instance)
                {
                    s_instance = Object.FindObjectOfType<TrackingBridge>();
                }

                if (null == s_instance)
                {
                    // The hidden object is created on demand and kept across scene loads.
                    GameObject go = new GameObject("TrackingBridgeObject")
                        {
                            hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector
                        };

                    s_instance = go.AddComponent<TrackingBridge>();
                    Object.DontDestroyOnLoad(go);
                }

                return s_instance;
            }
        }

        /// <summary>
        /// Awake this instance.
        /// </summary>
        public void Awake()
        {
            // add the singleton instance
            if (null == s_instance)
            {
                s_instance = this;
            }
            else
            {
                // Duplicates are destroyed so that a single bridge owns the provider.
                Destroy(gameObject);
            }

            Object.DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Raises the disable event.
        /// </summary>
        public void OnDisable()
        {
            // if the tracking provider isn't null then shut it down and clear it
            if (m_trackingProvider != null)
            {
                // Disabling the bridge shuts the provider down and drops it; sendLog then does
                // nothing until initialize is called again.
                m_trackingProvider.shutdown();
                m_trackingProvider = null;
            }
        }

        /// <summary>
        /// Initialize the specified p_trackerId and p_args.
        /// </summary>
        /// <param name="p_trackerId">P tracker identifier.</param>
        /// <param name="p_args">P parameters.</param>
        public void initialize(TrackerId p_trackerId, Parameters p_args = null)
        {
            // Only Flurry is handled; any other id leaves the current provider unchanged.
            if (p_trackerId == TrackerId.TRACKER_FLURRY)
            {
                m_trackingProvider = new TrackingFlurry();
            }
            else
            {
                // nothing else is supported
                return;
            }

            m_trackingProvider.initialize(p_args);
        }

        /// <summary>
        /// Sends the log.
        /// </summary>
        /// <param name="p_eventName">P event name.</param>
        /// <param name="p_params">P parameters.</param>
        public void sendLog( string p_eventName, Dictionary<string,string> p_params )
        {
            // Events sent before initialize are dropped silently.
            if ( m_trackingProvider == null )
            {
                return;
            }

            m_trackingProvider.sendLog( p_eventName, p_params );
        }

        /// <summary>
        /// Shutdown this instance.
        /// </summary>
        public void shutdown()
        {
            if ( m_trackingProvider == null )
            {
                return;
            }

            // The provider is kept after shutdown, so sendLog still forwards to it.
            m_trackingProvider.shutdown();
        }

    }
}
