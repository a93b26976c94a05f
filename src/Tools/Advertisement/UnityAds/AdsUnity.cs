using UnityEngine;


using UnityEngine.Advertisements;

using Tools.Utils;

namespace Tools.Advertisement.UnityAds
{
    /// <summary>
    /// Ad unity.
    /// </summary>
    public class AdsUnity : Ads
    {
        // default ad zones
        private const string DEFAULT_VIDEO_ZONE = "rewardedVideo";
        /// <summary>
        /// Zone id passed to both IsReady and Show for interstitials.
        /// </summary>
        private const string DEFAULT_INTERSTITIAL_ZONE = "video";

        // initialize vars
        private float m_initStartTime = 0.0f;
        private double m_initLastInterval = 0.0;
        /// <summary>
        /// Seconds between initialization polls in update; shutdown sets it to zero and initialize
        /// restores it.
        /// </summary>
        private float m_initUpdateInterval = 0.1f;

        // other vars
        private bool m_isVideoShowing = false;
        private bool m_isInterstitialShowing = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="Tools.Advertisement.UnityAds.AdsUnity"/> class.
        /// </summary>
        public AdsUnity()
        {
            // check if the s_instance is null then set
            if (AdsUnity.s_instance == null)
            {
                // Only the first constructed instance becomes s_instance; later instances never
                // replace it.
                AdsUnity.s_instance = this;
            }
        }

        /// <summary>
        /// Gets if the current running platform is supported.
        /// </summary>
        /// <value><c>true</c> if is platform supported; otherwise, <c>false</c>.</value>
        private bool isPlatformSupported
        {
            get
            {
                // The editor counts as supported so the ad flow can be exercised without a device
                // build.
                return Application.isEditor || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
            }
        }

        /// <summary>
        /// Initialize the specified p_args.
        /// </summary>
        /// <param name="p_args">P parameters.</param>
        public override void initialize(Parameters p_args)
        {
            // Calls while an initialization is pending are ignored; only shutdown clears this
            // flag.
            if (this.m_isInitializing)
            {
                return;
            }

            this.m_isInitializing = true;

            // set default vars
            this.m_isDebugMode = true;

            // Reset timers and showing flags so a call after shutdown starts from a clean state.
            this.m_initUpdateInterval = 0.1f;
            this.m_initStartTime = 0.0f;
            this.m_initLastInterval = 0.0;

            this.m_isVideoShowing = false;
            this.m_isInterstitialShowing = false;

            // variables
            string appId = null;

            // get parameters
            appId = this.getAppId(p_args);
            // Debug mode defaults to true when the key or the parameters are absent and is passed
            // to Initialize as the test-mode flag.
            this.m_isDebugMode = p_args == null || p_args.getBool(AdUnityConstants.DEBUG_MODE, true);

            // check if app id is not null
            if (this.canInitializeUnityAds(appId))
            {
                Log.info("[TOOLS] " + string.Format("Initializing Unity Ads with app ID {0} and test mode {1}...", appId, this.m_isDebugMode ? "enabled" : "disabled"));
                
                // set log level
                this.setDebugLevel(UnityEngine.Advertisements.Advertisement.DebugLevel.None);

                // initalize the unityads
                UnityEngine.Advertisements.Advertisement.Initialize(appId, this.m_isDebugMode);
            }

            // assign new start time
            this.m_initStartTime = Time.time;
        }

        /// <summary>
        /// Loads the banner for unity ads, Note that there are no banner ads here.
        /// </summary>
        /// <param name="p_args">P arguments.</param>
        public override void loadBanner(Parameters p_args)
        {
        }

        /// <summary>
        /// Loads the interstitial.
        /// </summary>
        /// <param name="p_args">P arguments.</param>
        public override void loadInterstitial(Parameters p_args)
        {

        }

        /// <summary>
        /// Loads the video.
        /// </summary>
        /// <param name="p_args">P arguments.</param>
        public override void loadVideo(Parameters p_args)
        {

        }

        /// <summary>
        /// Refreshs the banner.
        /// </summary>
        public override void refreshBanner()
        {

        }

        /// <summary>
        /// Refreshs the interstitial.
        /// </summary>
        public override void refreshInterstitial()
        {

        }

        /// <summary>
        /// Refreshs the video.
        /// </summary>
        public override void refreshVideo()
        {

        }

