/*
 * Drives the Prime31 Chartboost SDK as an Ads back end for interstitials and rewarded videos;
 * banner and refresh calls do nothing. initialize checks the current platform's app id and
 * signature, subscribes to the SDK events, starts the SDK and asks it to cache each enabled type
 * at a location taken from the parameters or a default. update then polls the cache until every
 * enabled type is ready. The locations set by the load methods are shared with the show and
 * readiness calls. SDK events update the inherited readiness flags and run one-shot callbacks, and
 * shutdown resets the state and unsubscribes.
 */
using Prime31;
using Tools.Utils;
using UnityEngine;

namespace Tools.Advertisement.Chartboost
{
  using Chartboost = Prime31.Chartboost;

  public class AdsChartboost : Ads
  {
    //
    // Constants
    //
    #region Constants
    private const string DEFAULT_VIDEO_LOCATION = "VideoSpot";
    /// <summary>
    /// These fallback cache locations are used when no parameters are given or the location value
    /// is null or empty.
    /// </summary>
    private const string DEFAULT_INTERSTITIAL_LOCATION = "IntersSpot";
    #endregion

    //
    // Delegates and Events
    //
    #region Delegates and Events
    #endregion

    //
    // Fields
    //
    #region Fields
    private float m_initUpdateInterval = 0.1f;
    private float m_initStartTime = 0f;
    private double m_initLastInterval = 0f;

    /// <summary>
    /// Both Android and iOS credentials are passed to the SDK init, but only the current platform's
    /// pair is checked before initializing.
    /// </summary>
    private string m_androidAppId = null;
    private string m_androidAppSignature = null;
    private string m_iosAppId = null;
    private string m_iosAppSignature = null;
    /// <summary>
    /// Set only by loadInterstitial and loadVideo while that type is enabled, so they stay null
    /// until then, and the show and readiness calls pass them to the SDK as they are.
    /// </summary>
    private string m_interstitialLocation = null;
    private string m_videoLocation = null;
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
    public AdsChartboost()
    {
      // Only the first instance constructed becomes s_instance.
      if (s_instance == null)
      {
        s_instance = this;
      }
    }
    #endregion Constructor

    #region Public
    /// <summary>
    /// The enabled flags must already be true for initialize to cache anything, since the load
    /// calls it makes return at once for disabled types. p_args must be non-null because getString
    /// is called on it directly. m_isInitializing stays set until shutdown, even when the
    /// credential check fails, so a repeat call returns at the guard.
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

      string androidAppId = null;
      string androidAppSignature = null;
      string iosAppId = null;
      string iosAppSignature = null;

      androidAppId = p_args.getString(AdChartboostConstants.ANDROID_APP_ID, null);
      androidAppSignature = p_args.getString(AdChartboostConstants.ANDROID_APP_SIGNATURE, null);
      iosAppId = p_args.getString(AdChartboostConstants.IOS_APP_ID, null);
      iosAppSignature = p_args.getString(AdChartboostConstants.IOS_APP_SIGNATURE, null);
      m_isDebugMode = p_args.getBool(AdChartboostConstants.DEBUG_MODE, true);

      // Stored on the instance because canInitializeChartboost reads the fields, not these locals.
      m_androidAppId = androidAppId;
      m_androidAppSignature = androidAppSignature;
      m_iosAppId = iosAppId;
      m_iosAppSignature = iosAppSignature;

      if (canInitializeChartboost() == true)
      {
        Log.info("[TOOLS] " + string.Format("Initializing Chartboost with test mode {0}...", m_isDebugMode ? "enabled" : "disabled"));
        
        // Handlers are subscribed before init and the cache requests, so events those calls lead
        // to reach them; they are subscribed only when the checks pass.
        initializeEventCallbacks();
        Chartboost.init(m_androidAppId, m_androidAppSignature, m_iosAppId, m_iosAppSignature, true);

        loadInterstitial(p_args);
        loadVideo(p_args);
      }

      // Scaled game time, used only for the logged duration; polling uses real time.
      m_initStartTime = Time.time;
    }

    public override void loadBanner(Parameters p_args)
    {
    }

