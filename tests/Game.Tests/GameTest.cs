using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
	/// <summary>Each test starts from an empty scene, a new clock and its own PlayerPrefs file.</summary>
	public abstract class GameTest : IDisposable
	{
		protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		protected readonly System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();

		protected GameTest()
		{
			Directory.CreateDirectory(folder);
			Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(folder, "prefs.json"));
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA", folder);
			PlayerPrefs.Reload();
			Host.Reset();
			Debug.Sink = line => { lock (log) log.Add(line); };
		}

		/// <summary>Runs body as on a device whose decimals take a comma (de-DE), then puts the culture back.</summary>
		protected static void OnACommaDecimalDevice(Action body)
		{
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try { body(); }
			finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
		}

		public virtual void Dispose()
		{
			Host.Reset();
			Debug.Sink = Console.WriteLine;
			try { Directory.Delete(folder, true); } catch (IOException) { }
		}
	}
}

namespace GameTests
{
	/// <summary>A test that runs the game as the start does: the scenes built in code, actions as the player's.</summary>
	public abstract class StartTest : GameTest
	{
		protected Server.GameServers servers;

		/// <summary>Starts the game; with servers, the scores and stats servers' stand-in too.</summary>
		protected void Launch(bool withServers = false)
		{
			if (withServers) servers = Start.Program.StartServers();
			Start.Program.Launch();
		}

		protected void Do(params string[] actions)
		{
			foreach (string a in actions) Start.Program.Execute(a);
		}

		protected string Screen { get { GameObject s = Start.Program.CurrentScreen(); return s != null ? s.name : null; } }

		protected void RunUntilScreen(string name, float seconds = 15f)
		{
			Assert.True(Host.RunUntil(() => Screen == name, seconds), "expected the " + name + " screen, still on " + Screen);
		}

		protected static string Text(string name)
		{
			GameObject go = GameObject.Find(name);
			if (go == null) return null;
			UILabel label = go.GetComponent<UILabel>();
			return label != null ? label.text : go.GetComponent<exSpriteFont>().text;
		}

		public override void Dispose()
		{
			base.Dispose();
			if (servers != null) servers.Stop();
		}
	}
}
