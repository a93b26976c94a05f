// Stand-in for the Unity engine (objects, game objects, components, transforms): plain replacement so the game's scripts run here.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSave = 52, HideAndDontSave = 61 }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string t) { tooltip = t; } }

	/// <summary>Base of everything the engine owns. A destroyed object compares equal to null and is false.</summary>
	public class Object
	{
		static int s_ids;
		[NonSerialized] internal readonly int id = ++s_ids;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string m_name = "";
		public HideFlags hideFlags;

		public virtual string name { get => m_name; set => m_name = value; }
		public int GetInstanceID() => id;

		static bool dead(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => dead(a) ? dead(b) : !dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !dead(o);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		/// <summary>Removes the object (a game object with its children, or a component) at the end of the frame.</summary>
		public static void Destroy(Object o) { if (!dead(o)) Engine.s_toDestroy.Add(o); }
		public static void Destroy(Object o, float delay) { if (delay <= 0) Destroy(o); else Engine.after(delay, () => Destroy(o)); }
		public static void DestroyImmediate(Object o) { if (!dead(o)) Engine.destroyNow(o); }
		/// <summary>Keeps the object's root across Application.LoadLevel and UnloadLevel.</summary>
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_keep = true;
		}
		public static Object FindObjectOfType(Type t)
		{
			foreach (GameObject go in Engine.live())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_comps) if (t.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var r = new List<T>();
			foreach (GameObject go in Engine.live())
				if (go.activeInHierarchy) foreach (Component c in go.m_comps) if (c is T t && !c.destroyed) r.Add(t);
			return r.ToArray();
		}
		/// <summary>Copies a game object (or the object of a component) with its whole hierarchy; see Engine.copy.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.copy(original, position, rotation, true);
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.copy(original, default, default, false);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.copy(original, position, rotation, true);
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> m_comps = new List<Component>();
		[NonSerialized] internal readonly Transform m_tr;
		[NonSerialized] internal bool m_active = true, m_keep, m_loading;
		[NonSerialized] internal Engine.Scene m_scene;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_tr = new Transform { m_go = this };
			m_comps.Add(m_tr);
			Engine.adopt(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform => m_tr;
		public GameObject gameObject => this;
		public bool activeSelf => m_active;
		public bool activeInHierarchy => m_active && (m_tr.m_parent == null || m_tr.m_parent.m_go.activeInHierarchy);
		public bool CompareTag(string t) => tag == t;

		/// <summary>Activation changes send Awake (first time), OnEnable and OnDisable down the hierarchy.</summary>
		public void SetActive(bool value)
		{
			if (m_active != value) Engine.changing(this, () => m_active = value);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.m_go = this;
			m_comps.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy) Engine.wake(mb);
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in m_comps) if (c is T t && !c.destroyed) return t; return default; }
		public Component GetComponent(Type type) { foreach (Component c in m_comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
		public T[] GetComponents<T>() { var r = new List<T>(); foreach (Component c in m_comps) if (c is T t && !c.destroyed) r.Add(t); return r.ToArray(); }

		/// <summary>Depth first, this object first (even when inactive, as the game's pause relies on for its
		/// hidden effects); inactive children are skipped unless includeInactive.</summary>
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform k in m_tr.m_kids)
			{
				if (!includeInactive && !k.m_go.activeSelf) continue;
				found = k.m_go.GetComponentInChildren<T>(includeInactive);
				if (found != null) return found;
			}
			return default;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var r = new List<T>();
			collect(r, includeInactive);
			return r.ToArray();
		}
		void collect<T>(List<T> r, bool all)
		{
			if (!all && !activeInHierarchy) return;
			r.AddRange(GetComponents<T>());
			foreach (Transform k in m_tr.m_kids) k.m_go.collect(r, all);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_tr; t != null; t = t.m_parent) { T c = t.m_go.GetComponent<T>(); if (c != null) return c; }
			return default;
		}

		/// <summary>Calls the method of that name on every enabled script of this object (any access).</summary>
		public void SendMessage(string method, object arg = null) => Engine.sendTo(this, method, arg, true);
		public void BroadcastMessage(string method, object arg = null)
		{
			SendMessage(method, arg);
			foreach (Transform k in m_tr.m_kids.ToArray()) k.m_go.BroadcastMessage(method, arg);
		}

		/// <summary>The first active object with that name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.live()) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.live()) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_go;
		public GameObject gameObject => m_go;
		public Transform transform => m_go.m_tr;
		public override string name { get => m_go.name; set => m_go.name = value; }
		public string tag { get => m_go.tag; set => m_go.tag = value; }
		public bool CompareTag(string t) => m_go.tag == t;
		public T GetComponent<T>() => m_go.GetComponent<T>();
		public Component GetComponent(Type type) => m_go.GetComponent(type);
		public T[] GetComponents<T>() => m_go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_go.GetComponentInParent<T>();
		public void SendMessage(string method, object arg = null) => m_go.SendMessage(method, arg);
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		/// <summary>For scripts, switching sends OnEnable / OnDisable when the object is active.</summary>
		public bool enabled
		{
			get => m_enabled;
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour mb && m_go != null && mb.m_awake && !m_go.m_loading && m_go.activeInHierarchy)
					Engine.send(mb, value ? "OnEnable" : "OnDisable", null);
			}
		}
		public bool isActiveAndEnabled => m_enabled && m_go.activeInHierarchy;
	}

	/// <summary>Base of the game's scripts; the engine finds their messages (Awake, Start, Update...) by name.</summary>
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_awake, m_started;
		public static void print(object message) => Debug.Log(message);
	}

	/// <summary>Position in a hierarchy: world position = parent's position + localPosition (no rotation or scale maths).</summary>
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform m_parent;
		[NonSerialized] internal readonly List<Transform> m_kids = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get => m_parent == null ? localPosition : m_parent.position + localPosition;
			set => localPosition = m_parent == null ? value : value - m_parent.position;
		}
		public Quaternion rotation { get => localRotation; set => localRotation = value; }
		public Transform parent { get => m_parent; set => SetParent(value); }
		public Transform root => m_parent == null ? this : m_parent.root;
		public int childCount => m_kids.Count;
		public Transform GetChild(int i) => m_kids[i];
		public void Translate(Vector3 by) => position += by;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

		/// <summary>Finds a direct child by name, or a path "a/b".</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform k in t.m_kids) if (k.name == part) { next = k; break; }
				if ((t = next) == null) return null;
			}
			return t;
		}

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (p == m_parent) return;
			Vector3 world = position;
			Engine.changing(m_go, () =>
			{
				m_parent?.m_kids.Remove(this);
				m_parent = p;
				p?.m_kids.Add(this);
			});
			if (worldPositionStays) position = world;
		}

		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_parent) if (t == p) return true; return false; }

		/// <summary>foreach over the direct children (a copy, so the loop may change the hierarchy).</summary>
		public IEnumerator GetEnumerator() => m_kids.ToArray().GetEnumerator();
	}
}
