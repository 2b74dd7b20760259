// The start: does the Unity host's part for this game here. It starts the game servers' stand-in and points
// the game's server hosts at it, builds the menu scene in code (the scenes were never in the repository),
// registers the scenes that the game loads by name, then runs frames and takes the player's actions from
// standard input, one per line (see README).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Server;
using UnityEngine;

namespace Start
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			GameServers servers = StartServers();
			Launch();
			if (args.Length > 1 && args[0] == "--url") GameObject.Find("LaunchDetector").SendMessage("ExternalLaunchDetected", args[1]);

			var lines = new BlockingCollection<string>();
			var reader = new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null) lines.Add(line);
				lines.CompleteAdding();
			}) { IsBackground = true };
			reader.Start();

			// Frames run in real time while the player thinks; each action then runs at once.
			while (!lines.IsCompleted)
			{
				string line;
				if (lines.TryTake(out line, 20)) { if (!Execute(line)) break; }
				else Host.Step();
			}
			servers.Stop();
			return 0;
		}

		/// <summary>Starts the scores and stats servers' stand-in on this machine and maps the game's hosts to it.</summary>
		public static GameServers StartServers()
		{
			var servers = new GameServers();
			int port = servers.Start(0);
			WWW.HostMap["www.game-scores.example"] = "127.0.0.1:" + port;
			WWW.HostMap["stats-host.example"] = "127.0.0.1:" + port;
			return servers;
		}

		/// <summary>What Unity does at launch: registers the scenes and loads the first one.</summary>
		public static void Launch()
		{
			Host.Reset();
			Host.RegisterScene("Song Scene", SongScene.Build);
			Host.RegisterScene("Concert", () => SongScene.Background("Concert"));
			Host.RegisterScene("Power", () => SongScene.Background("Power"));
			Host.RegisterScene("Menus", MenuScene.Build);
			Application.LoadLevel("Menus");
		}

		/// <summary>Carries out one action; false for quit.</summary>
		public static bool Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string arg = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0].ToLowerInvariant())
			{
				case "": return true;
				case "quit": return false;
				case "wait": Host.Run(float.Parse(arg, CultureInfo.InvariantCulture)); return true;
				case "show": Console.WriteLine(Show()); return true;
				case "click": Click(arg); break;
				case "gui": GUI.Click(arg); break;
				case "type": GUI.Type(arg); break;
				case "slide":
					GUI.Slide(float.Parse(arg, CultureInfo.InvariantCulture));
					Input.SetMouseButton(0, true);
					Host.Step();
					Input.SetMouseButton(0, false);
					break;
				case "move":
					Input.MoveMouse(new Vector3(float.Parse(arg, CultureInfo.InvariantCulture), 100f, 0f));
					Input.SetMouseButton(0, true);
					break;
				case "tap":
					Input.SetMouseButton(0, false);
					Host.Step();
					Input.SetMouseButton(0, true);
					break;
				case "release": Input.SetMouseButton(0, false); break;
				case "set": Set(arg); break;
				case "follow": Follow(float.Parse(arg, CultureInfo.InvariantCulture)); return true;
				case "shake":
					Input.acceleration = new Vector3(3f, 3f, 0f);
					Host.Run(0.1f);
					Input.acceleration = Vector3.zero;
					break;
				case "key":
					KeyCode key;
					if (!Enum.TryParse(arg, true, out key)) { Console.WriteLine("No such key: " + arg); return true; }
					Input.PressKey(key);
					Host.Step();
					break;
				default:
					Console.WriteLine("Actions: click NAME, gui TEXT, type TEXT, slide VALUE, set NAME VALUE, move X, follow SECONDS, tap, release, shake, key KEY, wait SECONDS, show, quit");
					return true;
			}
			Host.Run(0.1f);
			return true;
		}

		/// <summary>A tap on the named object, as NGUI's camera and Unity's mouse events deliver it.</summary>
		public static void Click(string name)
		{
			GameObject go = GameObject.Find(name);
			if (go == null) { Console.WriteLine("Nothing to tap named " + name); return; }
			if (!Shown(go.transform, CurrentScreen())) { Console.WriteLine(name + " is on a screen the camera is not showing"); return; }
			if (go.collider != null && !go.collider.enabled) { Console.WriteLine(name + " does not take taps now"); return; }
			foreach (string message in new[] { "OnMouseDown", "OnMouseUp", "OnClick" })
				go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>The player's finger follows the lowest falling lyric or icon for a while, stepping aside from an
		/// obstacle that would land first, and tapping now and then.</summary>
		public static void Follow(float seconds)
		{
			float end = Host.time + seconds;
			while (Host.time < end - 1e-4f)
			{
				Func<Component, bool> falling = c => c.transform.position.y > -50f && c.transform.position.y < 200f;
				Transform word = UnityEngine.Object.FindObjectsOfType(typeof(TextBubble_IconController)).Cast<TextBubble_IconController>().Where(e => e.launched && falling(e)).Select(e => e.transform)
					.Concat(UnityEngine.Object.FindObjectsOfType(typeof(TextBubble_BubbleController)).Cast<TextBubble_BubbleController>().Where(e => e.launched && falling(e)).Select(e => e.transform))
					.OrderBy(t => t.position.y).FirstOrDefault();
				if (word != null && Camera.main != null)
				{
					float x = word.position.x;
					foreach (ObstacleEvent o in UnityEngine.Object.FindObjectsOfType(typeof(ObstacleEvent)).Cast<ObstacleEvent>().Where(o => falling(o) && o.transform.position.y < word.position.y))
						if (Math.Abs(o.transform.position.x - x) < 75f) x = o.transform.position.x > 0 ? o.transform.position.x - 150f : o.transform.position.x + 150f;
					Input.MoveMouse(Camera.main.WorldToScreenPoint(new Vector3(x, word.position.y, 0)));
				}
				Input.SetMouseButton(0, Host.frameCount % 10 != 0);
				Host.Step();
			}
		}

		/// <summary>A slider's value or a popup's selection, as the player's drag or choice would set it.</summary>
		public static void Set(string arg)
		{
			string[] parts = arg.Split(new[] { ' ' }, 2);
			GameObject go = GameObject.Find(parts[0]);
			if (go == null || parts.Length < 2) { Console.WriteLine("Nothing to set named " + parts[0]); return; }
			if (go.GetComponent<UISlider>() != null) go.GetComponent<UISlider>().sliderValue = float.Parse(parts[1], CultureInfo.InvariantCulture);
			else if (go.GetComponent<UIPopupList>() != null) go.GetComponent<UIPopupList>().selection = parts[1];
			else Console.WriteLine(parts[0] + " is not a slider or a popup");
		}

		/// <summary>The menu screen that the camera shows: the one nearest the menu camera.</summary>
		public static GameObject CurrentScreen()
		{
			SceneController sc = UnityEngine.Object.FindObjectOfType(typeof(SceneController)) as SceneController;
			if (sc == null) return null;
			Vector3 at = ((Camera)Build.Get(sc, "sceneCamera")).transform.localPosition;
			return ((List<GameObject>)Build.Get(sc, "scenes")).OrderBy(s => (s.transform.localPosition - at).sqrMagnitude).First();
		}

		/// <summary>False for what lies on a menu screen other than the current one.</summary>
		static bool Shown(Transform t, GameObject screen)
		{
			for (; t != null && screen != null; t = t.parent)
				if (t.parent == screen.transform.parent) return t.gameObject == screen;
			return true;
		}

		/// <summary>The current menu screen and the text of the active labels on it and in play.</summary>
		public static string Show()
		{
			var lines = new List<string>();
			GameObject screen = CurrentScreen();
			if (screen != null) lines.Add("Screen: " + screen.name);
			Func<Component, bool> shown = c => Shown(c.transform, screen);
			foreach (UILabel l in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)).Cast<UILabel>())
				if (!string.IsNullOrEmpty(l.text) && shown(l)) lines.Add("  " + l.name + ": " + l.text);
			foreach (exSpriteFont f in UnityEngine.Object.FindObjectsOfType(typeof(exSpriteFont)).Cast<exSpriteFont>())
				if (!string.IsNullOrEmpty(f.text) && shown(f)) lines.Add("  " + f.name + ": " + f.text);
			foreach (EasyMotion2D.BitmapFontTextRenderer b in UnityEngine.Object.FindObjectsOfType(typeof(EasyMotion2D.BitmapFontTextRenderer)).Cast<EasyMotion2D.BitmapFontTextRenderer>())
				if (!string.IsNullOrEmpty(b.text) && shown(b)) lines.Add("  " + b.name + ": " + b.text);
			if (GUI.LastFrame.Count > 0) lines.Add("  GUI: " + string.Join(" ", GUI.LastFrame));
			return string.Join(Environment.NewLine, lines);
		}
	}
}
