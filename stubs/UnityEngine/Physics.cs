// Stand-in for the Unity engine (2D physics, renderers, animator, audio): plain replacement so the game's scripts run here.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Plain 2D physics, one step per frame after FixedUpdate: a non-kinematic Rigidbody2D falls by gravity x
	/// gravityScale, moves by its velocity and comes to rest on the top of solid (non-trigger) colliders it
	/// lands on. When two enabled colliders start to touch (bounds), at least one with a Rigidbody2D and not
	/// both of the same body, OnTriggerEnter2D(other) goes to each collider's object and to the object of the
	/// body it belongs to, while both are still enabled; the pair is reported again only after it has separated.
	/// Colliders on a pair of layers set by IgnoreLayerCollision neither carry nor touch each other.
	/// </summary>
	public static class Physics2D
	{
		/// <summary>World units are screen pixels (100 per metre): -981 units/s².</summary>
		public static Vector2 gravity = new Vector2(0, -981f);
		static HashSet<(Collider2D, Collider2D)> s_touching = new HashSet<(Collider2D, Collider2D)>();
		static HashSet<(int, int)> s_ignoredLayers = new HashSet<(int, int)>();

		internal static void reset() { gravity = new Vector2(0, -981f); s_touching.Clear(); s_ignoredLayers.Clear(); }

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			s_ignoredLayers.Add((layer1, layer2));
			s_ignoredLayers.Add((layer2, layer1));
		}

		static bool ignored(Collider2D a, Collider2D b) => s_ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer));

		static bool overlap(Bounds a, Bounds b) => a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;

		internal static void step(float dt)
		{
			var cols = new List<Collider2D>();
			var bodies = new List<Rigidbody2D>();
			foreach (GameObject go in Engine.live())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_comps)
					{
						if (c is Collider2D col && col.enabled) cols.Add(col);
						else if (c is Rigidbody2D rb) bodies.Add(rb);
					}
			var owner = new Dictionary<Collider2D, Rigidbody2D>();
			foreach (Collider2D c in cols) owner[c] = c.attachedRigidbody;

			foreach (Rigidbody2D body in bodies)
			{
				if (body.isKinematic) continue;
				body.m_velocity += gravity * body.gravityScale * dt;
				var mine = cols.FindAll(c => ReferenceEquals(owner[c], body) && !c.isTrigger);
				var before = mine.ConvertAll(c => c.bounds.min.y);
				body.transform.position += (Vector3)(body.m_velocity * dt);
				float lift = 0;
				for (int i = 0; i < mine.Count; i++)
				{
					Bounds b = mine[i].bounds;
					foreach (Collider2D o in cols)
					{
						if (o.isTrigger || ReferenceEquals(owner[o], body) || ignored(mine[i], o)) continue;
						Bounds ob = o.bounds;
						if (b.min.x < ob.max.x && b.max.x > ob.min.x && b.min.y < ob.max.y && before[i] >= ob.max.y - 0.01f)
							lift = Mathf.Max(lift, ob.max.y - b.min.y);
					}
				}
				if (lift > 0)
				{
					body.transform.position += new Vector3(0, lift);
					if (body.m_velocity.y < 0) body.m_velocity.y = 0;
				}
			}

			var now = new HashSet<(Collider2D, Collider2D)>();
			var fresh = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					Rigidbody2D ra = owner[a], rb = owner[b];
					if (((object)ra == null && (object)rb == null) || ReferenceEquals(ra, rb) || ignored(a, b)) continue;
					if (!overlap(a.bounds, b.bounds)) continue;
					var key = a.id < b.id ? (a, b) : (b, a);
					now.Add(key);
					if (!s_touching.Contains(key)) fresh.Add(key);
				}
			s_touching = now;
			// A collider that an earlier message of this step switched off (or whose object went away) reports nothing more.
			foreach (var (a, b) in fresh) { if (on(a) && on(b)) tell(a, b, owner); if (on(a) && on(b)) tell(b, a, owner); }
		}

		static bool on(Collider2D c) => c.enabled && !c.destroyed && c.gameObject.activeInHierarchy;

		static void tell(Collider2D c, Collider2D other, Dictionary<Collider2D, Rigidbody2D> owner)
		{
			Engine.sendTo(c.gameObject, "OnTriggerEnter2D", other, false);
			Rigidbody2D r = owner[c];
			if ((object)r != null && !ReferenceEquals(r.gameObject, c.gameObject)) Engine.sendTo(r.gameObject, "OnTriggerEnter2D", other, false);
		}
	}

	public class Rigidbody2D : Component
	{
		internal Vector2 m_velocity;
		public Vector2 velocity { get => m_velocity; set => m_velocity = value; }
		public float gravityScale = 1;
		public bool isKinematic;
	}

	/// <summary>Bounds: centre = transform.position + offset, no size (BoxCollider2D has one).</summary>
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public virtual Bounds bounds => new Bounds(transform.position + (Vector3)offset, Vector3.zero);
		/// <summary>The nearest Rigidbody2D on this object or a parent.</summary>
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
	}

	/// <summary>size defaults to 100 x 100 units; the host sets it.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(100, 100);
		public override Bounds bounds => new Bounds(transform.position + (Vector3)offset, size);
	}

	public class Collision2D
	{
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	/// <summary>Placeholder art: bounds are centred on the object with the host-set size (default 100 x 100).</summary>
	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Vector2 size = new Vector2(100, 100);
		public override Bounds bounds => new Bounds(transform.position, size);
	}

	public class Sprite : Object { }

	public struct AnimatorStateInfo
	{
		readonly string m_name;
		public readonly float length, normalizedTime;
		internal AnimatorStateInfo(string name, float length, float normalizedTime) { m_name = name; this.length = length; this.normalizedTime = normalizedTime; }
		public bool IsName(string name) => m_name == name;
	}

	/// <summary>
	/// Placeholder clips: Play(state) restarts that state; normalizedTime grows by deltaTime x speed / length
	/// each frame (after Update). A state lasts Engine.animationLength.
	/// </summary>
	public class Animator : Behaviour
	{
		public float speed = 1;
		string m_state = "";
		double m_time;

		/// <summary>The state playing ("" until the first Play), for the host's display.</summary>
		public string state => m_state;
		float length(string s) => Engine.animationLength;

		public void Play(string stateName, int layer = -1, float normalizedTime = 0)
		{
			m_state = stateName;
			m_time = normalizedTime * length(stateName);
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			float l = length(m_state);
			return new AnimatorStateInfo(m_state, l, l > 0 ? (float)(m_time / l) : 0);
		}
		internal void advance(float dt) => m_time += (double)dt * speed;
	}

	/// <summary>Silent: Play makes isPlaying true until Stop, or until 1 s passes unless loop.</summary>
	public class AudioSource : Behaviour
	{
		public bool loop;
		bool m_playing;
		float m_played;
		public bool isPlaying => m_playing;
		public void Play() { m_playing = true; m_played = 0; }
		public void Stop() => m_playing = false;
		internal void advance(float dt)
		{
			if (m_playing && !loop && (m_played += dt) >= 1f) m_playing = false;
		}
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}
}
