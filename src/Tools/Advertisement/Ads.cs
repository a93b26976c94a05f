using Tools;
using System;
using Tools.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Tools.Advertisement
{
	/// <summary>
	/// Ads parent abstract class.
	/// </summary>
	public abstract class Ads
	{
		/// <summary>
		/// A flag to check if had been initialized.
		/// </summary>
		protected bool m_isInitialized = false;

		/// <summary>
		/// A flag to check if initialization has started.
		/// </summary>
		protected bool m_isInitializing = false;

		/// <summary>
		/// A flag to check if in debug mode.
		/// </summary>
		protected bool m_isDebugMode = false;

		/// <summary>
		/// A flag to check if banner is enabled.
		/// </summary>
		protected bool m_isBannerEnabled = true;

		/// <summary>
		/// A flag to check if interstitial ad is enabled.
		/// </summary>
		protected bool m_isInterstitialEnabled = true;

		/// <summary>
		/// A flag to check if video ad is enabled.
		/// </summary>
		protected bool m_isVideoEnabled = true;

		/// <summary>
		/// A flag to check if banner ad is ready.
		/// </summary>
		protected bool m_isBannerReady;

		/// <summary>
		/// A flag to check if interstitial ad is ready.
		/// </summary>
		protected bool m_isInterstitialReady;

		/// <summary>
		/// A flag to check if video ad is ready.
		/// </summary>
		protected bool m_isVideoReady;

		/// <summary>
		/// A flag to check if banner ad is visible.
		/// </summary>
		protected bool m_isBannerVisible;

		/// <summary>
		/// Callback to invoke when video is finished.
		/// </summary>
		protected Action m_onVideoFinished;

		/// <summary>
		/// Callback to invoke when video is skipped.
		/// </summary>
		protected Action m_onVideoSkipped;

		/// <summary>
		/// Callback to invoke when video failed.
		/// </summary>
		protected Action m_onVideoFailed;

		/// <summary>
		/// Callback to invoke when video must continue.
		/// </summary>
		protected Action m_onVideoContinue;

		/// <summary>
		/// Callback to invoke when interstitial is finished.
		/// </summary>
		protected Action m_onInterstitialFinished;

		/// <summary>
		/// Callback to invoke when interstitial failed.
		/// </summary>
		protected Action m_onInterstitialFailed;

		/// <summary>
		/// Callback to invoke when interstitial must continue.
		/// </summary>
		protected Action m_onInterstitialContinue;

		/// <summary>
		/// parent Ads instance.
		/// </summary>
		protected static Ads s_instance = null;

		/// <summary>
		/// Initialize the ad provider.
		/// </summary>
		/// <param name="p_args">A Parameters instance containing the parameters needed to initialize.</param>
		public abstract void initialize(Parameters p_args);

		/// <summary>
		/// Load banner ad.
		/// </summary>
		/// <param name="p_args">A Parameters instance containing the parameters needed to load banner.</param>
		public abstract void loadBanner(Parameters p_args);

		/// <summary>
		/// Load interstitial ad.
		/// </summary>
		/// <param name="p_args">A Parameters instance containing the parameters needed to load interstitial.</param>
		public abstract void loadInterstitial(Parameters p_args);

		/// <summary>
		/// Load video ad.
		/// </summary>
		/// <param name="p_args">A Parameters instance containing the parameters needed to load video.</param>
		public abstract void loadVideo(Parameters p_args);

		/// <summary>
		/// Refresh the banner ad.
		/// </summary>
		public abstract void refreshBanner();

		/// <summary>
		/// Refresh the interstitial ad.
		/// </summary>
		public abstract void refreshInterstitial();

		/// <summary>
		/// Refresh the video ad.
		/// </summary>
		public abstract void refreshVideo();

		/// <summary>
		/// Shows the video ad.
		/// </summary>
		/// <param name="p_adName">the name of the ad to show.</param>
		public abstract void showVideo(string p_adName);

		/// <summary>
		/// Shows the interstitial ad.
		/// </summary>
		/// <param name="p_adName">the name of the ad to show.</param>
		public abstract void showInterstitial(string p_adName);

		/// <summary>
		/// Shows the banner ad.
		/// </summary>
		/// <param name="p_adName">the name of the ad to show.</param>
		public abstract void showBanner(string p_adName);

		/// <summary>
		/// Hides the banner ad.
		/// </summary>
		/// <param name="p_adName">the name of the ad to hide.</param>
		public abstract void hideBanner(string p_adName);

		/// <summary>
		/// Checks if banner ad is ready to used.
		/// </summary>
		/// <returns>true if it's ready</returns>
		public abstract bool isBannerReady();

		/// <summary>
		/// Checks if the interstitial ad is ready to used.
		/// </summary>
		/// <returns>true if it's ready</returns>
		public abstract bool isInterstitialReady();

		/// <summary>
		/// Checks if the video ad is ready to be played.
		/// </summary>
		/// <returns>true if it's ready</returns>
		public abstract bool isVideoReady();

		/// <summary>
		/// Checks if the banner ad is visible.
		/// </summary>
		/// <returns>true if it's visible</returns>
		public abstract bool isBannerVisible();

		/// <summary>
		/// Update this instance.
		/// </summary>
		/// <param name="p_deltaTimeMs">the delta time in miliseconds.</param>
		public abstract void update(float p_deltaTimeMs);

		/// <summary>
		/// Shutdowns this instance.
		/// </summary>
		public abstract void shutdown();

		/// <summary>
		/// Checks if this instance is initialized.
		/// </summary>
		/// <returns>true if it is</returns>
		public bool isInitialized()
		{
			// Set to true by the provider once its own readiness check passes, which can be some
			// frames after initialize has returned.
			return m_isInitialized;
		}

		/// <summary>
		/// Checks if this instance is in debug mode.
		/// </summary>
		/// <returns>true if it is</returns>
		public bool isDebugMode()
		{
			return m_isDebugMode;
		}

		/// <summary>
		/// Checks if banner type is enabled
		/// </summary>
		/// <returns><c>true</c>, if the banner type is enabled, <c>false</c> otherwise.</returns>
		public bool isBannerEnabled()
		{
			return m_isBannerEnabled;
		}

		/// <summary>
		/// set banner type enabled
		/// </summary>
		public void isBannerEnabled(bool p_bannerEnabled)
		{
			// This overload is the setter, told apart from the getter only by its parameter. A
			// provider checks the flag at the time of each load, refresh or show call, so changing
			// it has no effect on an ad that is already displayed.
			m_isBannerEnabled = p_bannerEnabled;
		}

		/// <summary>
		/// Checks if interstitial type is enabled
		/// </summary>
		/// <returns><c>true</c>, if the interstitial type is enabled, <c>false</c> otherwise.</returns>
		public bool isInterstitialEnabled()
		{
			return m_isInterstitialEnabled;
		}

		/// <summary>
		/// set interstitial type enabled
		/// </summary>
		public void isInterstitialEnabled(bool p_interstitialEnabled)
		{
			// Setter overload. When interstitials are switched off, a show request goes to the
			// continue callback instead of the failed one, so the game can move on without
			// reporting an error.
			m_isInterstitialEnabled = p_interstitialEnabled;
		}

		/// <summary>
		/// Checks if video type is enabled
		/// </summary>
		/// <returns><c>true</c>, if the video type is enabled, <c>false</c> otherwise.</returns>
		public bool isVideoEnabled()
		{
			return m_isVideoEnabled;
		}

		/// <summary>
		/// set video type enabled
		/// </summary>
		public void isVideoEnabled(bool p_videoEnabled)
		{
			// Setter overload. When video is switched off, a show request goes to the continue
			// callback instead of the failed one.
			m_isVideoEnabled = p_videoEnabled;
		}

		/// <summary>
		/// Registers an add event calback.
		/// register callback for Ad event
		/// </summary>
		/// <param name="p_eventId">the id of the event callback.</param>
		/// <param name="p_callback">the callback function to invoke.</param>
		public void registerCallback(AdsEventIds p_eventId, Action p_callback)
		{
			// Each event has a single slot, so registering again replaces the earlier callback
			// instead of adding to it. Passing null clears the slot, and an id not listed below is
			// ignored. The providers clear a slot after invoking it, so a callback fires at most
			// once per registration and must be registered again before each show.
			switch(p_eventId)
			{
			case AdsEventIds.ON_VIDEO_FINISHED:
				m_onVideoFinished = p_callback;
				break;
			case AdsEventIds.ON_VIDEO_SKIPPED:
				m_onVideoSkipped = p_callback;
				break;
			case AdsEventIds.ON_VIDEO_FAILED:
				m_onVideoFailed = p_callback;
				break;
			case AdsEventIds.ON_VIDEO_CONTINUE:
				m_onVideoContinue = p_callback;
				break;
			case AdsEventIds.ON_INTERSTITIAL_FINISHED:
				m_onInterstitialFinished = p_callback;
				break;
			case AdsEventIds.ON_INTERSTITIAL_FAILED:
				m_onInterstitialFailed = p_callback;
				break;
			case AdsEventIds.ON_INTERSTITIAL_CONTINUE:
				m_onInterstitialContinue = p_callback;
				break;
			}
		}
	}
}
