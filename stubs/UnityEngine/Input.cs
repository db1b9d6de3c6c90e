// Stand-in for the Unity engine: keys, mouse and touches, scripted by the example and the tests
// (PressKey, Tap, ClickMouse: each takes effect in the next UnityHost.Step).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		private static readonly HashSet<KeyCode> m_pendingKeys = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> m_keys = new HashSet<KeyCode>();
		private static readonly List<Vector2> m_pendingTaps = new List<Vector2>();
		private static readonly List<Touch> m_touches = new List<Touch>();
		private static Vector3? m_pendingClick;
		private static bool m_mouseDown;
		private static Vector3 m_mousePosition;

		public static bool multiTouchEnabled { get; set; } = true;
		public static bool simulateMouseWithTouches { get; set; } = true;
		public static Vector3 acceleration { get; private set; }
		public static Vector3 mousePosition { get { return m_mousePosition; } }

		// A pressed key is down, and held, for one frame.
		public static bool GetKey(KeyCode key) { return m_keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return m_keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && m_mouseDown; }
		public static bool anyKey { get { return m_keys.Count > 0 || m_mouseDown; } }

		// Unity's default buttons: "Fire1" is the left mouse button, "Cancel" is Escape.
		public static bool GetButtonDown(string buttonName)
		{
			return buttonName == "Fire1" ? m_mouseDown : buttonName == "Cancel" && m_keys.Contains(KeyCode.Escape);
		}

		public static int touchCount { get { return multiTouchEnabled ? m_touches.Count : System.Math.Min(1, m_touches.Count); } }
		public static Touch GetTouch(int index) { return m_touches[index]; }

		// Test hooks.
		public static void PressKey(KeyCode key) { m_pendingKeys.Add(key); }
		public static void Tap(Vector2 screenPosition) { m_pendingTaps.Add(screenPosition); }
		public static void ClickMouse(Vector3 position) { m_pendingClick = position; }

		// A tap's touch Begins in the frame after Tap and Ends in the frame after that.
		internal static void BeginFrame()
		{
			m_keys.UnionWith(m_pendingKeys);
			m_pendingKeys.Clear();
			m_touches.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < m_touches.Count; i++)
				m_touches[i] = new Touch(m_touches[i].position, TouchPhase.Ended);
			foreach (Vector2 position in m_pendingTaps)
			{
				m_touches.Add(new Touch(position, TouchPhase.Began));
				if (simulateMouseWithTouches)
				{
					m_mouseDown = true;
					m_mousePosition = position;
				}
			}
			m_pendingTaps.Clear();
			if (m_pendingClick.HasValue)
			{
				m_mouseDown = true;
				m_mousePosition = m_pendingClick.Value;
				m_pendingClick = null;
			}
		}

		internal static void EndFrame()
		{
			m_keys.Clear();
			m_mouseDown = false;
		}

		internal static void Reset()
		{
			EndFrame();
			m_pendingKeys.Clear();
			m_pendingTaps.Clear();
			m_touches.Clear();
			m_pendingClick = null;
			m_mousePosition = acceleration = new Vector3(0f, 0f, 0f);
			multiTouchEnabled = simulateMouseWithTouches = true;
		}
	}
}
