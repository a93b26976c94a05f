using UnityEngine;
using Tools;
using Tools.Utils;
using Prime31;

namespace Tools.Advertisement.Admob
{
	/// <summary>
	/// AdMob provider, built on the Prime31 plugin. Video is not supported: showing a video either
	/// continues or fails at once. Initialization finishes in update, only after both a banner and
	/// an interstitial have been reported ready.
	/// </summary>
	public class AdsAdmob : Ads
	{
		//--------------------------------
		// Private Attributes
		//--------------------------------

		float 		m_initUpdateInterval= 0.1f;
		float		m_initStartTime 	= 0f;
		double		m_initLastInterval 	= 0d;

		string 		m_androidAdUnitId;
		string 		m_iosAdUnitId;
		string 		m_androidInterstitialUnitId;
		string 		m_iosInterstitialUnitId;

		AdMobBanner	m_bannerType	= AdMobBanner.SmartBanner;
		AdMobLocation m_bannerLocation = AdMobLocation.BottomCenter;

		bool m_isBannerInitialized = false;

		//--------------------------------
		// Public API Methods
		//--------------------------------

		/// <summary>
		/// Constructor of AdsAdmob Instance
		/// </summary>
		public AdsAdmob()
		{
			if(s_instance == null)
			{
				// Only the first provider constructed becomes the shared instance. Later instances
				// still work, but they do not replace it.
				s_instance = this;
			}
		}

		//--------------------------------
		// Ad Implementations
		//--------------------------------

		private bool isPlatformSupported
		{
			get
			{
				return Application.isEditor							||
					Application.platform == RuntimePlatform.Android ||
						Application.platform == RuntimePlatform.IPhonePlayer;
			}
		}

		public override void initialize (Tools.Utils.Parameters p_args)
		{
			// if this is already initializing
			if(m_isInitializing)
			{
				// The guard checks m_isInitializing rather than m_isInitialized, so a second call
				// is ignored even after a failed attempt. Only shutdown clears the flag and allows
				// initialize to run again.
				return;
			}

			// set this as initializing
			m_isInitializing = true;

			// hardcoded variabels
			m_isDebugMode = true;
			// These are reset on every initialize because shutdown sets the interval to 0. Without
			// this, update would poll on every frame after a restart.
			m_initUpdateInterval = 0.1f;
			m_initStartTime = 0f;
			m_initLastInterval = 0d;

			// Ad units in case parameters are null
			string[] testDevices	= null;
			string _androidAdUnitId	= null;
			string _androidInterId	= null;
			string _iosAdUnitId		= null;
			string _iosInterId		= null;
			
			AdMobBanner _bannerType	= AdMobBanner.SmartBanner;
			AdMobLocation _bannerPos= AdMobLocation.BottomCenter;

			// Read the initialization parameters
			testDevices = p_args.getArrayList(AdAdmobConstants.TEST_DEVICES, null) != null ? p_args.getArrayList(AdAdmobConstants.TEST_DEVICES, null).ToArray(typeof(string)) as string[] : null;
			_androidAdUnitId	= p_args.getString(AdAdmobConstants.ANDROID_AD_UNIT_ID, null);
			_androidInterId		= p_args.getString(AdAdmobConstants.ANDROID_INTERSTITIAL_UNIT_ID, null);
			_iosAdUnitId		= p_args.getString(AdAdmobConstants.IOS_AD_UNIT_ID, null);
			_iosInterId			= p_args.getString(AdAdmobConstants.IOS_INTERSTITIAL_UNIT_ID, null);
			// The stored int is cast straight to the plugin enum. If the key is absent, the value
			// falls back to SmartBanner and BottomCenter.
			_bannerType			= (AdMobBanner) p_args.getInt(AdAdmobConstants.BANNER_TYPE, 
			                                                  (int)AdMobBanner.SmartBanner);
			_bannerPos			= (AdMobLocation) p_args.getInt(AdAdmobConstants.BANNER_LOCATION, 
			                                                    (int)AdMobLocation.BottomCenter);
			// The default is true, so test mode stays on unless DEBUG_MODE is supplied as false.
			m_isDebugMode		= p_args.getBool(AdAdmobConstants.DEBUG_MODE, true);

			// save the Ad Unit IDs
			m_androidAdUnitId 			= _androidAdUnitId;
			m_androidInterstitialUnitId = _androidInterId;
			m_iosAdUnitId 				= _iosAdUnitId;
			m_iosInterstitialUnitId 	= _iosInterId;

			// Set the banner types
			m_bannerType 	  = _bannerType;
			m_bannerLocation  = _bannerPos;

			// if can initialize
			if(canInitializeAdmob())
			{
				// log 
				Log.info("[TOOLS] " + string.Format("Initializing AdMob with test mode {0}...", m_isDebugMode  ? "enabled" : "disabled" ));

				// initialize event callbacks
				initializeEventCallbacks();

				// set test devices
				setTestDevices(testDevices);
			}

			// save the init start time
			m_initStartTime = Time.time;

		}

