/*
 * Drives the AdBranobex SDK as one Ads back end. initialize reads banner and interstitial unit
 * arrays and a wall object from the parameters and hands them to the SDK once, on a supported
 * platform. update then marks the back end initialized on its first due poll without asking the
 * SDK. Show and hide calls turn the ad name into an array index that defaults to 0, and load and
 * refresh calls do nothing. The flags and one-shot callbacks used here are inherited and cleared
 * by shutdown.
 */
using System;
using Tools.Utils;
using UnityEngine;

namespace Tools.Advertisement.Branobex
{
  /// <summary>
  /// AdBranobex back end. Ad units come in at init as arrays, and show or hide calls address them by
  /// index parsed from the ad name.
  /// </summary>
  public class AdsBranobex : Ads
  {
    //
    // Fields
    //
    #region Fields
    private float m_initUpdateInterval = 0.1f;
    private float m_initStartTime = 0f;
    private double m_initLastInterval = 0f;
    #endregion

    //
    // Properties
    //
    #region Properties
    private bool isPlatformSupported
    {
      get
      {
        return Application.isEditor || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
      }
    }
    #endregion

    //
    // Methods
    //
    #region Constructor
    public AdsBranobex()
    {
      // Only the first instance constructed becomes the shared s_instance; later ones leave it
      // unchanged.
      if (s_instance == null)
      {
        s_instance = this;
      }
    }
    #endregion Constructor

    #region Public
    /// <summary>
    /// p_args must be non-null, because getBool is called on it directly even though the list
    /// helpers accept null. m_isInitializing stays true until shutdown, even when the platform
    /// check fails, so a repeat call returns at the guard.
    /// </summary>
    public override void initialize(Parameters p_args)
    {
      // already initializing
      if (m_isInitializing)
      {
        return;
      }

      // flag as initializing
      m_isInitializing = true;

      m_isDebugMode = true;
      m_initUpdateInterval = 0.1f;
      m_initStartTime = 0;
      m_initLastInterval = 0;

      AdBranobexBannerAd[] bannerAds = null;
      AdBranobexIntersAd[] interstitialAds = null;
      AdBranobexWallAd wallAds = null;

      bannerAds = getBannerAds(p_args);
      interstitialAds = getInterstitialAds(p_args);
      wallAds = getWallAds(p_args);

      m_isDebugMode = p_args.getBool(AdBranobexConstants.DEBUG_MODE, true);

      if (canInitializeBranobex() == true)
      {
        Log.info("[TOOLS] " + string.Format("Initializing Branobex for game ID with test mode {0}...", m_isDebugMode ? "enabled" : "disabled"));

        // Convert.ToInt32 maps true to 1 and false to 0, and that integer is cast to TestMode; for
        // example, the default true becomes (TestMode)1.
        int debugMode = Convert.ToInt32(m_isDebugMode);

        AdBranobex.initialize((TestMode)debugMode, bannerAds, interstitialAds, wallAds);
      }

      // The start time is in scaled game time, while update polls on Time.realtimeSinceStartup;
      // the logged duration is the Time.time difference.
      m_initStartTime = Time.time;
    }

    /// <summary>
    /// Load and refresh are no-ops here, as ad units reach the SDK only through initialize.
    /// </summary>
    public override void loadBanner(Parameters p_args)
    {
    }

    public override void loadInterstitial(Parameters p_args)
    {
    }

    public override void loadVideo(Parameters p_args)
    {
    }

    public override void refreshBanner()
    {
    }

    public override void refreshInterstitial()
    {
    }

    public override void refreshVideo()
    {
    }

    /// <summary>
    /// No SDK call is made. With video enabled the failed callback runs and is cleared, then the
    /// continue callback runs and is cleared whether or not video is enabled.
    /// </summary>
    public override void showVideo(string p_adName)
    {
      if (m_isVideoEnabled == true)
      {        
        if (m_onVideoFailed != null)
        {
          m_onVideoFailed();
          m_onVideoFailed = null;
        }        
      }

      if (m_onVideoContinue != null)
      {
        m_onVideoContinue();
        m_onVideoContinue = null;
      }
    }

    public override void showInterstitial(string p_adName)
    {
      // A disabled type or an unsupported platform reports failure and then continue, clearing
      // each callback after it runs, and nothing is shown.
      if (m_isInterstitialEnabled == false || canShowInterstitial() == false)
      {
        if (m_onInterstitialFailed != null)
        {
          m_onInterstitialFailed();
          m_onInterstitialFailed = null;
        }

        if (m_onInterstitialContinue != null)
        {
          m_onInterstitialContinue();
          m_onInterstitialContinue = null;
        }

        return;
      }

      int adIndex = 0;

      // TryParse leaves adIndex at 0 on failure, including a null name. For example, "2" shows
      // unit 2, while "abc" logs a warning and shows unit 0.
      if (!int.TryParse(p_adName, out adIndex))
      {
        Log.warning("[TOOLS] " + "Unable to parse p_adName on showInterstitial. Setting default 0 index");
      }
      
      AdBranobex.showInterstitial(adIndex);
    }

