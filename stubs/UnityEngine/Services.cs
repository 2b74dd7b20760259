// Stand-in for Unity's services: Time (the host's clock), Debug (the console), PlayerPrefs (a JSON file),
// Application (paths, scene loads, OpenURL, reachability from a setting), Screen, SystemInfo, Gizmos and the
// attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return Host.time; } }
		public static float deltaTime { get { return Host.FrameStep; } }
		/// <summary>
		/// Setting fixedDeltaTime is ignored here, and reading it gives the frame step, unlike
		/// Unity, where it sets the physics step.
		/// </summary>
		public static float fixedDeltaTime { get { return Host.FrameStep; } set { } }
		/// <summary>
		/// Follows the simulated clock, unlike Unity, where it is real elapsed time.
		/// </summary>
		public static float realtimeSinceStartup { get { return Host.time; } }
		public static int frameCount { get { return Host.frameCount; } }
	}

	public static class Debug
	{
		/// <summary>Where log lines go; the console unless the host sets otherwise.</summary>
		public static Action<string> Sink = Console.WriteLine;
		/// <summary>
		/// Always true here, unlike Unity, where it is false in a non-development player.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Sink(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Sink("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Sink("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		/// <summary>
		/// Draws nothing here, unlike Unity, which shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		/// <summary>
		/// Only logs here, unlike Unity, which pauses the editor.
		/// </summary>
		public static void Break() { Sink("Debug.Break"); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> store;
		static string loadedFrom;

		/// <summary>The file: UNITY_PLAYERPREFS, or PlayerPrefs.json in Application.persistentDataPath.</summary>
		public static string FilePath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
				return string.IsNullOrEmpty(p) ? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json") : p;
			}
		}

		static Dictionary<string, JsonElement> Store
		{
			get
			{
				string path = FilePath;
				if (store == null || loadedFrom != path)
				{
					loadedFrom = path;
					store = File.Exists(path)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) ?? new Dictionary<string, JsonElement>()
						: new Dictionary<string, JsonElement>();
				}
				return store;
			}
		}

		/// <summary>Forgets what is in memory, so the next read comes from the file, as after a restart.</summary>
		public static void Reload() { store = null; }

		static void Set(string key, object value)
		{
			Store[key] = JsonSerializer.SerializeToElement(value);
			// Writes the file on every set, unlike Unity, which writes only on Save or when the
			// application quits.
			Save();
		}
		public static void Save()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Store));
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			JsonElement e;
			return Store.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			string s = Raw(key);
			return s != null && s.StartsWith("f:") ? float.Parse(s.Substring(2), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			string s = Raw(key);
			return s != null && s.StartsWith("s:") ? s.Substring(2) : defaultValue;
		}
		static string Raw(string key)
		{
			JsonElement e;
			return Store.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : null;
		}
		public static bool HasKey(string key) { return Store.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Store.Remove(key)) Save(); }
		public static void DeleteAll() { Store.Clear(); Save(); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string repo;
		/// <summary>The repository's folder: the nearest parent of the program that holds Assets/ and src/.</summary>
		static string Repo
		{
			get
			{
				if (repo != null) return repo;
				string env = Environment.GetEnvironmentVariable("UNITY_PROJECT");
				if (!string.IsNullOrEmpty(env)) return repo = Path.GetFullPath(env);
				for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Assets")) && Directory.Exists(Path.Combine(d.FullName, "src"))) return repo = d.FullName;
				return repo = Directory.GetCurrentDirectory();
			}
		}
		public static string dataPath { get { return Path.Combine(Repo, "Assets"); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		/// <summary>UNITY_PERSISTENT_DATA, or .prefs/ in the repository.</summary>
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA");
				return string.IsNullOrEmpty(p) ? Path.Combine(Repo, ".prefs") : p;
			}
		}
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate = 30;

		/// <summary>From the setting UNITY_INTERNET ("none" for no network); the host may change it.</summary>
		public static NetworkReachability internetReachability
		{
			get
			{
				if (reachability.HasValue) return reachability.Value;
				string s = Environment.GetEnvironmentVariable("UNITY_INTERNET");
				return string.Equals(s, "none", StringComparison.OrdinalIgnoreCase) ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}
		public static NetworkReachability? reachability;

		public static void LoadLevel(string name) { Host.LoadScene(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Host.QueueSceneLoad(name); }
		// The page opens in another app: the game is paused, and resumed when the player comes back.
		public static void OpenURL(string url)
		{
			Host.OpenedUrls.Add(url);
			Debug.Log("OpenURL: " + url);
			Host.SendApplicationMessage("OnApplicationPause", true);
			Host.SendApplicationMessage("OnApplicationPause", false);
		}
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}

	public static class SystemInfo
	{
		public static string graphicsDeviceVersion { get { return "OpenGL ES 2.0 (stand-in)"; } }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
}
