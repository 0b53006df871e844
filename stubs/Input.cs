// Stand-in for the engine's keyboard, mouse, touch and screen input, written for this project from
// what the game's scripts call. The host sets the input between frames (SetKey, SetMouse,
// SetMouseButton, Type); Input.BeginFrame, called by Engine.Frame, turns what the host set into
// this frame's state and its Down/Up edges.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum KeyCode { None, Return, Space, Escape, Alpha0, Alpha1, Alpha2, B, M, N, X, Z, UpArrow, DownArrow, LeftArrow, RightArrow }

	public enum EventType { KeyDown, Repaint, Layout }

	/// <summary>The GUI event of this frame: KeyDown with its key in a frame a key went down, else Repaint.</summary>
	public class Event
	{
		internal static Event frameEvent = new Event();

		public EventType type = EventType.Repaint;
		public KeyCode keyCode = KeyCode.None;

		public static Event current { get { return frameEvent; } }
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Screen
	{
		/// <summary>Set by the host; 800 x 400 unless it says otherwise.</summary>
		public static int width = 800;
		public static int height = 400;
	}

	public static class Input
	{
		// A key, or a mouse button under the name "mouse N". Changes the host makes wait in
		// pending; each frame takes at most one change of each key, so a press and a release
		// made between two frames give a Down in one frame and an Up in the next.
		class Key
		{
			public bool held, down, up;
			public Queue<Change> pending = new Queue<Change>();
		}

		struct Change
		{
			public bool down;
			public int order;
			public float x, y;
			public bool hasMouse;
		}

		static readonly Dictionary<string, Key> keys = new Dictionary<string, Key>();
		static int changes;
		static float hostX, hostY;
		static float frameX, frameY, pressX, pressY;
		static StringBuilder pendingText = new StringBuilder();
		internal static string typed = "";

		static readonly Dictionary<KeyCode, string> names = new Dictionary<KeyCode, string>
		{
			{ KeyCode.Return, "return" }, { KeyCode.Space, "space" }, { KeyCode.Escape, "escape" },
			{ KeyCode.Alpha0, "0" }, { KeyCode.Alpha1, "1" }, { KeyCode.Alpha2, "2" },
			{ KeyCode.B, "b" }, { KeyCode.M, "m" }, { KeyCode.N, "n" }, { KeyCode.X, "x" }, { KeyCode.Z, "z" },
			{ KeyCode.UpArrow, "up" }, { KeyCode.DownArrow, "down" }, { KeyCode.LeftArrow, "left" }, { KeyCode.RightArrow, "right" }
		};

		static Key Get(string name)
		{
			Key k;
			if (!keys.TryGetValue(name, out k)) { k = new Key(); keys[name] = k; }
			return k;
		}

		// ---- host side ----

		/// <summary>Host: presses or releases a key by the engine's name ("z", "escape", "0", "return", "space", "up"...).</summary>
		public static void SetKey(string name, bool down)
		{
			Get(name).pending.Enqueue(new Change { down = down, order = changes++ });
		}

		/// <summary>Host: moves the mouse; y is counted from the top of the screen, as GUI rects are.</summary>
		public static void SetMouse(float x, float yFromTop)
		{
			hostX = x;
			hostY = yFromTop;
		}

		/// <summary>Host: presses or releases a mouse button (0 left) where the mouse is now.</summary>
		public static void SetMouseButton(int button, bool down)
		{
			Get("mouse " + button).pending.Enqueue(new Change { down = down, order = changes++, x = hostX, y = hostY, hasMouse = true });
		}

		/// <summary>Host: characters for the focused TextField in the next frame; "\b" deletes one.</summary>
		public static void Type(string text) { pendingText.Append(text); }

		/// <summary>Called by Engine.Frame at the start of each frame.</summary>
		public static void BeginFrame()
		{
			int mouseOrder = -1, keyOrder = int.MaxValue;
			string firstDown = null;
			foreach (var pair in keys)
			{
				Key k = pair.Value;
				k.down = k.up = false;
				while (k.pending.Count > 0)
				{
					Change c = k.pending.Dequeue();
					if (c.down == k.held) continue;
					k.held = c.down;
					k.down = c.down;
					k.up = !c.down;
					if (c.hasMouse && c.order > mouseOrder) { mouseOrder = c.order; frameX = c.x; frameY = c.y; }
					if (c.down && !c.hasMouse && c.order < keyOrder) { keyOrder = c.order; firstDown = pair.Key; }
					break;
				}
			}
			// In a frame that takes a button change the mouse is where that change was made; while
			// more button changes wait it stays there; after that it follows the host.
			bool waiting = false;
			foreach (Key k in keys.Values) if (k.pending.Count > 0 && k.pending.Peek().hasMouse) waiting = true;
			if (mouseOrder < 0 && !waiting) { frameX = hostX; frameY = hostY; }
			if (GetMouseButtonDown(0)) { pressX = frameX; pressY = frameY; }
			typed = pendingText.ToString();
			pendingText.Clear();
			Event e = new Event();
			if (firstDown != null)
			{
				e.type = EventType.KeyDown;
				foreach (var pair in names) if (pair.Value == firstDown) e.keyCode = pair.Key;
			}
			Event.frameEvent = e;
		}

		// ---- engine side ----

		/// <summary>The mouse in GUI coordinates (origin top left) in this frame.</summary>
		internal static Vector2 guiMouse { get { return new Vector2(frameX, frameY); } }

		/// <summary>Where the left button last went down, in GUI coordinates.</summary>
		internal static Vector2 guiPress { get { return new Vector2(pressX, pressY); } }

		static bool Held(string name) { Key k; return keys.TryGetValue(name, out k) && k.held; }

		public static bool GetKey(string name) { return Held(name); }

		public static bool GetKeyDown(string name)
		{
			Key k;
			return keys.TryGetValue(name, out k) && k.down;
		}

		public static bool GetKey(KeyCode key) { return names.ContainsKey(key) && GetKey(names[key]); }

		public static bool GetKeyDown(KeyCode key) { return names.ContainsKey(key) && GetKeyDown(names[key]); }

		public static float GetAxisRaw(string axis)
		{
			if (axis == "Horizontal") return (Held("right") ? 1 : 0) - (Held("left") ? 1 : 0);
			if (axis == "Vertical") return (Held("up") ? 1 : 0) - (Held("down") ? 1 : 0);
			throw new System.ArgumentException("Input Axis " + axis + " is not setup.");
		}

		public static float GetAxis(string axis) { return GetAxisRaw(axis); }

		public static bool GetButtonDown(string button)
		{
			if (button == "Jump") return GetKeyDown("space");
			throw new System.ArgumentException("Input Button " + button + " is not setup.");
		}

		/// <summary>A key or mouse button is held.</summary>
		public static bool anyKey
		{
			get { foreach (Key k in keys.Values) if (k.held) return true; return false; }
		}

		/// <summary>A key or mouse button went down this frame.</summary>
		public static bool anyKeyDown
		{
			get { foreach (Key k in keys.Values) if (k.down) return true; return false; }
		}

		/// <summary>y counted from the bottom of the screen.</summary>
		public static Vector3 mousePosition { get { return new Vector3(frameX, Screen.height - frameY, 0); } }

		public static bool GetMouseButton(int button) { return Held("mouse " + button); }

		public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse " + button); }

		public static bool GetMouseButtonUp(int button)
		{
			Key k;
			return keys.TryGetValue("mouse " + button, out k) && k.up;
		}

		/// <summary>No touch screen: always empty.</summary>
		public static Touch[] touches { get { return new Touch[0]; } }
	}
}
