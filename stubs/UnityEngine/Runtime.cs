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
		public static float unscaledDeltaTime => deltaTime;
		public static float time => (float)Engine.s_time;
		public static float unscaledTime => (float)Engine.s_time;
		public static float realtimeSinceStartup => (float)Engine.s_time;
		public static int frameCount => Engine.s_frames;
	}

	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	/// <summary>1280 x 720 unless the host calls SetResolution.</summary>
	public static class Screen
	{
		static int s_w = 1280, s_h = 720;
		public static int width => s_w;
		public static int height => s_h;
		public static Resolution currentResolution => new Resolution { width = s_w, height = s_h, refreshRate = 60 };
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static void SetResolution(int w, int h, bool fullscreen) { s_w = w; s_h = h; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public class AsyncOperation { public bool isDone => true; public float progress => 1; public bool allowSceneActivation = true; }

	/// <summary>The device the game targets (Android); scene loads go to Engine and happen at the end of the frame.</summary>
	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isEditor => false;
		public static bool isMobilePlatform => true;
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

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	/// <summary>One pointer (mouse button 0 = touch 0) and key releases, fed by the host through Engine.</summary>
	public static class Input
	{
		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition => Engine.s_pointer;
		public static bool GetMouseButton(int b) => b == 0 && Engine.s_pressed;
		public static bool GetMouseButtonDown(int b) => b == 0 && Engine.s_downNow;
		public static bool GetMouseButtonUp(int b) => b == 0 && Engine.s_upNow;
		public static bool GetKeyUp(KeyCode k) => Engine.s_keysNow.Contains(k);
		public static int touchCount => Engine.s_pressed || Engine.s_upNow ? 1 : 0;
		public static Touch GetTouch(int i)
		{
			if (i < 0 || i >= touchCount) throw new ArgumentException("Index out of bounds.");
			TouchPhase ph = Engine.s_downNow ? TouchPhase.Began : Engine.s_upNow ? TouchPhase.Ended : Engine.s_movedNow ? TouchPhase.Moved : TouchPhase.Stationary;
			return new Touch { fingerId = 0, position = Engine.s_pointer, phase = ph, tapCount = 1 };
		}
	}

	/// <summary>Orthographic, one world unit per screen pixel, the screen centre on the camera's position.</summary>
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 360;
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
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(p.x - c.x + Screen.width / 2f, p.y - c.y + Screen.height / 2f, p.z);
		}
	}

	/// <summary>Each call prints one line to Console.Out.</summary>
	public static class Debug
	{
		static void line(string s) => Console.Out.WriteLine(s.Replace("\r", "").Replace('\n', ' '));
		public static void Log(object m) => line(m?.ToString() ?? "Null");
		public static void LogWarning(object m) => line("Warning: " + (m?.ToString() ?? "Null"));
		public static void LogError(object m) => line("Error: " + (m?.ToString() ?? "Null"));
		public static void LogException(Exception e) => line(e.GetType().Name + ": " + e.Message);
	}

	/// <summary>Public fields to and from JSON.</summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions s_opt = new JsonSerializerOptions { IncludeFields = true };
		public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), s_opt);
		public static string ToJson(object obj, bool pretty) =>
			obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions(s_opt) { WriteIndented = pretty });
		/// <summary>Null for empty text; throws on text that is not JSON.</summary>
		public static T FromJson<T>(string json) => string.IsNullOrWhiteSpace(json) ? default : JsonSerializer.Deserialize<T>(json, s_opt);
		public static object FromJson(string json, Type type) => string.IsNullOrWhiteSpace(json) ? null : JsonSerializer.Deserialize(json, type, s_opt);
	}
}
