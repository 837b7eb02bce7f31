// Stand-in for UnityEngine.Input and UnityEngine.KeyCode (Unity engine): the keys and pointer that the host
// injects through EngineRuntime; a press or release is seen during the one frame after it was injected.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only A and Escape exist here, and their numeric values are not Unity's.
	/// </summary>
	public enum KeyCode
	{
		A,
		Escape
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> s_setHeld = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_setDown = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_setUp = new HashSet<KeyCode>();
		private static readonly bool[] s_arrButtonHeld = new bool[3];
		private static readonly bool[] s_arrButtonDown = new bool[3];
		private static readonly bool[] s_arrButtonUp = new bool[3];
		private static Vector3 s_vMousePosition;
		// Injected events in order, each with the frames to wait after the event before it.
		private static readonly List<KeyValuePair<int, Action>> s_lstQueue = new List<KeyValuePair<int, Action>>();

		public static Vector3 mousePosition { get { return s_vMousePosition; } }

		/// <summary>
		/// Unlike Unity, there is no GetKey or GetMouseButton, so a held key or button cannot be
		/// read, though s_setHeld and s_arrButtonHeld track it.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return s_setDown.Contains(key); }

		public static bool GetKeyUp(KeyCode key) { return s_setUp.Contains(key); }

		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_arrButtonDown[button]; }

		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && s_arrButtonUp[button]; }

		internal static void Reset()
		{
			s_setHeld.Clear();
			s_setDown.Clear();
			s_setUp.Clear();
			Array.Clear(s_arrButtonHeld, 0, 3);
			Array.Clear(s_arrButtonDown, 0, 3);
			Array.Clear(s_arrButtonUp, 0, 3);
			s_vMousePosition = Vector3.zero;
			s_lstQueue.Clear();
		}

		internal static void Queue(int nFramesAfterPrevious, Action action)
		{
			s_lstQueue.Add(new KeyValuePair<int, Action>(nFramesAfterPrevious, action));
		}

		internal static void BeginFrame()
		{
			s_setDown.Clear();
			s_setUp.Clear();
			Array.Clear(s_arrButtonDown, 0, 3);
			Array.Clear(s_arrButtonUp, 0, 3);
			while (s_lstQueue.Count > 0)
			{
				KeyValuePair<int, Action> head = s_lstQueue[0];
				if (head.Key > 0)
				{
					s_lstQueue[0] = new KeyValuePair<int, Action>(head.Key - 1, head.Value);
					break;
				}
				s_lstQueue.RemoveAt(0);
				head.Value();
			}
		}

		internal static void SetKey(KeyCode key, bool bDown)
		{
			if (bDown)
			{
				if (s_setHeld.Add(key))
					s_setDown.Add(key);
			}
			else if (s_setHeld.Remove(key))
			{
				s_setUp.Add(key);
			}
		}

		internal static void SetMouseButton(int button, bool bDown)
		{
			if (button < 0 || button >= 3 || s_arrButtonHeld[button] == bDown)
				return;
			s_arrButtonHeld[button] = bDown;
			if (bDown)
				s_arrButtonDown[button] = true;
			else
				s_arrButtonUp[button] = true;
		}

		internal static void SetMousePosition(float x, float y)
		{
			s_vMousePosition = new Vector3(x, y, 0f);
		}
	}
}
