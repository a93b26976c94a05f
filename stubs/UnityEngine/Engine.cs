// Stand-in for the Unity engine's player loop, seen from the host (frame loop, scenes, messages, input, copies; not a Unity API): plain replacement so the game's scripts run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host: registers scene builders, runs frames (dt = Time.fixedDeltaTime, 0.02 s) and feeds input.
	/// A frame: host input and next-frame actions, Start of new scripts, FixedUpdate and the physics step,
	/// Update, animators and sounds advance, LateUpdate, then pending Destroys and pending scene loads in order.
	/// </summary>
	public static class Engine
	{
		public sealed class Scene { public readonly string name; internal Scene(string n) { name = n; } }

		static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
		static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Object> s_toDestroy = new List<Object>();
		static readonly List<(int kind, string name)> s_sceneOps = new List<(int, string)>();
		static readonly List<Scene> s_loaded = new List<Scene>();
		static Scene s_active, s_building;
		static List<Action> s_next = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
		static bool s_inFrame, s_quitSent;
		internal static double s_time;
		internal static bool s_overUI;

		/// <summary>Set by Application.Quit; run() stops, and OnApplicationQuit goes to all scripts at the end of that frame.</summary>
		public static bool quitRequested;
		/// <summary>Application.internetReachability is ReachableViaLocalAreaNetwork when true, else NotReachable.</summary>
		public static bool online;
		public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
		/// <summary>Length in seconds of an Animator state.</summary>
		public static float animationLength = 1f;
		/// <summary>Exceptions thrown by scripts' messages and clicked listeners; each is also printed as one line.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		public static IEnumerable<GameObject> allObjects => live();

		public static void registerScene(string p_name, Action p_build) => s_builders[p_name] = p_build;
		public static void seed(int p_seed) => Random.s_rng = new System.Random(p_seed);
		public static void invokeNextFrame(Action a) => s_next.Add(a);

		/// <summary>Destroys everything without messages; clears scenes, time, input and queued work.</summary>
		public static void reset()
		{
			foreach (GameObject go in s_objects) { go.destroyed = true; foreach (Component c in go.m_comps) c.destroyed = true; }
			s_objects.Clear(); s_toDestroy.Clear(); s_sceneOps.Clear(); s_loaded.Clear(); s_builders.Clear();
			s_next.Clear(); errors.Clear(); s_inputs.Clear(); s_keysNext.Clear(); s_keysNow.Clear();
			s_active = s_building = null;
			s_time = 0; s_inFrame = s_quitSent = quitRequested = online = s_overUI = false;
			s_pressed = s_upNow = false; s_pointer = Vector3.zero;
			Time.fixedDeltaTime = 0.02f; animationLength = 1f; Physics2D.reset(); seed(0);
			Application.platform = RuntimePlatform.Android;
			Services.reset();
		}

		/// <summary>Like Application.LoadLevel, applied at once (with the scene loads its scripts' Awake asks for).</summary>
		public static void loadFirstScene(string name) { s_sceneOps.Insert(0, (0, name)); settle(); }

		/// <summary>Runs frames until that much game time has passed, or Application.Quit was called.</summary>
		public static void run(float p_seconds)
		{
			for (int n = (int)Math.Ceiling(p_seconds / Time.fixedDeltaTime - 1e-3); n > 0 && !quitRequested; n--) frame();
		}

		public static void frame()
		{
			if (s_inFrame) throw new InvalidOperationException("Engine.frame called from inside a frame");
			s_inFrame = true;
			try
			{
				takeInput();
				s_time += Time.fixedDeltaTime;
				List<Action> now = s_next; s_next = new List<Action>();
				foreach (Action a in now) guard(a);
				startPending(); phase("FixedUpdate"); Physics2D.step(Time.fixedDeltaTime);
				startPending(); phase("Update");
				foreach (GameObject go in live())
					if (go.activeInHierarchy)
						foreach (Component c in go.m_comps.ToArray())
						{
							if (c is Animator an && an.enabled) an.advance(Time.deltaTime);
							else if (c is AudioSource au) au.advance(Time.deltaTime);
						}
				phase("LateUpdate");
				settle();
			}
			finally { s_inFrame = false; s_upNow = false; s_keysNow.Clear(); }
			if (quitRequested) quit();
		}

		/// <summary>Application.Quit: OnApplicationQuit goes to all scripts once, at the end of the frame.</summary>
		internal static void quit()
		{
			quitRequested = true;
			if (!s_inFrame && !s_quitSent) { s_quitSent = true; sendToAll("OnApplicationQuit", null); }
		}

		// ---- scenes

		internal static void queueScene(int kind, string name) => s_sceneOps.Add((kind, name));

		/// <summary>Pending Destroys, then pending scene loads and unloads in the order asked (also those asked meanwhile).</summary>
		static void settle()
		{
			flush();
			for (int n = 0; s_sceneOps.Count > 0 && n < 1000; n++)
			{
				var op = s_sceneOps[0]; s_sceneOps.RemoveAt(0);
				apply(op); flush();
			}
		}

		static void apply((int kind, string name) op)
		{
			if (string.IsNullOrEmpty(op.name)) return;
			if (op.kind == 2)
			{
				Scene s = s_loaded.Find(x => x.name == op.name);
				if (s == null) return;
				s_loaded.Remove(s);
				killRoots(g => g.m_scene == s);
				return;
			}
			if (!s_builders.TryGetValue(op.name, out Action build)) return;
			if (op.kind == 0) { killRoots(g => true); s_loaded.Clear(); }
			var scene = new Scene(op.name);
			s_loaded.Add(scene);
			if (op.kind == 0) s_active = scene;
			Scene outer = s_building;
			int first = s_objects.Count;
			s_building = scene;
			try { build(); }
			catch (Exception e) { report(e); }
			finally { s_building = outer; }
			var made = s_objects.GetRange(first, s_objects.Count - first).FindAll(g => g.m_scene == scene && !g.destroyed);
			foreach (GameObject g in made) g.m_loading = false;
			foreach (GameObject g in made)
				foreach (Component c in g.m_comps.ToArray())
					if (c is MonoBehaviour mb && !mb.m_awake && !mb.destroyed && g.activeInHierarchy) wake(mb);
		}

		static void killRoots(Predicate<GameObject> which)
		{
			foreach (GameObject g in s_objects.ToArray())
				if (!g.destroyed && g.m_tr.m_parent == null && !g.m_keep && which(g)) kill(g);
		}

		// ---- objects

		internal static IEnumerable<GameObject> live()
		{
			for (int i = 0; i < s_objects.Count; i++) if (!s_objects[i].destroyed) yield return s_objects[i];
		}

		internal static void adopt(GameObject go)
		{
			go.m_scene = s_building ?? s_active;
			go.m_loading = s_building != null;
			s_objects.Add(go);
		}

		static void flush()
		{
			while (s_toDestroy.Count > 0)
			{
				Object[] batch = s_toDestroy.ToArray(); s_toDestroy.Clear();
				foreach (Object o in batch) if (!o.destroyed) destroyNow(o);
			}
			s_objects.RemoveAll(g => g.destroyed);
		}

		internal static void destroyNow(Object o)
		{
			if (o is GameObject go) kill(go);
			else if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb) bury(mb);
				c.destroyed = true;
				c.m_go.m_comps.Remove(c);
			}
			else if (!(o is Component)) o.destroyed = true;
		}

		static void bury(MonoBehaviour mb)
		{
			if (!mb.m_awake || mb.destroyed) return;
			if (mb.enabled && mb.m_go.activeInHierarchy) send(mb, "OnDisable", null);
			send(mb, "OnDestroy", null);
		}

		static void kill(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Component c in go.m_comps.ToArray()) if (c is MonoBehaviour mb) bury(mb);
			foreach (Transform k in go.m_tr.m_kids.ToArray()) kill(k.m_go);
			foreach (Component c in go.m_comps) c.destroyed = true;
			go.destroyed = true;
			go.m_tr.m_parent?.m_kids.Remove(go.m_tr);
		}

		/// <summary>Runs an activation change and sends Awake/OnEnable/OnDisable to the scripts it switched.</summary>
		internal static void changing(GameObject go, Action change)
		{
			var before = new List<(MonoBehaviour, bool)>();
			void gather(GameObject g)
			{
				bool on = g.activeInHierarchy;
				foreach (Component c in g.m_comps) if (c is MonoBehaviour mb) before.Add((mb, on));
				foreach (Transform k in g.m_tr.m_kids) gather(k.m_go);
			}
			gather(go);
			change();
			foreach (var (mb, was) in before)
			{
				if (mb.destroyed || mb.m_go.m_loading) continue;
				bool now = mb.m_go.activeInHierarchy;
				if (was && !now && mb.m_awake && mb.enabled) send(mb, "OnDisable", null);
				else if (!was && now) wake(mb);
			}
		}

		/// <summary>Awake the first time the script's object is active, then OnEnable if the script is enabled.</summary>
		internal static void wake(MonoBehaviour mb)
		{
			if (mb.m_go.m_loading) return;
			if (!mb.m_awake) { mb.m_awake = true; send(mb, "Awake", null); }
			if (!mb.destroyed && mb.enabled && mb.m_go.activeInHierarchy) send(mb, "OnEnable", null);
		}

		/// <summary>
		/// Instantiate: copies the object's whole hierarchy; every component gets the original's field values
		/// (all instance fields up the class chain but [NonSerialized] ones); references to objects, components
		/// or transforms inside the copied hierarchy, also in arrays and lists, point at the copies. The copy
		/// is a root, named "name(Clone)", active like the original; its scripts wake at once if active.
		/// </summary>
		internal static Object copy(Object original, Vector3 pos, Quaternion rot, bool place)
		{
			GameObject src = original as GameObject ?? (original as Component)?.m_go;
			if (src == null || src.destroyed) throw new ArgumentException("Instantiate: the object to copy is null or not a game object or component");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = clone(src, null, map);
			foreach (var kv in map) if (kv.Key is Component c) copyFields(c, kv.Value, map);
			root.name = src.name + "(Clone)";
			root.m_tr.localPosition = place ? pos : src.m_tr.position;
			if (!root.m_loading)
			{
				void wakeAll(GameObject g)
				{
					foreach (Component c in g.m_comps.ToArray())
						if (c is MonoBehaviour mb && !mb.m_awake && !mb.destroyed && g.activeInHierarchy) wake(mb);
					foreach (Transform k in g.m_tr.m_kids.ToArray()) wakeAll(k.m_go);
				}
				wakeAll(root);
			}
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject clone(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, hideFlags = s.hideFlags };
			g.m_active = s.m_active;
			map[s] = g; map[s.m_tr] = g.m_tr;
			if (parent != null) { g.m_tr.m_parent = parent; parent.m_kids.Add(g.m_tr); }
			foreach (Component c in s.m_comps)
				if (!(c is Transform) && !c.destroyed)
				{
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.m_go = g; g.m_comps.Add(n); map[c] = n;
				}
			foreach (Transform k in s.m_tr.m_kids) clone(k.m_go, g.m_tr, map);
			return g;
		}

		static void copyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Object) && t != null; t = t.BaseType)
			{
				if (!s_fields.TryGetValue(t, out FieldInfo[] fs))
					s_fields[t] = fs = Array.FindAll(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), f => !f.IsDefined(typeof(NonSerializedAttribute)));
				foreach (FieldInfo f in fs) f.SetValue(to, remap(f.GetValue(from), map));
			}
		}

		static object remap(object v, Dictionary<object, object> map)
		{
			if (v is Object) return map.TryGetValue(v, out object n) ? n : v;
			if (v is Array a && a.Rank == 1)
			{
				var r = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < r.Length; i++) r.SetValue(remap(r.GetValue(i), map), i);
				return r;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) r.Add(remap(e, map));
				return r;
			}
			return v;
		}

		// ---- messages

		static MethodInfo method(Type type, string name)
		{
			if (s_methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (c.Name == name && c.GetParameters().Length <= 1) { m = c; break; }
			return s_methods[(type, name)] = m;
		}

		/// <summary>Calls the script's method of that name if it has one; an exception is printed and kept in errors.</summary>
		internal static void send(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = method(mb.GetType(), name);
			if (m == null) return;
			try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { report(e.InnerException ?? e); }
			catch (ArgumentException e) { report(e); }
		}

		/// <summary>To the scripts of one active object; only enabled ones unless it is SendMessage (any).</summary>
		internal static void sendTo(GameObject go, string name, object arg, bool anyScript)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.m_comps.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && mb.m_awake && (anyScript || mb.enabled)) send(mb, name, arg);
		}

		/// <summary>Sends a message to every enabled script on active objects, e.g. ("OnApplicationPause", true).</summary>
		public static void sendToAll(string p_message, object p_arg)
		{
			foreach (GameObject go in snapshot()) sendTo(go, p_message, p_arg, false);
		}

		static List<GameObject> snapshot() => new List<GameObject>(live());

		static void guard(Action a) { try { a(); } catch (Exception e) { report(e); } }

		static void report(Exception e)
		{
			errors.Add(e);
			string at = e.StackTrace == null ? "" : e.StackTrace.TrimStart().Split('\n')[0].Trim();
			Console.Out.WriteLine(e.GetType().Name + ": " + e.Message.Replace('\n', ' ') + (at.Length > 0 ? " (" + at + ")" : ""));
		}

		static void startPending()
		{
			foreach (GameObject go in snapshot())
				foreach (Component c in go.m_comps.ToArray())
					if (c is MonoBehaviour mb && !mb.m_started && mb.m_awake && mb.enabled && !mb.destroyed && go.activeInHierarchy)
					{ mb.m_started = true; send(mb, "Start", null); }
		}

		static void phase(string name)
		{
			foreach (GameObject go in snapshot())
				foreach (Component c in go.m_comps.ToArray())
					if (c is MonoBehaviour mb && mb.m_started && mb.enabled && !mb.destroyed && go.activeInHierarchy) send(mb, name, null);
		}

		// ---- input

		static readonly List<(int kind, Vector3 pos)> s_inputs = new List<(int, Vector3)>();
		static readonly HashSet<KeyCode> s_keysNext = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_keysNow = new HashSet<KeyCode>();
		internal static bool s_pressed, s_upNow;
		internal static Vector3 s_pointer;

		/// <summary>Mouse button / touch 0 goes down at that screen point (seen by the next frame).</summary>
		public static void pointerDown(Vector3 screenPos) => s_inputs.Add((0, screenPos));
		public static void pointerMove(Vector3 screenPos) => s_inputs.Add((1, screenPos));
		public static void pointerUp() => s_inputs.Add((2, s_pointer));
		/// <summary>Input.GetKeyUp(k) is true during the next frame only.</summary>
		public static void keyUp(KeyCode k) => s_keysNext.Add(k);

		/// <summary>Applies queued pointer events up to and including one press or release, so each shows for a frame.</summary>
		static void takeInput()
		{
			s_keysNow.UnionWith(s_keysNext); s_keysNext.Clear();
			while (s_inputs.Count > 0)
			{
				var (kind, pos) = s_inputs[0]; s_inputs.RemoveAt(0);
				if (kind == 1 || (kind == 0 && s_pressed)) { s_pointer = pos; continue; }
				if (kind == 0) { s_pressed = true; s_pointer = pos; break; }
				if (s_pressed) { s_pressed = false; s_upNow = true; break; }
			}
		}

		/// <summary>
		/// Presses the Button on the first active object of that name that the host's rule p_canPress accepts (it
		/// holds only for objects with a Button): EventSystem.IsPointerOverGameObject is true while its onClick
		/// listeners run. False if there is none.
		/// </summary>
		public static bool click(string p_objectName, Func<GameObject, bool> p_canPress)
		{
			foreach (GameObject go in snapshot())
			{
				if (go.name != p_objectName || !go.activeInHierarchy || !p_canPress(go)) continue;
				UI.Button b = go.GetComponent<UI.Button>();
				s_overUI = true;
				try { b.onClick.Invoke(); }
				catch (Exception e) { report(e); }
				finally { s_overUI = false; }
				return true;
			}
			return false;
		}
	}
}
