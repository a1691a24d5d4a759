// Stand-in for Unity's immediate-mode GUI. Nothing is drawn: each frame's controls are listed in
// GUI.drawn, a button returns true once when the host has clicked its label, and a text area
// returns the text the host typed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text;
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}

	public class GUIStyle
	{
		public string name = "";
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { name = other.name; font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; }
		// the height the text takes when wrapped to a width (TextMesh's size formula at 10 units a line)
		public float CalcHeight(GUIContent content, float width)
		{
			// The height here comes from a fixed character size and line height, not from the
			// font's glyphs as in Unity.
			int size = fontSize == 0 ? TextMesh.defaultFontSize : fontSize;
			float charWidth = size * 0.6f, lineHeight = size * 1.2f;
			int perLine = Math.Max(1, (int)(width / charWidth));
			int lines = 0;
			foreach (string line in (content.text ?? "").Split('\n')) lines += Math.Max(1, (line.Length + perLine - 1) / perLine);
			return lines * lineHeight;
		}
	}

	// a text drawn on the screen (legacy GUIText component)
	public class GUIText : Behaviour
	{
		public string text = "";
		public Font font;
		public int fontSize;
		public Color color = Color.white;
		public TextAnchor anchor;
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle box = new GUIStyle { name = "box" }, button = new GUIStyle { name = "button" }, label = new GUIStyle { name = "label" };
		public GUIStyle textArea = new GUIStyle { name = "textarea" }, textField = new GUIStyle { name = "textfield" }, window = new GUIStyle { name = "window" };
		public GUIStyle GetStyle(string styleName)
		{
			foreach (GUIStyle s in new GUIStyle[] { box, button, label, textArea, textField, window })
				if (string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			return new GUIStyle { name = styleName };
		}
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static bool enabled = true;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		// what the last OnGUI pass drew, in order: "Button: Close", "Label: KEY"...
		public static List<string> drawn = new List<string>();
		static List<string> building = new List<string>();
		static List<string> clicks = new List<string>();
		static Queue<string> typed = new Queue<string>();

		// the host's side
		public static void Click(string buttonLabel) { clicks.Add(buttonLabel); }
		public static void Type(string text) { typed.Enqueue(text); }

		/// <summary>
		/// OnGUI runs once per pass here, on each live, started and enabled behaviour; Unity calls
		/// it several times a frame, once for each GUI event such as layout and repaint.
		/// </summary>
		internal static void runOnGUI()
		{
			building = new List<string>();
			foreach (MonoBehaviour mb in UnityHost.liveBehaviours())
				if (mb.enabledState && mb.started) UnityHost.call(mb, "OnGUI");
			drawn = building;
			clicks.Clear();
		}

		public static void Label(Rect position, string text) { building.Add("Label: " + text); }
		/// <summary>
		/// The style is ignored here, as in every overload taking one; Unity draws the control with
		/// it.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
		public static void Label(Rect position, Texture image) { building.Add("Label: [" + (image == null ? "" : image.name) + "]"); }
		public static void Label(Rect position, GUIContent content) { Label(position, content.text); }
		public static void Box(Rect position, string text) { building.Add("Box: " + text); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, text); }
		public static void Box(Rect position, GUIContent content) { Box(position, content.text); }
		public static bool Button(Rect position, string text)
		{
			building.Add("Button: " + text);
			if (!enabled || !clicks.Remove(text)) return false;
			return true;
		}
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, content.text); }
		public static bool Button(Rect position, Texture image) { return Button(position, image == null ? "" : image.name); }
		public static string TextArea(Rect position, string text)
		{
			if (typed.Count > 0) text = typed.Dequeue();
			building.Add("TextArea: " + text);
			return text;
		}
		public static string TextArea(Rect position, string text, GUIStyle style) { return TextArea(position, text); }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { building.Add("ScrollView"); return scrollPosition; }
		/// <summary>
		/// Does nothing here; Unity closes the group that BeginScrollView opened.
		/// </summary>
		public static void EndScrollView() { }
	}
}
