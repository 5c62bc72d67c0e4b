// Stand-in for UnityEngine.Input: touches, mouse and keys fed by the host program.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly List<Touch> s_Touches = new List<Touch>();
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static bool s_MouseUp, s_MouseHeld;

		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }

		/// <summary>Host: the fingers now on the screen (none = all lifted, which reads as a mouse-up).</summary>
		public static void SetTouches(params Vector2[] positions)
		{
			List<Touch> old = new List<Touch>(s_Touches);
			s_Touches.Clear();
			for (int i = 0; i < positions.Length; i++)
			{
				Touch t = new Touch { fingerId = i, position = positions[i], phase = TouchPhase.Began };
				if (i < old.Count)
				{
					t.deltaPosition = positions[i] - old[i].position;
					t.phase = t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
				}
				s_Touches.Add(t);
			}
			if (s_MouseHeld && positions.Length == 0) s_MouseUp = true;
			s_MouseHeld = positions.Length > 0;
		}

		/// <summary>Host: a key held down or released.</summary>
		public static void SetKey(KeyCode key, bool down) { if (down) s_Keys.Add(key); else s_Keys.Remove(key); }

		internal static void EndFrame() { s_MouseUp = false; }

		internal static void Reset()
		{
			s_Touches.Clear();
			s_Keys.Clear();
			s_MouseUp = s_MouseHeld = false;
		}
	}
}
