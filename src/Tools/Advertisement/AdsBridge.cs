using UnityEngine;
using Tools;
using Tools.Utils;

namespace Tools.Advertisement
{
	/// <summary>
	/// A persistent, hidden, single-instance object that owns one ad provider and forwards calls to
	/// it. Every call is a no-op, or returns false, until initialize has created a provider.
	/// </summary>
	internal class AdsBridge : MonoBehaviour
	{
		//--------------------------------
		// instance..
		//--------------------------------
		static AdsBridge s_instance = null;
		public static AdsBridge instance
		{
			get
			{
				// if the instance is not found yet
				if(null == s_instance)
				{
					// An instance already placed in the scene is reused before a new object is
					// created.
					s_instance = (AdsBridge) Object.FindObjectOfType(typeof(AdsBridge));
				}
				
				// instance is still null; create
				if(null == s_instance)
				{
					GameObject bridgeObject = new GameObject("AdsBridgeObject");
					// Hidden from the hierarchy and inspector, and kept across scene loads.
					bridgeObject.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector;

					s_instance = bridgeObject.AddComponent<AdsBridge>();
					Object.DontDestroyOnLoad(bridgeObject);
				}
				
				return s_instance;
			}
		}

		//--------------------------------
		// private variables
		//--------------------------------
		Ads	m_adProvider = null;

		//--------------------------------
		// Monobehaviour callback overrides
		//--------------------------------

		/// <summary>
		/// Called upon instance creation
		/// </summary>
		public void Awake()
		{
			if(null == s_instance)
			{
				s_instance = this;
			}
			else
			{
				// A duplicate removes its own object so that only one bridge drives the provider.
				// DontDestroyOnLoad below is still called on the object being destroyed.
				Object.Destroy(gameObject);
			}
			
			Object.DontDestroyOnLoad(gameObject);
		}