		/// <summary>
		/// Creates and loads the banner ad
		/// </summary>
		public override void loadBanner (Tools.Utils.Parameters p_args)
		{
			// do not load banner if the banner type is not enabled
			if(!m_isBannerEnabled)
				return;

			// use the saved banner settings if the parameters are null
			if(p_args == null)
			{
				// A null parameter set recreates the banner with the settings saved earlier. Those
				// come from initialize or the last load.
				AdMob.createBanner(m_iosAdUnitId, m_androidAdUnitId, m_bannerType, m_bannerLocation);
			
				// Cleared so that update hides the new banner on each frame until receivedAdEvent
				// reports it loaded. A showBanner call made before then is undone on the next
				// frame.
				m_isBannerInitialized = false;

				return;
			}

			// local variables of banner types
			AdMobBanner _bannerType		= AdMobBanner.SmartBanner;
			AdMobLocation _bannerLocation	= AdMobLocation.BottomCenter;
			
			_bannerType		= (AdMobBanner) p_args.getInt(AdAdmobConstants.BANNER_TYPE, (int)AdMobBanner.SmartBanner);
			_bannerLocation	= (AdMobLocation) p_args.getInt(AdAdmobConstants.BANNER_LOCATION, (int)AdMobLocation.BottomCenter);
			
			// save the banner type and location
			m_bannerType 	  = _bannerType;
			m_bannerLocation = _bannerLocation;

			// create the banner
			AdMob.createBanner(m_iosAdUnitId, m_androidAdUnitId, m_bannerType, m_bannerLocation);
			
			m_isBannerInitialized = false;

		}

		/// <summary>
		/// Creates and loads the interstitial.
		/// </summary>
		public override void loadInterstitial (Parameters p_args)
		{
			// do no load interstitial if this type is not enabled.
			if(!m_isInterstitialEnabled)
				return;

			// The plugin takes the Android id first here, while createBanner takes the iOS id
			// first.
			AdMob.requestInterstital(m_androidInterstitialUnitId, m_iosInterstitialUnitId);
		}

		/// <summary>
		/// Loads the video.
		/// </summary>
		public override void loadVideo (Parameters p_args)
		{
		}

		/// <summary>
		/// Refreshs the regular ad banner
		/// </summary>
		public override void refreshBanner ()
		{
			// do not refresh banner if it is not enabled
			if(!m_isBannerEnabled)
				return;

			// This calls the Android-specific class, with no platform check at this point.
			AdMobAndroid.refreshAd();
		}

		/// <summary>
		/// Refresh specified interstitial ad
		/// </summary>
		public override void refreshInterstitial ()
		{
		}

		/// <summary>
		/// Refresh specified video ad
		/// </summary>
		public override void refreshVideo ()
		{
		}

