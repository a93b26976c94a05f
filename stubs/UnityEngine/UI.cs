// Stand-in for the Unity engine's UI and EventSystems modules: plain replacement so the game's scripts run here.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public enum VerticalWrapMode { Overflow = 1 }

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public VerticalWrapMode verticalOverflow;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float m_fill = 1;
		/// <summary>Clamped to 0..1.</summary>
		public float fillAmount { get => m_fill; set => m_fill = Mathf.Clamp01(value); }
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	/// <summary>onClick runs its listeners when the host clicks it (Engine.click).</summary>
	public class Button : Selectable
	{
		public class ButtonClickedEvent
		{
			readonly List<Action> m_calls = new List<Action>();
			public void AddListener(Action a) => m_calls.Add(a);
			public void Invoke() { foreach (Action a in m_calls.ToArray()) a(); }
		}
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class CanvasScaler : MonoBehaviour
	{
		public Vector2 referenceResolution = new Vector2(800, 600);
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		/// <summary>The first enabled EventSystem on an active object, or null.</summary>
		public static EventSystem current
		{
			get { foreach (EventSystem e in FindObjectsOfType<EventSystem>()) if (e.enabled) return e; return null; }
		}
		/// <summary>True only while the host clicks a UI button (Engine.click).</summary>
		public bool IsPointerOverGameObject(int pointerId) => Engine.s_overUI;
	}
}