        /// <summary>
        /// Shows the video.
        /// </summary>
        public override void showVideo(string p_adName)
        {
            // Failure callbacks are one-shot: each is cleared after it fires, so the caller must
            // register it again before the next show.
            if (this.m_isVideoEnabled && !this.canShowAds(DEFAULT_VIDEO_ZONE))
            {
                if (this.m_onVideoFailed != null)
                {
                    this.m_onVideoFailed();

                    this.m_onVideoFailed = null;
                }

                return;
            }

            // A disabled video reports continue rather than failure, so the game flow goes on
            // without an ad.
            if (!this.m_isVideoEnabled)
            {
                if (this.m_onVideoContinue != null)
                {
                    this.m_onVideoContinue();

                    this.m_onVideoContinue = null;
                }

                return;
            }

            Log.info("[TOOLS] Showing Video Advertisement!");

            // create a show options
            ShowOptions options = new ShowOptions();

            // register the callback
            options.resultCallback = this.handleResultCallback;
         
            // call the show ad method
            UnityEngine.Advertisements.Advertisement.Show(DEFAULT_VIDEO_ZONE, options);

            // set video showing flag to true
            this.m_isVideoShowing = true;
        }

        /// <summary>
        /// Shows the interstitial.
        /// </summary>
        public override void showInterstitial(string p_adName)
        {
            // Same one-shot failure reporting as showVideo, using the interstitial callbacks.
            if (this.m_isInterstitialEnabled && !this.canShowAds(DEFAULT_INTERSTITIAL_ZONE))
            {
                if (this.m_onInterstitialFailed != null)
                {
                    this.m_onInterstitialFailed();

                    this.m_onInterstitialFailed = null;
                }

                return;
            }

            // A disabled interstitial reports continue so gameplay proceeds.
            if (!this.m_isInterstitialEnabled)
            {
                if (this.m_onInterstitialContinue != null)
                {
                    this.m_onInterstitialContinue();

                    this.m_onInterstitialContinue = null;
                }

                return;
            }

            Log.info("[TOOLS] Showing Interstitial Advertisement");

            // create a show options
            ShowOptions options = new ShowOptions();

            // register the callback
            options.resultCallback = this.handleResultCallback;
         
            // call the show ad method
            UnityEngine.Advertisements.Advertisement.Show(DEFAULT_INTERSTITIAL_ZONE, options);

            // set interstitial show flag to true
            this.m_isInterstitialShowing = true;
        }

        /// <summary>
        /// Shows the banner. 
        /// </summary>
        /// <param name="p_adName">P ad name.</param>
        public override void showBanner(string p_adName)
        {
            
        }

        /// <summary>
        /// Hides the banner.
        /// </summary>
        /// <param name="p_adName">P ad name.</param>
        public override void hideBanner(string p_adName)
        {

        }

        /// <summary>
        /// Determines whether this instance is banner ready.
        /// </summary>
        /// <returns><c>true</c> if this instance is banner ready; otherwise, <c>false</c>.</returns>
        public override bool isBannerReady()
        {
            return this.m_isBannerReady;
        }

        /// <summary>
        /// Determines whether this instance is interstitial ready.
        /// </summary>
        /// <returns><c>true</c> if this instance is interstitial ready; otherwise, <c>false</c>.</returns>
        public override bool isInterstitialReady()
        {
            // Readiness is queried from Unity Ads on every call, and the cached field is refreshed
            // each time.
            this.m_isInterstitialReady = UnityEngine.Advertisements.Advertisement.IsReady(DEFAULT_INTERSTITIAL_ZONE);

            return this.m_isInterstitialReady;
        }

        /// <summary>
        /// Determines whether this instance is video ready.
        /// </summary>
        /// <returns><c>true</c> if this instance is video ready; otherwise, <c>false</c>.</returns>
        public override bool isVideoReady()
        {
            // Queries the rewarded zone live and caches the result.
            this.m_isVideoReady = UnityEngine.Advertisements.Advertisement.IsReady(DEFAULT_VIDEO_ZONE);

            return this.m_isVideoReady;
        }

        /// <summary>
        /// Determines whether this instance is banner visible.
        /// </summary>
        /// <returns><c>true</c> if this instance is banner visible; otherwise, <c>false</c>.</returns>
        public override bool isBannerVisible()
        {
            return this.m_isBannerVisible;
        }