		/// <summary>
		/// Shows the video ad
		/// </summary>
		/// <param name="p_adName">the name of the ad to show.</param>
		public override void showVideo (string p_adName)
		{
			// do not show the ad if it is not enabled
			if(!m_isVideoEnabled)
			{
				// bypass the video show
				// instead of passing to failed callback, it will pass to it's customize 
				// callback in order to prevent upsetting the customer with false error messages.
				if(null != m_onVideoContinue)
				{
					m_onVideoContinue();
					m_onVideoContinue = null;
				}

				return;
			}

			// video ads are not provided by AdMob
			if(null != m_onVideoFailed)
			{
				// AdMob supplies no video, so an enabled video request always ends in the failed
				// callback, which is then cleared.
				m_onVideoFailed();
				m_onVideoFailed = null;
			}
		}

		/// <summary>
		/// Shows the interstitial ad
		/// </summary>
		/// <param name="p_adName">the name of the ad to show.</param>
		public override void showInterstitial (string p_adName)
		{
			// if interstitial is enabled but not ready
			if(m_isInterstitialEnabled && !canShowInterstitial())
			{
				// Readiness is checked only while enabled, so a disabled interstitial, loaded or
				// not, goes on to the continue callback below.
				if( null != m_onInterstitialFailed)
				{
					m_onInterstitialFailed();
					m_onInterstitialFailed = null;
				}

				// return from this function already
				return;
			}

			// do not show the ad if it is not enabled
			if(!m_isInterstitialEnabled)
			{
				// bypass the interstitial show
				// instead of passing to failed callback, it will pass to it's customize 
				// callback in order to prevent upsetting the customer with false error messages.
				if(null != m_onInterstitialContinue)
				{
					m_onInterstitialContinue();
					m_onInterstitialContinue = null;
				}

				return;
			}

			// display the interstitial
			AdMob.displayInterstital();

		}

		/// <summary>
		/// Shows the banner ad
		/// </summary>
		/// <param name="p_adName">the name of the ad to shwo.</param>
		public override void showBanner (string p_adName)
		{
			if(m_isBannerEnabled)
			{
				// hideBanner(false) makes the banner visible.
				AdMob.hideBanner(false);
				m_isBannerVisible = true;
			}
		}

		/// <summary>
		/// Hides the banner ad
		/// </summary>
		/// <param name="p_adName">the name of the ad to hide.</param>
		public override void hideBanner (string p_adName)
		{
			AdMob.hideBanner(true);
			m_isBannerVisible = false;
		}

		/// <summary>
		/// Checks if banner ad is ready to used.
		/// </summary>
		/// <returns>true if it's ready</returns>
		public override bool isBannerReady ()
		{
			return m_isBannerReady;
		}

		/// <summary>
		/// Checks if the interstitial ad is ready to used.
		/// </summary>
		/// <returns>true if it's ready</returns>
		public override bool isInterstitialReady ()
		{
			// Queries the plugin on each call and caches the answer. This also updates the flag
			// that update needs in order to finish initialization.
			m_isInterstitialReady = AdMob.isInterstitalReady();

			return m_isInterstitialReady;
		}

		/// <summary>
		/// Checks if the video ad is ready to be played.
		/// </summary>
		/// <returns>true if it's ready</returns>
		public override bool isVideoReady ()
		{
			return m_isVideoReady;
		}

