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

		public void Dispose()
		{
			Host.Reset();
			Debug.Sink = Console.WriteLine;
			try { Directory.Delete(folder, true); } catch (IOException) { }
		}
	}
}