        /// <summary>
        /// Update the specified p_deltaTimeMs.
        /// </summary>
        /// <param name="p_deltaTimeMs">P delta time ms.</param>
        public override void update(float p_deltaTimeMs)
        {
            // donot continue if not initializing or initialized
            if (!this.m_isInitializing || this.m_isInitialized)
            {
                return;
            }

            //update the unityads initialize timer
            float curTimeSecs = Time.realtimeSinceStartup;
            // Example: if the last poll was at 2.0 s, the next check happens once realtime reaches
            // 2.1 s.
            double nextPollTime = this.m_initLastInterval + this.m_initUpdateInterval;

            if (curTimeSecs >= nextPollTime)
            {
                // Once this is set, the early return stops all further polling.
                if (UnityEngine.Advertisements.Advertisement.isInitialized)
                {
                    this.m_isInitialized = true;

                    // get the time diff
                    float timeUsed = (Time.time - this.m_initStartTime);

                    Log.info("[TOOLS] " + string.Format("Unity Ads was initialized in {0:F1} seconds.", timeUsed));

                    // assign the last interval var;
                    this.m_initLastInterval = 0.0;
                }

                // assign the last interval var;
                this.m_initLastInterval = curTimeSecs;
            }   
        }

        /// <summary>
        /// Shutdown this instance.
        /// </summary>
        public override void shutdown()
        {
            Log.info("[TOOLS] Shutting down UnityAds");

            // set varouis vars to default values
            this.m_isInitialized = false;
            // Clearing this flag allows initialize to run again later.
            this.m_isInitializing = false;
            this.m_isDebugMode = false;
            this.m_isBannerEnabled = false;
            this.m_isInterstitialEnabled = false;
            this.m_isVideoEnabled = false;
            this.m_isBannerReady = false;
            this.m_isInterstitialReady = false;
            this.m_isVideoReady = false;
            this.m_isBannerVisible = false;

            // A zero interval would poll every frame, but initialize sets it back to 0.1.
            this.m_initUpdateInterval = 0.0f;
            this.m_initStartTime = 0.0f;
            this.m_initLastInterval = 0.0;

            // callbacks
            this.m_onVideoFinished = null;
            this.m_onVideoSkipped = null;
            this.m_onVideoFailed = null;
            this.m_onVideoContinue = null;

            this.m_onInterstitialFinished = null;
            this.m_onInterstitialFailed = null;
            this.m_onInterstitialContinue = null;
        }

        #region private methods

        /// <summary>
        /// Handles the result callback.
        /// </summary>
        /// <param name="p_result">P result.</param>
        private void handleResultCallback(ShowResult p_result)
        {
            // make a switch to do a callback
            switch (p_result)
            {
                // show result finished
                case ShowResult.Finished:
                    {
                        // Both ad types share this handler, so the showing flags decide which
                        // callbacks fire; each callback is cleared after firing.
                        if (this.m_isVideoShowing && this.m_onVideoFinished != null)
                        {
                            // call video finish callback
                            this.m_onVideoFinished();

                            // delete the callback
                            this.m_onVideoFinished = null;

                            this.m_isVideoShowing = false;
                        }

                        if (this.m_isInterstitialShowing && this.m_onInterstitialFinished != null)
                        {
                            this.m_onInterstitialFinished();

                            this.m_onInterstitialFinished = null;

                            this.m_isInterstitialShowing = false;
                        }

                        break;
                    }

                // show result skipped
                case ShowResult.Skipped:
                    {
                        // Only video has a skipped callback; a skipped interstitial has been
                        // seen, so it finishes.
                        if (this.m_isVideoShowing && this.m_onVideoSkipped != null)
                        {
                            this.m_onVideoSkipped();

                            this.m_onVideoSkipped = null;

                            this.m_isVideoShowing = false;
                        }

                        if (this.m_isInterstitialShowing && this.m_onInterstitialFinished != null)
                        {
                            this.m_onInterstitialFinished();

                            this.m_onInterstitialFinished = null;

                            this.m_isInterstitialShowing = false;
                        }

                        break;
                    }

                // show result failed
                case ShowResult.Failed:
                    {
                        if (this.m_isVideoShowing && this.m_onVideoFailed != null)
                        {
                            this.m_onVideoFailed();

                            this.m_onVideoFailed = null;

                            this.m_isVideoShowing = false;
                        }

                        if (this.m_isInterstitialShowing && this.m_onInterstitialFailed != null)
                        {
                            this.m_onInterstitialFailed();

                            this.m_onInterstitialFailed = null;

                            this.m_isInterstitialShowing = false;
                        }

                         break;
                    }

                // call the continue callback
                default:
                    {
                        // Any other result maps to the continue callbacks.
                        if (this.m_isVideoShowing && this.m_onVideoContinue != null)
                        {
                            this.m_onVideoContinue();

                            this.m_onVideoContinue = null;

                            this.m_isVideoShowing = false;
                        }

                        if (this.m_isInterstitialShowing && this.m_onInterstitialContinue != null)
                        {
                            this.m_onInterstitialContinue();

                            this.m_onInterstitialContinue = null;

                            this.m_isInterstitialShowing = false;
                        }

                        break;
                    }
            }

            // The ad has ended, so neither stays showing when no callback was registered for it.
            this.m_isVideoShowing = false;
            this.m_isInterstitialShowing = false;
        }

