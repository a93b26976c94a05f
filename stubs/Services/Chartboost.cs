// Stand-in for the Prime31 Chartboost plugin: plain replacement so the game's scripts run here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	/// <summary>A cache request answers on the next frame: initialized and online, the location is cached and the
	/// cache event raised; otherwise the failure event. Showing uses up the cached ad and reports, on the next
	/// frame, the finish event (a rewarded video first reports completion); showing an uncached location fails.</summary>
	public static class Chartboost
	{
		public static event Action<string> didCacheInterstitialEvent;
		public static event Action<string, string> didFailToCacheInterstitialEvent;
		public static event Action<string, string> didFinishInterstitialEvent;
		public static event Action<string> didCacheRewardedVideoEvent;
		public static event Action<int> didCompleteRewardedVideoEvent;
		public static event Action<string, string> didFailToLoadRewardedVideoEvent;
		public static event Action<string, string> didFinishRewardedVideoEvent;

		static bool s_initialized;
		static readonly HashSet<string> s_interstitials = new HashSet<string>();
		static readonly HashSet<string> s_videos = new HashSet<string>();

		public static void init(string p_androidAppId, string p_androidSignature, string p_iosAppId, string p_iosSignature, bool p_option)
		{
			s_initialized = true;
		}

		public static bool hasCachedInterstitial(string p_location) { return p_location != null && s_interstitials.Contains(p_location); }
		public static bool hasCachedRewardedVideo(string p_location) { return p_location != null && s_videos.Contains(p_location); }

		public static void cacheInterstitial(string p_location)
		{
			answer(p_location, s_interstitials, false, () => raise(didCacheInterstitialEvent, p_location), e => raise(didFailToCacheInterstitialEvent, p_location, e));
		}

		public static void cacheRewardedVideo(string p_location)
		{
			answer(p_location, s_videos, false, () => raise(didCacheRewardedVideoEvent, p_location), e => raise(didFailToLoadRewardedVideoEvent, p_location, e));
		}

		public static void showInterstitial(string p_location)
		{
			answer(p_location, s_interstitials, true, () => raise(didFinishInterstitialEvent, p_location, "closed"), e => raise(didFailToCacheInterstitialEvent, p_location, e));
		}

		public static void showRewardedVideo(string p_location)
		{
			answer(p_location, s_videos, true, () =>
			{
				if (didCompleteRewardedVideoEvent != null) didCompleteRewardedVideoEvent(1);
				raise(didFinishRewardedVideoEvent, p_location, "closed");
			}, e => raise(didFailToLoadRewardedVideoEvent, p_location, e));
		}

		/// <summary>Caching succeeds when initialized and online at the answer; showing uses up a cached ad at once.</summary>
		static void answer(string p_location, HashSet<string> p_cached, bool p_show, Action p_done, Action<string> p_failed)
		{
			bool shown = p_show && p_location != null && p_cached.Remove(p_location);
			Engine.invokeNextFrame(() =>
			{
				if (p_show) { if (shown) p_done(); else p_failed("No ad cached"); }
				else if (s_initialized && Engine.online && p_location != null) { p_cached.Add(p_location); p_done(); }
				else p_failed(Engine.online ? "Not initialized" : "Internet unavailable");
			});
		}

		static void raise(Action<string> p_event, string p_location) { if (p_event != null) p_event(p_location); }
		static void raise(Action<string, string> p_event, string p_location, string p_text) { if (p_event != null) p_event(p_location, p_text); }

		internal static void reset()
		{
			didCacheInterstitialEvent = null;
			didFailToCacheInterstitialEvent = null;
			didFinishInterstitialEvent = null;
			didCacheRewardedVideoEvent = null;
			didCompleteRewardedVideoEvent = null;
			didFailToLoadRewardedVideoEvent = null;
			didFinishRewardedVideoEvent = null;
			s_initialized = false;
			s_interstitials.Clear();
			s_videos.Clear();
		}
	}
}
