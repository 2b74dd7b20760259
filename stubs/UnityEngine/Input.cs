// Stand-in for Unity's Input and immediate-mode GUI: the host sets the acceleration, keys and mouse,
// clicks GUI buttons by their text, types into a GUI text field and drags a GUI slider; a clicked GUI.Button or
// GUILayout.Button reports true once. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Space = 32, S = 115
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		public static Vector3 acceleration;
		public static Vector3 mousePosition;
		internal static bool mouseUsed;

		internal static void Reset()
		{
			down.Clear(); acceleration = Vector3.zero; mousePosition = Vector3.zero;
			mouseUsed = false;
			for (int i = 0; i < 3; i++) mouseHeld[i] = mouseDown[i] = mouseUp[i] = false;
		}
		internal static void EndFrame()
		{
			down.Clear();
			for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
		}

		// ---- the host's side ----
		public static void PressKey(KeyCode k) { down.Add(k); }
		public static void MoveMouse(Vector3 p) { mousePosition = p; mouseUsed = true; }
		public static void SetMouseButton(int button, bool pressed)
		{
			mouseUsed = true;
			if (pressed && !mouseHeld[button]) mouseDown[button] = true;
			if (!pressed && mouseHeld[button]) mouseUp[button] = true;
			mouseHeld[button] = pressed;
		}

		// ---- the game's side ----
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetMouseButton(int b) { return mouseHeld[b]; }
		public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
		public static bool GetMouseButtonUp(int b) { return mouseUp[b]; }
	}

	public class GUILayoutOption { internal GUILayoutOption() { } }

	public static class GUI
	{
		static readonly List<string> clicks = new List<string>();
		static readonly List<string> shown = new List<string>();
		static string typed;
		static float? slid;
		/// <summary>The texts of the buttons and labels that the last OnGUI pass showed.</summary>
		public static List<string> LastFrame = new List<string>();
		public static GUISkin skin = new GUISkin();

		internal static void Reset() { clicks.Clear(); shown.Clear(); LastFrame = new List<string>(); typed = null; slid = null; }
		internal static void BeginFrame() { shown.Clear(); }
		internal static void EndFrame() { LastFrame = new List<string>(shown); clicks.Clear(); typed = null; slid = null; }

		/// <summary>The host clicks the GUI button with this text; the next OnGUI pass sees it once.</summary>
		public static void Click(string text) { clicks.Add(text); }
		/// <summary>The host types this text into a GUI text field; the next OnGUI pass's first text field returns it.</summary>
		public static void Type(string text) { typed = text; }
		/// <summary>The host drags a GUI slider to this fraction of its range; the next OnGUI pass's first slider returns it.</summary>
		public static void Slide(float fraction) { slid = fraction; }

		internal static bool Pressed(string text)
		{
			shown.Add("[" + text + "]");
			return clicks.Remove(text);
		}
		public static bool Button(Rect r, string text) { return Pressed(text); }
		public static bool Button(Rect r, Texture image) { return Pressed(image != null ? image.name : ""); }
		public static void Label(Rect r, string text) { shown.Add(text); }
		public static string TextField(Rect r, string text) { string t = typed ?? text; typed = null; return t; }
		public static bool Toggle(Rect r, bool value, string text) { return Pressed(text) ? !value : value; }
		public static float HorizontalSlider(Rect r, float value, float left, float right)
		{
			float v = slid.HasValue ? left + slid.Value * (right - left) : value;
			slid = null;
			return v;
		}
		public static Rect Window(int id, Rect r, GUI.WindowFunction func, string title) { shown.Add(title); func(id); return r; }
		public delegate void WindowFunction(int id);
	}

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
		public static Rect Window(int id, Rect r, GUI.WindowFunction func, string title, params GUILayoutOption[] options) { return GUI.Window(id, r, func, title); }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
	}
}
