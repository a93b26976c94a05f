// Stand-in for the Prime31 FlurryAnalytics plugin: plain replacement so the game's scripts run here.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	/// <summary>Keeps the session key and every logged event (with or without a session) and prints one line per event.</summary>
	public static class FlurryAnalytics
	{
		public static string sessionKey;
		public static readonly List<KeyValuePair<string, Dictionary<string, string>>> events = new List<KeyValuePair<string, Dictionary<string, string>>>();

		public static void setLogEnabled(bool p_enabled)
		{
		}

		public static void startSession(string p_apiKey, bool p_log)
		{
			sessionKey = p_apiKey;
		}

		public static void logEvent(string p_eventName, Dictionary<string, string> p_params)
		{
			Dictionary<string, string> copy = p_params == null ? new Dictionary<string, string>() : new Dictionary<string, string>(p_params);
			events.Add(new KeyValuePair<string, Dictionary<string, string>>(p_eventName, copy));
			Debug.Log("Flurry logEvent: " + p_eventName + " {" + string.Join(", ", copy.Select(kv => kv.Key + "=" + kv.Value)) + "}");
		}

		internal static void reset()
		{
			sessionKey = null;
			events.Clear();
		}
	}
}
