// Stand-in for Unity's Input and immediate-mode GUI: the host sets the acceleration, keys and mouse,
// and clicks GUI buttons by their text; a clicked GUI.Button or GUILayout.Button reports true once. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		public static Vector3 acceleration;
		public static Vector3 mousePosition;
		internal static bool mouseUsed;

		internal static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear(); acceleration = Vector3.zero; mousePosition = Vector3.zero;
			mouseUsed = false;
			for (int i = 0; i < 3; i++) mouseHeld[i] = mouseDown[i] = mouseUp[i] = false;
		}
		internal static void EndFrame()
		{
			down.Clear(); up.Clear();
			for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
		}

		// ---- the host's side ----
		public static void PressKey(KeyCode k) { held.Add(k); down.Add(k); }
		public static void ReleaseKey(KeyCode k) { held.Remove(k); up.Add(k); }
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
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		static KeyCode Parse(string name)
		{
			KeyCode k;
			return Enum.TryParse(name.Replace(" ", ""), true, out k) ? k : KeyCode.None;
		}
		public static bool GetMouseButton(int b) { return mouseHeld[b]; }
		public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
		public static bool GetMouseButtonUp(int b) { return mouseUp[b]; }
	}

	public class GUILayoutOption { internal GUILayoutOption() { } }

	public static class GUI
	{
		static readonly List<string> clicks = new List<string>();
		static readonly List<string> shown = new List<string>();
		/// <summary>The texts of the buttons and labels that the last OnGUI pass showed.</summary>
		public static List<string> LastFrame = new List<string>();
		public static GUISkin skin = new GUISkin();
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static bool enabled = true;
		public static int depth;

		internal static void Reset() { clicks.Clear(); shown.Clear(); LastFrame = new List<string>(); }
		internal static void BeginFrame() { shown.Clear(); }
		internal static void EndFrame() { LastFrame = new List<string>(shown); clicks.Clear(); }

		/// <summary>The host clicks the GUI button with this text; the next OnGUI pass sees it once.</summary>
		public static void Click(string text) { clicks.Add(text); }

		internal static bool Pressed(string text)
		{
			shown.Add("[" + text + "]");
			return clicks.Remove(text);
		}
		public static bool Button(Rect r, string text) { return Pressed(text); }
		public static bool Button(Rect r, Texture image) { return Pressed(image != null ? image.name : ""); }
		public static void Label(Rect r, string text) { shown.Add(text); }
		public static void Label(Rect r, Texture image) { }
		public static string TextField(Rect r, string text) { return text; }
		public static bool Toggle(Rect r, bool value, string text) { return Pressed(text) ? !value : value; }
		public static float HorizontalSlider(Rect r, float value, float left, float right) { return value; }
		public static Rect Window(int id, Rect r, GUI.WindowFunction func, string title) { shown.Add(title); func(id); return r; }
		public delegate void WindowFunction(int id);
	}

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return GUI.Pressed(image != null ? image.name : ""); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(new Rect(), text); }
		public static void Label(Texture image, params GUILayoutOption[] options) { }
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Toggle(new Rect(), value, text); }
		public static float HorizontalSlider(float value, float left, float right, params GUILayoutOption[] options) { return value; }
		public static Rect Window(int id, Rect r, GUI.WindowFunction func, string title, params GUILayoutOption[] options) { return GUI.Window(id, r, func, title); }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
		public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
		public static void Space(float pixels) { }
	}
}
