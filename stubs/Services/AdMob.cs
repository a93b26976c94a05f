// Stand-in for the Prime31 AdMob plugin (AdMob, AdMobAndroid, AdMobAndroidManager): plain replacement so the game's scripts run here.
using System;
using UnityEngine;

namespace Prime31
{
	public enum AdMobBanner { SmartBanner }
	public enum AdMobLocation { BottomCenter }

	/// <summary>createBanner / requestInterstital answer on the next frame: online the received event (the
	/// interstitial becomes ready), offline the failed event. A displayed interstitial is used up and reports
	/// AdMobAndroidManager.interstitialDismissingScreenEvent on the next frame.</summary>
	public static class AdMob
	{
		public static event Action receivedAdEvent;
		public static event Action<string> failedToReceiveAdEvent;
		public static event Action interstitialReceivedAdEvent;
		public static event Action<string> interstitialFailedToReceiveAdEvent;

		const string NO_NETWORK = "Network Error";
		static bool s_hasBanner, s_interstitialReady;

		public static void setTestDevices(string[] p_devices)
		{
		}

		public static void createBanner(string p_iosUnitId, string p_androidUnitId, AdMobBanner p_type, AdMobLocation p_location)
		{
			s_hasBanner = true;
			loadBanner();
		}

		internal static void loadBanner()
		{
			Engine.invokeNextFrame(() =>
			{
				if (!s_hasBanner) return;
				if (Engine.online) { if (receivedAdEvent != null) receivedAdEvent(); }
				else if (failedToReceiveAdEvent != null) failedToReceiveAdEvent(NO_NETWORK);
			});
		}

		public static void hideBanner(bool p_hide)
		{
		}

		public static void destroyBanner()
		{
			s_hasBanner = false;
		}

		public static void requestInterstital(string p_androidUnitId, string p_iosUnitId)
		{
			Engine.invokeNextFrame(() =>
			{
				s_interstitialReady = Engine.online;
				if (Engine.online) { if (interstitialReceivedAdEvent != null) interstitialReceivedAdEvent(); }
				else if (interstitialFailedToReceiveAdEvent != null) interstitialFailedToReceiveAdEvent(NO_NETWORK);
			});
		}

		public static bool isInterstitalReady()
		{
			return s_interstitialReady;
		}

		public static void displayInterstital()
		{
			if (!s_interstitialReady) return;
			s_interstitialReady = false;
			Engine.invokeNextFrame(AdMobAndroidManager.raiseInterstitialDismissed);
		}

		internal static void reset()
		{
			receivedAdEvent = null;
			failedToReceiveAdEvent = null;
			interstitialReceivedAdEvent = null;
			interstitialFailedToReceiveAdEvent = null;
			s_hasBanner = s_interstitialReady = false;
		}
	}

	public static class AdMobAndroid
	{
		/// <summary>Reloads the banner: answers like createBanner.</summary>
		public static void refreshAd()
		{
			AdMob.loadBanner();
		}
	}

	public static class AdMobAndroidManager
	{
		/// <summary>No other ad screen shows here, so this never fires.</summary>
		public static event Action dismissingScreenEvent { add { } remove { } }
		public static event Action interstitialDismissingScreenEvent;

		internal static void raiseInterstitialDismissed()
		{
			if (interstitialDismissingScreenEvent != null) interstitialDismissingScreenEvent();
		}

		internal static void reset()
		{
			interstitialDismissingScreenEvent = null;
		}
	}
}