    public override void loadInterstitial(Parameters p_args)
    {
      // When this type is disabled, the location field keeps its previous value, which is null on
      // first use.
      if (m_isInterstitialEnabled == true)
      {
        m_interstitialLocation = getInterstitialLocation(p_args);

        // A cache request is sent only when nothing is cached at that location yet, so repeat
        // calls don't request it again.
        if (Chartboost.hasCachedInterstitial(m_interstitialLocation) == false)
        {
          Log.info("[TOOLS] " + string.Format("Caching Interstitials at location {0}", m_interstitialLocation));
          Chartboost.cacheInterstitial(m_interstitialLocation);
        }
      }
    }

    public override void loadVideo(Parameters p_args)
    {
      if (m_isVideoEnabled == true)
      {
        m_videoLocation = getVideoLocation(p_args);

        if (Chartboost.hasCachedRewardedVideo(m_videoLocation) == false)
        {
          Log.info("[TOOLS] " + string.Format("Caching Video at location {0}", m_videoLocation));
          Chartboost.cacheRewardedVideo(m_videoLocation);
        }
      }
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
    /// Exactly one one-shot callback runs on each early exit and is then cleared, so it fires at
    /// most once per registration. A missing cache reports failure only while video is enabled;
    /// disabled video reports continue.
    /// </summary>
    public override void showVideo(string p_adName)
    {
      if (m_isVideoEnabled == true && canShowVideo() == false)
      {
        if (m_onVideoFailed != null)
        {
          m_onVideoFailed();
          m_onVideoFailed = null;
        }
        return;
      }

      if (m_isVideoEnabled == false)
      {
        if (m_onVideoContinue != null)
        {
          m_onVideoContinue();
          m_onVideoContinue = null;
        }

        return;
      }

      // Shows at the location chosen by the last loadVideo call made while video was enabled.
      Chartboost.showRewardedVideo(m_videoLocation);
    }

    /// <summary>
    /// Same as showVideo: when enabled, a missing cache reports failure; disabled reports continue;
    /// otherwise show.
    /// </summary>
    public override void showInterstitial(string p_adName)
    {
      if (m_isInterstitialEnabled == true && canShowInterstitial() == false)
      {
        if (m_onInterstitialFailed != null)
        {
          m_onInterstitialFailed();
          m_onInterstitialFailed = null;
        }

        return;
      }

      if (m_isInterstitialEnabled == false)
      {
        if (m_onInterstitialContinue != null)
        {
          m_onInterstitialContinue();
          m_onInterstitialContinue = null;
        }

        return;
      }

      Chartboost.showInterstitial(m_interstitialLocation);
    }

    public override void showBanner(string p_adName)
    {
    }

    public override void hideBanner(string p_adName)
    {
    }

    public override bool isBannerReady()
    {
      return m_isBannerReady;
    }

    public override bool isInterstitialReady()
    {
      // Asks the SDK on each call and overwrites the flag that the cache events set, so this
      // answer replaces an earlier event's.
      m_isInterstitialReady = Chartboost.hasCachedInterstitial(m_interstitialLocation);
      return m_isInterstitialReady;
    }

    public override bool isVideoReady()
    {
      m_isVideoReady = Chartboost.hasCachedRewardedVideo(m_videoLocation);
      return m_isVideoReady;
    }

    public override bool isBannerVisible()
    {
      return m_isBannerVisible;
    }

    /// <summary>
    /// Polls the SDK about every 0.1 s in real time until each enabled ad type is cached, then marks the
    /// back end initialized. Example: last poll at 2.00 s gives the next one at or after 2.10 s.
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
        // A disabled type counts as ready, and the short-circuit skips its SDK query. For example,
        // with both types disabled, the first due poll marks the back end initialized.
        bool isInterstitialReady = m_isInterstitialEnabled == false || Chartboost.hasCachedInterstitial(m_interstitialLocation);
        bool isVideoReady = m_isVideoEnabled == false || Chartboost.hasCachedRewardedVideo(m_videoLocation);

        if (isInterstitialReady == true && isVideoReady == true)
        {
          m_isInitialized = true;
          float initTotalTime = Time.time - m_initStartTime;
          Log.info("[TOOLS] " + string.Format("Chartboost was initialized in {0:F1} seconds.", initTotalTime));
          m_initLastInterval = 0;
        }

        // The poll time moves forward whether or not both types are ready, so a failed check waits
        // another 0.1 s.
        m_initLastInterval = curTime;
      }
    }

    public override void shutdown()
    {
      Log.info("[TOOLS] " + "Shutting down Chartboost");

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

      // Credentials and locations are cleared as well, so the next initialize reads them from its
      // parameters again.
      m_androidAppId = null;
      m_androidAppSignature = null;
      m_iosAppId = null;
      m_iosAppSignature = null;
      m_interstitialLocation = null;
      m_videoLocation = null;

      // Removes the same handlers that initializeEventCallbacks adds. Removing a delegate that was
      // never added leaves the delegate unchanged, so this also holds when initialize never
      // subscribed.
      disposeEventCallbacks();
    }
    #endregion

    #region Private
    /// <summary>
    /// Any cached location sets the flag; p_location is not compared with m_interstitialLocation.
    /// </summary>
    private void didCacheInterstitialEvent(string p_location)
    {
      Log.info("[TOOLS] " + "Interstitial Ready!: " + p_location);
      m_isInterstitialReady = true;
    }

    /// <summary>
    /// A load failure also runs the pending failed callback, once, if a caller has registered one.
    /// </summary>
    private void didFailToLoadInterstitialEvent(string p_location, string p_error)
    {
      Log.info("[TOOLS] " + "Interstitial Failed!: " + p_location + ", error: " + p_error);
      m_isInterstitialReady = false;

      if (m_onInterstitialFailed != null)
      {
        m_onInterstitialFailed();
        m_onInterstitialFailed = null;
      }
    }

    /// <summary>
    /// Runs the finished callback whatever the reason string is, then clears it.
    /// </summary>
    private void didFinishInterstitialEvent(string p_location, string p_reason)
    {
      Log.info("[TOOLS] " + "Interstitial Finished!: " + p_location + ", reason: " + p_reason);

      if (m_onInterstitialFinished != null)
      {
        m_onInterstitialFinished();
        m_onInterstitialFinished = null;
      }
    }

    private void didCacheRewardedVideoEvent(string p_location)
    {
      Log.info("[TOOLS] " + "Video Ready!: " + p_location);
      m_isVideoReady = true;
    }

    /// <summary>
    /// p_reward is only logged. Both this handler and didFinishRewardedVideoEvent run
    /// m_onVideoFinished; whichever arrives first clears it, so the other finds null.
    /// </summary>
    private void didCompleteRewardedVideoEvent(int p_reward)
    {
      Log.info("[TOOLS] " + "Video Complete!: " + p_reward);

      if (m_onVideoFinished != null)
      {
        m_onVideoFinished();
        m_onVideoFinished = null;
      }
    }

    /// <summary>
    /// Clears m_isVideoReady, but a later isVideoReady call asks the SDK again and overwrites it.
    /// </summary>
    private void didFailToLoadRewardedVideoEvent(string p_location, string p_error)
    {
      Log.info("[TOOLS] " + "Video Failed!: " + p_location + ", error: " + p_error);
      m_isVideoReady = false;

      if (m_onVideoFailed != null)
      {
        m_onVideoFailed();
        m_onVideoFailed = null;
      }
    }

    private void didFinishRewardedVideoEvent(string p_location, string p_reason)
    {
      Log.info("[TOOLS] " + "Video Finished!: " + p_location + ", reason: " + p_reason);

      if (m_onVideoFinished != null)
      {
        m_onVideoFinished();
        m_onVideoFinished = null;
      }
    }

    /// <summary>
    /// Only the running platform's credentials are required: IPhonePlayer checks the iOS pair, and
    /// any other platform, the editor included, checks the Android pair. For example, Android with
    /// an id but no signature logs a warning and returns false.
    /// </summary>
    private bool canInitializeChartboost()
    {
      if (isPlatformSupported == false)
      {
        Log.warning("[TOOLS] " + "Admob is not supported on the current runtime platform.");
        return false;
      }

      // platform specifics
      bool isIos = Application.platform == RuntimePlatform.IPhonePlayer;
      if (string.IsNullOrEmpty(isIos ? m_iosAppId : m_androidAppId))
      {
        Log.warning("[TOOLS] " + (isIos ? "iOS" : "Android") + " App Id not specified!");
        return false;
      }

      if (string.IsNullOrEmpty(isIos ? m_iosAppSignature : m_androidAppSignature))
      {
        Log.warning("[TOOLS] " + (isIos ? "iOS" : "Android") + " App Signature not specified!");
        return false;
      }

      return true;
    }

    /// <summary>
    /// Readiness here comes from the SDK cache query, not from the m_isVideoReady flag.
    /// </summary>
    private bool canShowVideo()
    {
      if (Chartboost.hasCachedRewardedVideo(m_videoLocation) == false)
      {
        Log.warning("[TOOLS] " + "Chartboost video is not ready at" + m_videoLocation);
        return false;
      }

      return true;
    }

    private bool canShowInterstitial()
    {
      if (Chartboost.hasCachedInterstitial(m_interstitialLocation) == false)
      {
        Log.warning("[TOOLS] " + "Chartboost interstitials is not ready at " + m_interstitialLocation);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Each handler is added once per call; initialize reaches this only past its guard, and
    /// shutdown removes them again.
    /// </summary>
    private void initializeEventCallbacks()
    {
      Chartboost.didCacheInterstitialEvent += this.didCacheInterstitialEvent;
      Chartboost.didFailToCacheInterstitialEvent += this.didFailToLoadInterstitialEvent;
      Chartboost.didFinishInterstitialEvent += this.didFinishInterstitialEvent;

      Chartboost.didCacheRewardedVideoEvent += this.didCacheRewardedVideoEvent;
      Chartboost.didCompleteRewardedVideoEvent += this.didCompleteRewardedVideoEvent;
      Chartboost.didFailToLoadRewardedVideoEvent += this.didFailToLoadRewardedVideoEvent;
      Chartboost.didFinishRewardedVideoEvent += this.didFinishRewardedVideoEvent;
    }

    private void disposeEventCallbacks()
    {
      Chartboost.didCacheInterstitialEvent -= this.didCacheInterstitialEvent;
      Chartboost.didFailToCacheInterstitialEvent -= this.didFailToLoadInterstitialEvent;
      Chartboost.didFinishInterstitialEvent -= this.didFinishInterstitialEvent;

      Chartboost.didCacheRewardedVideoEvent -= this.didCacheRewardedVideoEvent;
      Chartboost.didCompleteRewardedVideoEvent -= this.didCompleteRewardedVideoEvent;
      Chartboost.didFailToLoadRewardedVideoEvent -= this.didFailToLoadRewardedVideoEvent;
      Chartboost.didFinishRewardedVideoEvent -= this.didFinishRewardedVideoEvent;
    }

    /// <summary>
    /// For example, null parameters give IntersSpot, an empty value gives IntersSpot, and a value
    /// of Level1 is returned unchanged.
    /// </summary>
    private string getInterstitialLocation(Parameters p_params)
    {
      if (p_params == null)
      {
        return DEFAULT_INTERSTITIAL_LOCATION;
      }

      string location = p_params.getString(AdChartboostConstants.INTERSTITIAL_LOCATION, null);

      if (string.IsNullOrEmpty(location))
      {
        location = DEFAULT_INTERSTITIAL_LOCATION;
      }

      return location;
    }

    /// <summary>
    /// Resolves the location the same way as getInterstitialLocation, falling back to VideoSpot.
    /// </summary>
    private string getVideoLocation(Parameters p_params)
    {
      if (p_params == null)
      {
        return DEFAULT_VIDEO_LOCATION;
      }

      string location = p_params.getString(AdChartboostConstants.VIDEO_LOCATION, null);

      if (string.IsNullOrEmpty(location))
      {
        location = DEFAULT_VIDEO_LOCATION;
      }

      return location;
    }
    #endregion
  }
}