		/// <summary>
		/// Called when destroying this instance.
		/// </summary>
		public void OnDisable()
		{
			// Disabling the object, including during its destruction, shuts down the provider. The
			// provider reference is kept, so calls after this reach a provider that has been shut
			// down.
			this.shutdown();
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		public void Update()
		{
			if(m_adProvider != null)
				m_adProvider.update(Time.deltaTime * 1000f);
		}

		//--------------------------------
		// Public API methods
		//--------------------------------

		/// <summary>
		/// Initialize the ad provider.
		/// </summary>
		/// <param name="p_adProviderId">the provider id to be initialized.</param>
		/// <param name="p_initParams">A Parameters instance containing the parameters needed to initialize.</param>
		public void initialize(AdProviderId p_adProviderId, Parameters p_initParams)
		{
			// if the provider is UNITYADS
			if(p_adProviderId == AdProviderId.AD_PROVIDER_UNITYADS)
			{
				// Each call creates a new provider and replaces the previous reference.
				m_adProvider = new UnityAds.AdsUnity();
			}
			else if(p_adProviderId == AdProviderId.AD_PROVIDER_CHARTBOOST)
			{
				m_adProvider = new Chartboost.AdsChartboost();
			}
			else if(p_adProviderId == AdProviderId.AD_PROVIDER_BRANOBEX)
			{
				m_adProvider = new Branobex.AdsBranobex();
			}
			else if(p_adProviderId == AdProviderId.AD_PROVIDER_ADMOB)
			{
				m_adProvider = new Admob.AdsAdmob();
			}
			// no provider id
			else
			{
				// For an unknown id, the current provider, if any, is kept unchanged.
				return;
			}

			// initialize the provider
			m_adProvider.initialize(p_initParams);
		}
		
		/// <summary>
		/// Load banner ad.
		/// </summary>
		/// <param name="p_args">A Parameters instance containing the parameters needed to load banner ads.</param>
		public void loadBanner(Parameters p_args)
		{
			if(m_adProvider == null)
				return;
			m_adProvider.loadBanner(p_args);
		}
		
		/// <summary>
		/// Load interstitial ad.
		/// </summary>
		/// <param name="p_args">A Parameters instance containing the parameters needed to load interstitial ads.</param>
		public void loadInterstitial(Parameters p_args)
		{
			if(m_adProvider == null)
				return;
			m_adProvider.loadInterstitial(p_args);
		}

		/// <summary>
		/// Load video ad.
		/// </summary>
		/// <param name="p_args">A Parameters instance containing the parameters needed to load video ads.</param>
		public void loadVideo(Parameters p_args)
		{
			if(m_adProvider == null)
				return;
			m_adProvider.loadVideo(p_args);
		}

		/// <summary>
		/// Refresh the banner ad.
		/// </summary>
		public void refreshBanner()
		{
			if(m_adProvider == null)
				return;
			m_adProvider.refreshBanner();
		}

		/// <summary>
		/// Refresh the interstitial ad.
		/// </summary>
		public void refreshInterstitial()
		{
			if(m_adProvider == null)
				return;
			m_adProvider.refreshInterstitial();
		}

		/// <summary>
		/// Refresh the video ad.
		/// </summary>
		public void refreshVideo()
		{
			if(m_adProvider == null)
				return;
			m_adProvider.refreshVideo();
		}

		/// <summary>
		/// Shows the video ad.
		/// </summary>
		/// <param name="p_adName">the name of the ad to show.</param>
		public void showVideo(string p_adName)
		{
			if(m_adProvider == null)
				return;
			m_adProvider.showVideo(p_adName);
		}

		/// <summary>
		/// Shows the interstitial ad.
		/// </summary>
		/// <param name="p_adName">the name of the ad to show.</param>
		public void showInterstitial(string p_adName)
		{
			if(m_adProvider == null)
				return;
			m_adProvider.showInterstitial(p_adName);
		}

		/// <summary>
		/// Shows the banner ad.
		/// </summary>
		/// <param name="p_adName">the name of the ad to show.</param>
		public void showBanner(string p_adName)
		{
			if(m_adProvider == null)
				return;
			m_adProvider.showBanner(p_adName);
		}

		/// <summary>
		/// Hides the banner ad.
		/// </summary>
		/// <param name="p_adName">the name of the ad to hide.</param>
		public void hideBanner(string p_adName)
		{
			if(m_adProvider == null)
				return;
			m_adProvider.hideBanner(p_adName);
		}

		/// <summary>
		/// Checks if banner ad is ready to used.
		/// </summary>
		/// <returns>true if it's ready</returns>
		public bool isBannerReady()
		{
			if(m_adProvider == null)
				return false;
			return m_adProvider.isBannerReady();
		}
		
		/// <summary>
		/// Checks if the interstitial ad is ready to used.
		/// </summary>
		/// <returns>true if it's ready</returns>
		public bool isInterstitialReady()
		{
			if(m_adProvider == null)
				return false;
			return m_adProvider.isInterstitialReady();
		}
		
		/// <summary>
		/// Checks if the video ad is ready to be played.
		/// </summary>
		/// <returns>true if it's ready</returns>
		public bool isVideoReady()
		{
			if(m_adProvider == null)
				return false;
			return m_adProvider.isVideoReady();
		}
		
		/// <summary>
		/// Checks if the banner ad is visible.
		/// </summary>
		/// <returns>true if it's visible</returns>
		public bool isBannerVisible()
		{
			if(m_adProvider == null)
				return false;
			return m_adProvider.isBannerVisible();
		}

		/// <summary>
		/// Shutdowns this instance.
		/// </summary>
		public void shutdown()
		{
			if(m_adProvider == null)
				return;
			m_adProvider.shutdown();
		}

		/// <summary>
		/// Checks if this instance is initialized.
		/// </summary>
		/// <returns>true if it is</returns>
		public bool isInitialized()
		{
			if(m_adProvider == null)
				return false;
			return m_adProvider.isInitialized();
		}

		/// <summary>
		/// Checks if this instance is in debug mode.
		/// </summary>
		/// <returns>true if it is</returns>
		public bool isDebugMode()
		{
			if(m_adProvider == null)
				return false;
			return m_adProvider.isDebugMode();
		}

		/// <summary>
		/// Checks if banner type is enabled
		/// </summary>
		/// <returns><c>true</c>, if the banner type is enabled, <c>false</c> otherwise.</returns>
		public bool isBannerEnabled()
		{
			if(m_adProvider == null)
				return false;
			return m_adProvider.isBannerEnabled();
		}

		/// <summary>
		/// set banner type enabled
		/// </summary>
		public void isBannerEnabled(bool p_bannerEnabled)
		{
			if(m_adProvider == null)
				return;
			m_adProvider.isBannerEnabled(p_bannerEnabled);
		}

		/// <summary>
		/// Checks if interstitial type is enabled
		/// </summary>
		/// <returns><c>true</c>, if the interstitial type is enabled, <c>false</c> otherwise.</returns>
		public bool isInterstitialEnabled()
		{
			if(m_adProvider == null)
				return false;
			return m_adProvider.isInterstitialEnabled();
		}

		/// <summary>
		/// set interstitial type enabled
		/// </summary>
		public void isInterstitialEnabled(bool p_interstitialEnabled)
		{
			if(m_adProvider == null)
				return;
			m_adProvider.isInterstitialEnabled(p_interstitialEnabled);
		}

		/// <summary>
		/// Checks if video type is enabled
		/// </summary>
		/// <returns><c>true</c>, if the video type is enabled, <c>false</c> otherwise.</returns>
		public bool isVideoEnabled()
		{
			if(m_adProvider == null)
				return false;
			return m_adProvider.isVideoEnabled();
		}

		/// <summary>
		/// set video type enabled
		/// </summary>
		public void isVideoEnabled(bool p_videoEnabled)
		{
			if(m_adProvider == null)
				return;
			m_adProvider.isVideoEnabled(p_videoEnabled);
		}

		/// <summary>
		/// Registers an add event calback.
		/// register callback for Ad event
		/// </summary>
		/// <param name="p_eventId">the id of the event callback.</param>
		/// <param name="p_callback">the callback action to invoke.</param>
		public void registerCallback(AdsEventIds p_eventId, System.Action p_callback)
		{
			if(m_adProvider == null)
				return;
			// Forwarded only when a provider exists. Callbacks registered before initialize are
			// lost, and a new provider starts with empty slots.
			m_adProvider.registerCallback(p_eventId, p_callback);
		}
	}
}
