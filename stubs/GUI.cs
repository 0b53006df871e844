// Stand-in for the engine's immediate-mode GUI, written for this project from what the game's
// scripts call. Nothing is drawn: each call adds a line to GUI.Drawn, which the host reads after
// Engine.Frame. Buttons, toggles and text fields answer the input the host set through Input.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter }

	public enum ScaleMode { StretchToFill }

	public class GUIStyleState
	{
		public Color textColor = Color.black;

		public GUIStyleState() { }
		internal GUIStyleState(GUIStyleState other) { textColor = other.textColor; }
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment = TextAnchor.UpperLeft;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal = new GUIStyleState(other.normal);
			alignment = other.alignment;
		}

		/// <summary>The current skin's style of that name.</summary>
		public static implicit operator GUIStyle(string styleName) { return GUI.skin.GetStyle(styleName); }
	}

	/// <summary>A set of named styles; the host makes one with new GUISkin() and fills what it likes.</summary>
	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

		public GUISkin() { objectName = "GUISkin"; }

		/// <summary>The style of that name (names compare without regard to case), made when first asked.</summary>
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s;
			if (!styles.TryGetValue(styleName, out s)) { s = new GUIStyle { name = styleName }; styles[styleName] = s; }
			return s;
		}

		void Put(string styleName, GUIStyle s) { styles[styleName] = s; }

		public GUIStyle box { get { return GetStyle("box"); } set { Put("box", value); } }
		public GUIStyle label { get { return GetStyle("label"); } set { Put("label", value); } }
		public GUIStyle button { get { return GetStyle("button"); } set { Put("button", value); } }
		public GUIStyle textField { get { return GetStyle("textfield"); } set { Put("textfield", value); } }
		public GUIStyle toggle { get { return GetStyle("toggle"); } set { Put("toggle", value); } }
	}

	public class GUIContent
	{
		public string text = "";
		public Texture image;

		public static GUIContent none { get { return new GUIContent(); } }

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
	}

	public static class GUI
	{
		static readonly GUISkin defaultSkin = new GUISkin();
		static GUISkin current;
		static string nextName = "";
		static string focusName = "";
		static int focusIndex = -1;
		static int controlIndex;

		/// <summary>
		/// Host: what this frame's OnGUI calls drew, one line each, e.g. <c>Label 10,20,100,30 "PLAY"</c>,
		/// <c>DrawTexture 0,0,800,400 [Splash01]</c>, <c>Button 5,5,60,20 "OK" clicked</c>,
		/// <c>Toggle 200,100,180,30 "MUSIC" on</c>, <c>TextField 100,7,500,64 "Tom" focused</c>;
		/// " alpha 0.50" ends a line drawn while GUI.color was not opaque. Cleared by BeginFrame,
		/// so after Engine.Frame returns it holds that whole frame.
		/// </summary>
		public static readonly List<string> Drawn = new List<string>();

		/// <summary>Host: the frame before the one in Drawn (during a frame, the last complete frame).</summary>
		public static List<string> LastFrame { get; private set; } = new List<string>();

		public static int depth;
		public static Color color = Color.white;

		/// <summary>Setting null gives the default skin back.</summary>
		public static GUISkin skin
		{
			get { return current ?? defaultSkin; }
			set { current = value; }
		}

		/// <summary>Called by Engine.Frame at the start of each frame: keeps the last frame's lines and resets the skin and colour.</summary>
		public static void BeginFrame()
		{
			LastFrame = new List<string>(Drawn);
			Drawn.Clear();
			current = null;
			color = Color.white;
			nextName = "";
			controlIndex = 0;
		}

		static string Int(float f) { return ((int)Math.Round(f)).ToString(CultureInfo.InvariantCulture); }

		static void Record(string kind, Rect r, string what, string after = "")
		{
			string line = kind + " " + Int(r.x) + "," + Int(r.y) + "," + Int(r.width) + "," + Int(r.height) + " " + what + after;
			if (color.a < 1) line += " alpha " + color.a.ToString("0.00", CultureInfo.InvariantCulture);
			Drawn.Add(line);
		}

		static string Quote(string text) { return "\"" + (text ?? "").Replace("\r", "\\r").Replace("\n", "\\n") + "\""; }

		static string Name(Texture t) { return "[" + (t == null ? "null" : t.name) + "]"; }

		// A control that can be clicked or focused takes the name given by SetNextControlName.
		static string TakeName()
		{
			string n = nextName;
			nextName = "";
			controlIndex++;
			return n;
		}

		/// <summary>The left button was released this frame inside the rect, having gone down inside it.</summary>
		static bool Clicked(Rect r)
		{
			return Input.GetMouseButtonUp(0) && r.Contains(Input.guiMouse) && r.Contains(Input.guiPress);
		}

		public static void Label(Rect position, string text) { Record("Label", position, Quote(text)); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, Quote(text)); }
		public static void Label(Rect position, Texture image) { Record("Label", position, Name(image)); }

		public static void Box(Rect position, string text) { Record("Box", position, Quote(text)); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, Quote(text)); }
		public static void Box(Rect position, Texture image) { Record("Box", position, Name(image)); }

		static bool DoButton(Rect position, string what)
		{
			TakeName();
			bool clicked = Clicked(position);
			Record("Button", position, what, clicked ? " clicked" : "");
			return clicked;
		}

		public static bool Button(Rect position, string text) { return DoButton(position, Quote(text)); }
		public static bool Button(Rect position, string text, GUIStyle style) { return DoButton(position, Quote(text)); }
		public static bool Button(Rect position, Texture image) { return DoButton(position, Name(image)); }

		public static bool Button(Rect position, GUIContent content)
		{
			return DoButton(position, content.image != null ? Name(content.image) : Quote(content.text));
		}

		/// <summary>Flips when clicked.</summary>
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			TakeName();
			if (Clicked(position)) value = !value;
			Record("Toggle", position, Quote(text), value ? " on" : " off");
			return value;
		}

		public static bool Toggle(Rect position, bool value, string text) { return Toggle(position, value, text, skin.toggle); }

		/// <summary>
		/// The focused field (focused by FocusControl with the name given just before it, or by a
		/// left press inside it) takes the characters typed this frame up to maxLength; "\b"
		/// deletes the last character; other control characters are left out (one line only).
		/// </summary>
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			string controlName = TakeName();
			int index = controlIndex;
			text = text ?? "";
			if (Input.GetMouseButtonDown(0) && position.Contains(Input.guiPress))
			{
				focusName = controlName;
				focusIndex = controlName == "" ? index : -1;
			}
			bool focused = controlName != "" ? controlName == focusName : focusName == "" && focusIndex == index;
			if (focused && Input.typed.Length > 0)
			{
				var sb = new System.Text.StringBuilder(text);
				foreach (char c in Input.typed)
				{
					if (c == '\b') { if (sb.Length > 0) sb.Length--; }
					else if (c >= ' ' && sb.Length < maxLength) sb.Append(c);
				}
				Input.typed = "";
				text = sb.ToString();
			}
			Record("TextField", position, Quote(text), focused ? " focused" : "");
			return text;
		}

		public static string TextField(Rect position, string text, int maxLength) { return TextField(position, text, maxLength, skin.textField); }

		public static void DrawTexture(Rect position, Texture image) { Record("DrawTexture", position, Name(image)); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Record("DrawTexture", position, Name(image)); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { Record("DrawTexture", position, Name(image)); }

		/// <summary>Names the next button, toggle or text field.</summary>
		public static void SetNextControlName(string name) { nextName = name ?? ""; }

		/// <summary>Focuses the control of that name from now on (it need not exist).</summary>
		public static void FocusControl(string name)
		{
			focusName = name ?? "";
			focusIndex = -1;
		}

		/// <summary>The name of the focused control; "" when none or when it has no name.</summary>
		public static string GetNameOfFocusedControl() { return focusName; }
	}
}