        /// <summary>
        /// Sets unity ads debug level;
        /// </summary>
        /// <param name="p_debugLevel">P debug level.</param>
        private void setDebugLevel(UnityEngine.Advertisements.Advertisement.DebugLevel p_debugLevel)
        {
            UnityEngine.Advertisements.Advertisement.debugLevel = p_debugLevel;
        }

        /// <summary>
        /// Determines whether this instance can initialize unity ads the specified p_appId.
        /// </summary>
        /// <returns><c>true</c> if this instance can initialize unity ads the specified p_appId; otherwise, <c>false</c>.</returns>
        /// <param name="p_appId">P app identifier.</param>
        private bool canInitializeUnityAds(string p_appId)
        {
            // check if the current running os is supported, if not throw a log error
            if (!this.isPlatformSupported == true)
            {
                Log.warning("[TOOLS] Unity Ads is not supported on the current runtime platform.");

                return false;
            }

            // check if the Advertisement is already initialized; if true then print warning. false: continue
            if (UnityEngine.Advertisements.Advertisement.isInitialized == true)
            {
                // An SDK that is already initialized is never initialized a second time.
                Log.warning("[TOOLS] Unity Ads is already Initialized!");

                return false;
            }

            // make sure the app id is not null or empty
            if (string.IsNullOrEmpty(p_appId))
            {
                // Without an id, initialize still leaves m_isInitializing set, so update keeps
                // polling.
                Log.error("[TOOLS] Unity Ads Game ID value is not set.");

                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether this instance can show ads the specified p_zoneId.
        /// </summary>
        /// <returns><c>true</c> if this instance can show ads the specified p_zoneId; otherwise, <c>false</c>.</returns>
        /// <param name="p_zoneId">P zone identifier.</param>
        private bool canShowAds(string p_zoneId)
        {
            // m_isInitialized is set only by the polling in update, so update must be driven for
            // ads to show.
            if (!this.m_isInitialized)
            {
                Log.warning("[TOOLS] Unity Ads is not initialized!");

                return false;
            }

            // check if current platform is supported
            if (!this.isPlatformSupported)
            {
                Log.warning("[TOOLS] Unity Ads is not supported under this build platform!");

                return false;
            }

            // check if zone is ready
            if (!UnityEngine.Advertisements.Advertisement.IsReady(p_zoneId))
            {
                Log.warning("[TOOLS] Unable to show ad. The ad placement zone " + ((p_zoneId == null) 
                                                                                    ? "default"
                                                                                    : "video is not ready."));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the app id.
        /// </summary>
        /// <returns>The app identifier.</returns>
        /// <param name="p_params">P parameters.</param>
        private string getAppId(Parameters p_params)
        {
            // Null parameters give a null id, which canInitializeUnityAds rejects.
            if (p_params == null)
            {
                return null;
            }

            // get the app id argument of the current platform
            return p_params.getString(Application.platform == RuntimePlatform.IPhonePlayer ? AdUnityConstants.IOS_APP_ID : AdUnityConstants.ANDROID_APP_ID, null);
        }

        #endregion
    }
}
