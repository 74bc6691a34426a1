// Stand-in for the engine's input and screen: the host sets keys, mouse and touches for a frame, then runs it.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static bool mouseHeld;
		static bool mouseHeldBefore;

		static Input() {
			Engine.FrameEnded += () => {
				pressed.Clear();
				mouseHeldBefore = mouseHeld;
			};
			Engine.Resetting += () => {
				pressed.Clear();
				mouseHeld = mouseHeldBefore = false;
				mousePosition = Vector3.zero;
				touches = new Touch[0];
			};
		}

		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get; set; } = new Touch[0];

		public static bool GetKeyDown(KeyCode key) {
			return pressed.Contains(key);
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && mouseHeld && !mouseHeldBefore;
		}

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && !mouseHeld && mouseHeldBefore;
		}

		// Host side: the key reads as pressed down during the next frame only.
		public static void PressKey(KeyCode key) {
			pressed.Add(key);
		}

		// Host side: the left button's state and the pointer position from the next frame on.
		public static void SetMouse(bool held, Vector3 position) {
			mouseHeld = held;
			mousePosition = position;
		}
	}

	public struct Touch {
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int fingerId { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode {
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
		B = 98
	}

	public static class Screen {
		static Screen() {
			Engine.Resetting += () => {
				width = 1280;
				height = 720;
			};
		}

		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}
}
