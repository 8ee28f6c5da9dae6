// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle): nothing is drawn. Each
// OnGUI pass records its labels and buttons for the player's `show`; a button returns true once
// when the player's `gui LABEL` names it, and a slider returns the value a `slider N VALUE` set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		/// <summary>
		/// Only the font size, font style and alignment are copied here. Unity's copy constructor
		/// copies every setting of the style, including wordWrap and normal.
		/// </summary>
		public GUIStyle(GUIStyle other) { fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; }
	}
	public class GUIStyleState { public Color textColor; public Texture2D background; }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}
	public sealed class GUILayoutOption { internal GUILayoutOption() { } }

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		static string pressLabel;
		static readonly Dictionary<int, float> sliderValues = new Dictionary<int, float>();
		static int sliderCount;
		static List<string> current = new List<string>();
		static List<string> last = new List<string>();
		static bool pressUsed;
		public static Color color = Color.white;
		public static int depth;
		public static bool enabled = true;

		// ---- set by the player ----
		public static void Press(string label) { pressLabel = label; pressUsed = false; }
		public static void SetSlider(int n, float value) { sliderValues[n] = value; }
		public static IList<string> LastPass { get { return last.AsReadOnly(); } }

		internal static void BeginPass() { current = new List<string>(); sliderCount = 0; }
		internal static void EndPass()
		{
			last = current;
			if (pressLabel != null && !pressUsed) Engine.Out.WriteLine("No OnGUI button labelled '" + pressLabel + "'");
			pressLabel = null;
			sliderValues.Clear();
		}
		internal static void Reset() { pressLabel = null; sliderValues.Clear(); current = new List<string>(); last = new List<string>(); }

		internal static void AddLabel(string text) { current.Add("label: " + text); }
		internal static bool AddButton(string text)
		{
			current.Add("button: " + text);
			if (pressLabel != null && !pressUsed && text == pressLabel) { pressUsed = true; return true; }
			return false;
		}
		internal static float AddSlider(float value, float left, float right)
		{
			sliderCount++;
			float v;
			if (sliderValues.TryGetValue(sliderCount, out v)) value = Mathf.Clamp(v, Mathf.Min(left, right), Mathf.Max(left, right));
			current.Add("slider " + sliderCount + ": " + value + " (" + left + " to " + right + ")");
			return value;
		}

		public static bool Button(Rect r, string text) { return AddButton(text); }
		public static bool Button(Rect r, Texture t) { return AddButton(t != null ? t.name : ""); }
		public static bool Button(Rect r, string text, GUIStyle s) { return AddButton(text); }
		public static void Label(Rect r, string text) { AddLabel(text); }
		public static void Label(Rect r, string text, GUIStyle s) { AddLabel(text); }
		public static void Box(Rect r, string text) { AddLabel(text); }
		public static float HorizontalSlider(Rect r, float value, float left, float right) { return AddSlider(value, left, right); }
		public static Rect Window(int id, Rect r, WindowFunction func, string title)
		{
			current.Add("window: " + title);
			func(id);
			return r;
		}
		/// <summary>
		/// These do nothing in this stub, whereas Unity moves focus to the window or lets the user
		/// drag it.
		/// </summary>
		public static void FocusWindow(int id) { }
		public static void DragWindow() { }
		public static void DragWindow(Rect r) { }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
		public static void Label(string text, params GUILayoutOption[] o) { GUI.AddLabel(text); }
		public static void Label(string text, GUIStyle s, params GUILayoutOption[] o) { GUI.AddLabel(text); }
		public static bool Button(string text, params GUILayoutOption[] o) { return GUI.AddButton(text); }
		public static float HorizontalSlider(float value, float left, float right, params GUILayoutOption[] o) { return GUI.AddSlider(value, left, right); }
		public static void BeginHorizontal(params GUILayoutOption[] o) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] o) { }
		public static void EndVertical() { }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
	}
}
