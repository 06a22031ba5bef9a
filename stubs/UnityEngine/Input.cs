// Stand-in for the Unity engine's Input, Screen and GUI event, so the game's scripts run without Unity.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode {
		Escape = 27, UpArrow = 273, RightArrow = 275, LeftArrow = 276
	}

	public enum TouchPhase { Began, Ended }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>What the host set with Engine.PressKey, SetMouse and AddTouch; keys, Fire1 and touches last one frame.</summary>
	public static class Input {
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly List<Touch> touches = new List<Touch>();
		internal static bool fire1, fire1Down;

		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index) {
			return touches[index];
		}

		public static bool GetKey(KeyCode key) {
			return keys.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key) {
			return keys.Contains(key);
		}

		public static bool GetButton(string buttonName) {
			return buttonName == "Fire1" && fire1;
		}

		public static bool GetButtonDown(string buttonName) {
			return buttonName == "Fire1" && fire1Down;
		}

		internal static void Clear() {
			keys.Clear();
			touches.Clear();
			fire1 = fire1Down = false;
		}
	}

	public static class Screen {
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		public static bool showCursor { get; set; } = true;
	}

	/// <summary>The GUI event: the mouse in GUI coordinates (y grows downward).</summary>
	public sealed class Event {
		public static Event current { get { return new Event(); } }

		public Vector2 mousePosition { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }
	}
}
