// Stand-in for Unity Ads (UnityEngine.Advertisements): plain replacement so the game's scripts run here.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	/// <summary>Initialized once Initialize was called and the device has been online; online, every zone is ready;
	/// Show answers resultCallback on the next frame: Finished (Skipped if userSkips) if the zone was ready, else Failed.</summary>
	public static class Advertisement
	{
		public enum DebugLevel { None }

		public static DebugLevel debugLevel;

		public static bool userSkips;
		static string s_gameId;
		static bool s_initialized;

		public static void Initialize(string p_gameId, bool p_testMode)
		{
			s_gameId = p_gameId;
		}

		public static bool isInitialized
		{
			get { return s_initialized = s_gameId != null && (s_initialized || Engine.online); }
		}

		public static bool IsReady(string p_zone)
		{
			return isInitialized && Engine.online;
		}

		public static void Show(string p_zone, ShowOptions p_options)
		{
			ShowResult result = !IsReady(p_zone) ? ShowResult.Failed : userSkips ? ShowResult.Skipped : ShowResult.Finished;
			Engine.invokeNextFrame(() => { if (p_options != null && p_options.resultCallback != null) p_options.resultCallback(result); });
		}

		internal static void reset()
		{
			debugLevel = DebugLevel.None;
			s_gameId = null;
			s_initialized = userSkips = false;
		}
	}
}
