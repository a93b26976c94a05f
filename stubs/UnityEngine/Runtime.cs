// Stand-in for the Unity engine (time, screen, application, input, camera, log, JSON): plain replacement so the game's scripts run here.
using System;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>Game time only: every clock advances by one step per Engine.frame, never with the wall clock.</summary>
	public static class Time
	{
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime => fixedDeltaTime;
		public static float time => (float)Engine.s_time;
		public static float unscaledTime => (float)Engine.s_time;
		public static float realtimeSinceStartup => (float)Engine.s_time;
	}

	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	/// <summary>1280 x 720.</summary>
	public static class Screen
	{
		static int s_w = 1280, s_h = 720;
		public static int width => s_w;
		public static int height => s_h;
		public static Resolution currentResolution => new Resolution { width = s_w, height = s_h, refreshRate = 60 };
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public class AsyncOperation { }

	/// <summary>The device the game targets (Android, unless a test sets platform); scene loads go to Engine and happen at the end of the frame.</summary>
	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor => false;
		public static string persistentDataPath => Engine.persistentDataPath;
		public static NetworkReachability internetReachability =>
			Engine.online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		public static void Quit() => Engine.quit();
		/// <summary>Replaces every object but the DontDestroyOnLoad ones with the named scene.</summary>
		public static void LoadLevel(string name) => Engine.queueScene(0, name);
		public static void LoadLevelAdditive(string name) => Engine.queueScene(1, name);
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { Engine.queueScene(1, name); return new AsyncOperation(); }
		/// <summary>Removes the objects the (earliest loaded) scene of that name made.</summary>
		public static bool UnloadLevel(string name) { Engine.queueScene(2, name); return true; }
	}

	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public int fingerId;
	}

	/// <summary>One pointer (mouse button 0 = touch 0) and key releases, fed by the host through Engine.</summary>
	public static class Input
	{
		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition => Engine.s_pointer;
		public static bool GetMouseButton(int b) => b == 0 && Engine.s_pressed;
		public static bool GetMouseButtonUp(int b) => b == 0 && Engine.s_upNow;
		public static bool GetKeyUp(KeyCode k) => Engine.s_keysNow.Contains(k);
		public static int touchCount => Engine.s_pressed || Engine.s_upNow ? 1 : 0;
		public static Touch GetTouch(int i)
		{
			if (i < 0 || i >= touchCount) throw new ArgumentException("Index out of bounds.");
			return new Touch { fingerId = 0 };
		}
	}

	/// <summary>Orthographic, one world unit per screen pixel, the screen centre on the camera's position.</summary>
	public class Camera : Behaviour
	{
		/// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.live())
					if (go.tag == "MainCamera" && go.activeInHierarchy) { Camera c = go.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
				return null;
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + p.x - Screen.width / 2f, c.y + p.y - Screen.height / 2f, p.z);
		}
	}

	/// <summary>Each call prints one line to Console.Out.</summary>
	public static class Debug
	{
		static void line(string s) => Console.Out.WriteLine(s.Replace("\r", "").Replace('\n', ' '));
		public static void Log(object m) => line(m?.ToString() ?? "Null");
		public static void LogWarning(object m) => line("Warning: " + (m?.ToString() ?? "Null"));
		public static void LogError(object m) => line("Error: " + (m?.ToString() ?? "Null"));
	}

	/// <summary>Public fields to and from JSON.</summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions s_opt = new JsonSerializerOptions { IncludeFields = true };
		public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), s_opt);
		/// <summary>Null for empty text; throws on text that is not JSON.</summary>
		public static T FromJson<T>(string json) => string.IsNullOrWhiteSpace(json) ? default : JsonSerializer.Deserialize<T>(json, s_opt);
	}
}
