/*
 * Static entry point for the ad system. Every public method passes its arguments unchanged to one
 * AdsBridge and returns that bridge's answer, so no readiness, visibility or enabled state is kept
 * here. The bridge reference comes from AdsBridge.instance in the static constructor, which the
 * runtime runs before the first member access, so it is in place before any forwarded call.
 * initialize is the one call that names the provider, by AdProviderId, along with its parameters.
 */
using System;
using Tools.Utils;

namespace Tools.Advertisement
{
  public static class AdsManager
  {
    //
    // Class
    //
    #region Class
    #endregion

    //
    // Fields
    #region Fields
    private static AdsBridge m_adsBridge;
    #endregion

    //
    // Properties
    #region Properties
    #endregion

    //
    // Methods
    #region Constructor
    static AdsManager()
    {
      // The reference is read once here, so later changes to AdsBridge.instance are not seen by
      // this class.
      if (null == m_adsBridge)
      {
        m_adsBridge = AdsBridge.instance;
      }
    }
    #endregion


    #region Public
    public static void initialize(AdProviderId p_adProviderId, Parameters p_initParams)
    {
      m_adsBridge.initialize(p_adProviderId, p_initParams); 
    }

    public static void loadBanner(Parameters p_args = null)
    {
      m_adsBridge.loadBanner(p_args);
    }

    public static void loadInterstitial(Parameters p_args = null)
    {
      m_adsBridge.loadInterstitial(p_args);
    }

    public static void loadVideo(Parameters p_args = null)
    {
      m_adsBridge.loadVideo(p_args);
    }

    public static void refreshBanner()
    {
      m_adsBridge.refreshBanner();
    }

    public static void refreshInterstitial()
    {
      m_adsBridge.refreshInterstitial();
    }

    public static void refreshVideo()
    {
      m_adsBridge.refreshVideo();
    }

    public static void showVideo(string p_adName = null)
    {
      m_adsBridge.showVideo(p_adName);
    }

    public static void showInterstitial(string p_adName = null)
    {
      m_adsBridge.showInterstitial(p_adName);
    }

    public static void showBanner(string p_adName = null)
    {
      m_adsBridge.showBanner(p_adName);
    }

    public static void hideBanner(string p_adName = null)
    {
      m_adsBridge.hideBanner(p_adName);
    }

    public static bool isBannerReady()
    {
      return m_adsBridge.isBannerReady();
    }

    public static bool isInterstitialReady()
    {
      return m_adsBridge.isInterstitialReady();
    }

    public static bool isVideoReady()
    {
      return m_adsBridge.isVideoReady();
    }

    public static bool isBannerVisible()
    {
      return m_adsBridge.isBannerVisible();
    }

    /// <summary>
    /// Forwards teardown only; the bridge reference itself is kept, so later calls still reach the
    /// same bridge.
    /// </summary>
    public static void shutdown()
    {
      m_adsBridge.shutdown();
    }

    // misc
    public static bool isInitialized()
    {
      return m_adsBridge.isInitialized();
    }

    public static bool isDebugMode()
    {
      return m_adsBridge.isDebugMode();
    }

    public static bool isBannerEnabled()
    {
      return m_adsBridge.isBannerEnabled();
    }

    /// <summary>
    /// This setter overload shares the getter's name: passing a bool changes the flag on the
    /// bridge, and calling with no argument reads it.
    /// </summary>
    public static void isBannerEnabled(bool p_bannerEnabled)
    {
      m_adsBridge.isBannerEnabled(p_bannerEnabled);
    }

    public static bool isInterstitialEnabled()
    {
      return m_adsBridge.isInterstitialEnabled();
    }

    public static void isInterstitialEnabled(bool p_interstitialEnabled)
    {
      m_adsBridge.isInterstitialEnabled(p_interstitialEnabled);
    }

    public static bool isVideoEnabled()
    {
      return m_adsBridge.isVideoEnabled();
    }

    public static void isVideoEnabled(bool p_videoEnabled)
    {
      m_adsBridge.isVideoEnabled(p_videoEnabled);
    }

    /// <summary>
    /// Hands p_callback to the bridge for the given event id; how it is stored and when it fires is
    /// decided by the bridge.
    /// </summary>
    public static void registerCallback(AdsEventIds p_eventId, Action p_callback)
    {
      m_adsBridge.registerCallback(p_eventId, p_callback);
    }
    #endregion
  }
}