		/// <summary>
		/// Checks if the banner ad is visible.
		/// </summary>
		/// <returns>true if it's visible</returns>
		public override bool isBannerVisible ()
		{
			return m_isBannerVisible;
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		public override void update (float p_deltaTimeMs)
		{

			// initially hide the banner
			if(!m_isBannerInitialized)
			{
				// Runs on every frame, even before initialization and after shutdown, until a
				// banner load event arrives.
				this.hideBanner(string.Empty);
			}

			// scan only while initializing and not yet initialized.
			if(!m_isInitializing || m_isInitialized)
				return;

			// update current time
			float _current = Time.realtimeSinceStartup;
			// The init check runs at most once per m_initUpdateInterval seconds of real time. For
			// example, with the last check at 5.0 s and an interval of 0.1, the next check runs
			// after 5.1 s.
			double _target = m_initLastInterval + m_initUpdateInterval;

			if(_current > _target)
			{
				// Both flags must be true. Video readiness is not part of this check.
				if(m_isBannerReady && m_isInterstitialReady)
				{
					m_isInitialized = true;
					
					// time spent in initialization
					float _time = Time.time - m_initStartTime ;
					Log.info(string.Format("[TOOLS] AdMob was initialized in {0:F1} seconds.", _time));

					// remove last update counter
					m_initLastInterval = 0;
				}

				// update current time
				m_initLastInterval = _current;
			}
		}

		/// <summary>
		/// Shutdown this instance.
		/// </summary>
		public override void shutdown ()
		{
			Log.info("[TOOLS] Shutting down AdMob");

			// set the flags as false
			m_isInitialized = false;
			m_isInitializing = false;
			m_isDebugMode = false;
			// The enabled flags are cleared here and are not restored by initialize. Unless they
			// are set to true again, loads and shows stay blocked after a restart.
			m_isBannerEnabled = false;
			m_isInterstitialEnabled = false;
			m_isVideoEnabled = false;
			m_isBannerReady = false;
			m_isInterstitialReady = false;
			m_isVideoReady = false;
			m_isBannerVisible = false;

			// clear all initialization parameters for api reinstanciation.
			m_initUpdateInterval= 0f;
			m_initStartTime 	= 0f;
			m_initLastInterval 	= 0d;

			// remove all callback functions
			m_onVideoFinished = null;
			m_onVideoSkipped = null;
			m_onVideoFailed = null;
			m_onVideoContinue = null;
			m_onInterstitialFinished = null;
			m_onInterstitialFailed = null;
			m_onInterstitialContinue = null;

			// init the banner and interstitial ad unit id
			m_androidAdUnitId 				= null;
			m_iosAdUnitId 					= null;
			m_androidInterstitialUnitId		= null;
			m_iosInterstitialUnitId			= null;

			// Set the banner types
			m_bannerType 					= AdMobBanner.SmartBanner;
			m_bannerLocation 				= AdMobLocation.BottomCenter;

			// init the banner initialized flag
			m_isBannerInitialized 			= false;

			// destroy banner if it's still exists
			AdMob.destroyBanner();

			// dispose admob callback events
			disposeEventCallbacks();
		}

		//--------------------------------
		// Admob Ad Event callbacks
		//--------------------------------

		/// <summary>
		/// event called when ad is received
		/// </summary>
		void receivedAdEvent()
		{
			Log.info("[TOOLS] Banner Ready");
			m_isBannerReady = true;
			// This is the only place that stops update from hiding the banner on every frame.
			m_isBannerInitialized = true;
		}

		/// <summary>
		/// Event called when receiving ad is failed.
		/// </summary>
		/// <param name="p_error">the error string.</param>
		void failedToReceivedAdEvent(string p_error)
		{
			Log.info("[TOOLS] Banner Failed " + p_error);
			m_isBannerReady = false;
		}

		/// <summary>
		/// Event called when interstitial is received
		/// </summary>
		void interstitialReceivedAdEvent()
		{
			Log.info("[TOOLS] Interstitial Ready");
			m_isInterstitialReady = true;
		}

		/// <summary>
		/// Event called when receiving interstitial failed
		/// </summary>
		/// <param name="p_error">the error string.</param>
		void interstitialFailedToReceiveAdEvent(string p_error)
		{
			Log.info("[TOOLS] Interstitial Failed " + p_error);
			m_isInterstitialReady = false;

			// A failed load also fires and clears the interstitial failed callback, even when no
			// show was requested.
			if(null != m_onInterstitialFailed)
			{
				m_onInterstitialFailed();
				m_onInterstitialFailed = null;
			}
		}

		/// <summary>
		/// Called when view controller that was presented by Google Mobile Ads is dismissed.
		/// </summary>
		void onAdCompleteEvent()
		{
			Log.info("[TOOLS] Ad Complete");

			if(null != m_onVideoFinished)
			{
				// Fired on the Android dismiss event of the non-interstitial screen. Because of
				// this, the video finished callback can fire even though AdMob shows no video.
				m_onVideoFinished();
				m_onVideoFinished = null;
			}
		}

		/// <summary>
		/// Event emiited when interstitial has completed.
		/// </summary>
		void onInterstitialCompleteEvent()
		{
			Log.info("[TOOLS] Interstitial Complete");

			if(null != m_onInterstitialFinished)
			{
				m_onInterstitialFinished();
				m_onInterstitialFinished = null;
			}
		}
		
		//--------------------------------
		// Private Methods
		//--------------------------------

		/// <summary>
		/// Initialize all event callsbacks for each ad emited by Admob API
		/// </summary>
		void initializeEventCallbacks()
		{	
			// Each += must have a matching -= in disposeEventCallbacks. Subscribing twice would
			// make each handler run twice per event.
			AdMob.receivedAdEvent += receivedAdEvent;
			AdMob.failedToReceiveAdEvent += failedToReceivedAdEvent;
			AdMob.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
			AdMob.interstitialFailedToReceiveAdEvent += interstitialFailedToReceiveAdEvent;
			AdMobAndroidManager.dismissingScreenEvent += onAdCompleteEvent;
			AdMobAndroidManager.interstitialDismissingScreenEvent += onInterstitialCompleteEvent;
		}

		/// <summary>
		/// Dispose all event callback for each ad event.
		/// </summary>
		void disposeEventCallbacks()
		{
			AdMob.receivedAdEvent 				-= receivedAdEvent;
			AdMob.failedToReceiveAdEvent 		-= failedToReceivedAdEvent;
			AdMob.interstitialReceivedAdEvent 	-= interstitialReceivedAdEvent;
			AdMob.interstitialFailedToReceiveAdEvent -= interstitialFailedToReceiveAdEvent;
			AdMobAndroidManager.dismissingScreenEvent 	   -= onAdCompleteEvent;
			AdMobAndroidManager.interstitialDismissingScreenEvent -= onInterstitialCompleteEvent;
		}

		/// <summary>
		/// Checks if this instance can initialize admob.
		/// </summary>
		/// <returns>true if platform and data is supported</returns>
		bool canInitializeAdmob()
		{
			if(m_isInitialized)
			{
				Log.info("[TOOLS] AdMob is already initialized");
				return false;
			}

			if(!isPlatformSupported)
			{
				Log.warning("[TOOLS] Admob is not supported on the current runtime platform");
				return false;
			}

			// The unit ids of the current platform are validated.
			return Application.platform == RuntimePlatform.IPhonePlayer ? canInitializeAdmobIos() : canInitializeAdmobAndroid();
		}

		/// <summary>
		/// Checks if the interstitial ad is ready to be shown
		/// </summary>
		/// <returns>true if it is ready</returns>
		bool canShowInterstitial()
		{
			if(!AdMob.isInterstitalReady())
			{
				Log.warning("[TOOLS] Admob interstitials is not ready");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Sets the test device for AdMob plugin
		/// </summary>
		/// <param name="p_devices">devices.</param>
		void setTestDevices(string[] p_devices)
		{
			// With no test devices, the plugin's own defaults stay in place.
			if(null == p_devices)
				return;

			AdMob.setTestDevices(p_devices);
		}

		/// <summary>
		/// Determines whether this instance can initialize AdMob on Android
		/// </summary>
		/// <returns>true if data is supported</returns>
		bool canInitializeAdmobAndroid()
		{
			if(string.IsNullOrEmpty(m_androidAdUnitId))
			{
				Log.warning("[TOOLS] Invalid Admob Banner Unit ID");
				return false;
			}
			
			if(string.IsNullOrEmpty(m_androidInterstitialUnitId))
			{
				Log.warning("[TOOLS] Invalid AdMob Interstitial Unit ID");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Determines weather to initialize Admob for iOS platform
		/// </summary>
		/// <returns>true if data is supported</returns>
		bool canInitializeAdmobIos()
		{
			return !string.IsNullOrEmpty(m_iosAdUnitId) && !string.IsNullOrEmpty(m_iosInterstitialUnitId);
		}
	}
}