    public override void showBanner(string p_adName)
    {
      // When banners are disabled nothing is called and m_isBannerVisible keeps its value. A null
      // or empty name means unit 0 without a warning, and the flag is set before the SDK call, so
      // it reflects the request.
      if (m_isBannerEnabled == true)
      {
        if (string.IsNullOrEmpty(p_adName))
        {
          m_isBannerVisible = true;
          AdBranobex.showBanner(0);
        }
        else
        {
          int adIndex = 0;

          if (!int.TryParse(p_adName, out adIndex))
          {
            Log.warning("[TOOLS] " + "Unable to parse p_adName on showBanner. Setting default 0 index");
          }

          m_isBannerVisible = true;

          AdBranobex.showBanner(adIndex);
        }
      }
    }

    public override void hideBanner(string p_adName)
    {
      // Mirrors showBanner: disabled banners leave everything unchanged, an empty name hides unit
      // 0, and an unparsable one falls back to 0 with a warning.
      if (m_isBannerEnabled == true)
      {
        if (string.IsNullOrEmpty(p_adName))
        {
          m_isBannerVisible = false;
          AdBranobex.hideBanner(0);
        }
        else
        {
          int adIndex = 0;

          if (!int.TryParse(p_adName, out adIndex))
          {
            Log.warning("[TOOLS] " + "Unable to parse p_adName on hideBanner. Setting default 0 index");
          }

          m_isBannerVisible = false;

          AdBranobex.hideBanner(adIndex);
        }
      }
    }

    public override bool isInterstitialReady()
    {
      return m_isInterstitialReady;
    }

    public override bool isVideoReady()
    {
      return m_isVideoReady;
    }

    public override bool isBannerReady()
    {
      return m_isBannerReady;
    }

    public override bool isBannerVisible()
    {
      return m_isBannerVisible;
    }

    /// <summary>
    /// With m_initLastInterval at 0 and an interval of 0.1, the first update at or after 0.1 s of
    /// real time since startup marks the back end initialized. After that, the early return makes
    /// this a no-op until shutdown.
    /// </summary>
    public override void update(float p_deltaTimeMs)
    {
      if (m_isInitializing == false || m_isInitialized == true)
      {
        return;
      }

      // verify initialized interval
      float curTime = Time.realtimeSinceStartup;
      double nextPollTime = m_initLastInterval + m_initUpdateInterval;

      if (curTime >= nextPollTime)
      {
        m_isInitialized = true;
        float initTotalTime = Time.time - m_initStartTime;
        Log.info("[TOOLS] " + string.Format("Branobex was initialized in {0:F1} seconds.", initTotalTime));
        m_initLastInterval = 0;

        m_initLastInterval = curTime;
      }
    }

    /// <summary>
    /// The enabled flags are cleared too, so they must be set again after a later initialize.
    /// m_initUpdateInterval is zeroed here and restored to 0.1 by initialize.
    /// </summary>
    public override void shutdown()
    {
      Log.info("[TOOLS] " + "Shutting down Branobex");

      m_isInitialized = false;
      m_isInitializing = false;
      m_isDebugMode = false;
      m_isBannerEnabled = false;
      m_isInterstitialEnabled = false;
      m_isVideoEnabled = false;
      m_isBannerReady = false;
      m_isInterstitialReady = false;
      m_isVideoReady = false;
      m_isBannerVisible = false;
      m_initUpdateInterval = 0f;
      m_initStartTime = 0f;
      m_initLastInterval = 0f;

      m_onVideoFinished = null;
      m_onVideoSkipped = null;
      m_onVideoFailed = null;
      m_onVideoContinue = null;
      m_onInterstitialFinished = null;
      m_onInterstitialFailed = null;
      m_onInterstitialContinue = null;
    }
    #endregion

    #region Private
    private bool canInitializeBranobex()
    {
      if (isPlatformSupported == false)
      {
        Log.warning("[TOOLS] " + "Branobex is not supported on the current runtime platform.");
        return false;
      }

      return true;
    }

    /// <summary>
    /// Only the platform is checked; ad readiness is not consulted before showing.
    /// </summary>
    private bool canShowInterstitial()
    {
      if (isPlatformSupported == false)
      {
        Log.warning("[TOOLS] " + "Branobex is not supported on the current runtime platform.");
        return false;
      }
      
      return true;
    }

    private AdBranobexBannerAd[] getBannerAds(Parameters p_params)
    {
      if (p_params == null)
      {
        return null;
      }

      // If BANNER_ADS is absent, there is no banner list (null).
      // Elements of any other type make ToArray throw rather than being filtered out.
      return p_params.getArrayList(AdBranobexConstants.BANNER_ADS, null) != null ? p_params.getArrayList(AdBranobexConstants.BANNER_ADS, null).ToArray(typeof(AdBranobexBannerAd)) as AdBranobexBannerAd[] : null;
    }

    private AdBranobexIntersAd[] getInterstitialAds(Parameters p_params)
    {
      if (p_params == null)
      {
        return null;
      }

      // Same rule as the banner list: an absent key gives null, and every element must be an
      // AdBranobexIntersAd.
      return p_params.getArrayList(AdBranobexConstants.INTERSTITIAL_ADS, null) != null ? p_params.getArrayList(AdBranobexConstants.INTERSTITIAL_ADS, null).ToArray(typeof(AdBranobexIntersAd)) as AdBranobexIntersAd[] : null;
    }

    /// <summary>
    /// Unlike the list helpers, the as cast yields null for a value of the wrong type instead of
    /// throwing.
    /// </summary>
    private AdBranobexWallAd getWallAds(Parameters p_params)
    {
      if (p_params == null)
      {
        return null;
      }

      return p_params.getObject(AdBranobexConstants.WALL_ADS, null) as AdBranobexWallAd;
    }
    #endregion
  }
}
