// Stand-in for the Unity engine (objects, game objects, components, transforms): plain replacement so the game's scripts run here.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { HideInHierarchy = 1, HideInInspector = 2 }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }

	/// <summary>Base of everything the engine owns. A destroyed object compares equal to null.</summary>
	public class Object
	{
		static int s_ids;
		[NonSerialized] internal readonly int id = ++s_ids;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string m_name = "";
		public HideFlags hideFlags;

		public virtual string name { get => m_name; set => m_name = value; }

		static bool dead(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => dead(a) ? dead(b) : !dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		/// <summary>Removes the object (a game object with its children, or a component) at the end of the frame.</summary>
		public static void Destroy(Object o) { if (!dead(o)) Engine.s_toDestroy.Add(o); }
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
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> m_comps = new List<Component>();
		[NonSerialized] internal readonly Transform m_tr;
		[NonSerialized] internal bool m_active = true, m_keep, m_loading;
		[NonSerialized] internal Engine.Scene m_scene;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			m_tr = new Transform { m_go = this };
			m_comps.Add(m_tr);
			Engine.adopt(this);
		}

		public Transform transform => m_tr;
		public GameObject gameObject => this;
		public bool activeSelf => m_active;
		public bool activeInHierarchy => m_active && (m_tr.m_parent == null || m_tr.m_parent.m_go.activeInHierarchy);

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

		/// <summary>The first active object with that name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.live()) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_go;
		public GameObject gameObject => m_go;
		public Transform transform => m_go.m_tr;
		public override string name { get => m_go.name; set => m_go.name = value; }
		public string tag { get => m_go.tag; }
		public T GetComponent<T>() => m_go.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_go.GetComponentInParent<T>();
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
	}

	/// <summary>Base of the game's scripts; the engine finds their messages (Awake, Start, Update...) by name.</summary>
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_awake, m_started;
	}

	/// <summary>Position in a hierarchy: world position = parent's position + localPosition (no rotation or scale maths).</summary>
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform m_parent;
		[NonSerialized] internal readonly List<Transform> m_kids = new List<Transform>();
		public Vector3 localPosition;

		public Vector3 position
		{
			get => m_parent == null ? localPosition : m_parent.position + localPosition;
			set => localPosition = m_parent == null ? value : value - m_parent.position;
		}
		public Transform parent { get => m_parent; }
		public Transform root => m_parent == null ? this : m_parent.root;
		public Transform GetChild(int i) => m_kids[i];
		public void Translate(Vector3 by) => position += by;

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

		/// <summary>foreach over the direct children (a copy, so the loop may change the hierarchy).</summary>
		public IEnumerator GetEnumerator() => m_kids.ToArray().GetEnumerator();
	}
}
