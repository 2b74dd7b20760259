// Stand-in for Unity's WWW and WWWForm: file:// and Android's jar:file://<dataPath>!/assets/<path> (read from
// Assets/StreamingAssets/<path>), and http(s) through HttpClient, with host names that the setting
// UNITY_WWW_HOSTS ("host=127.0.0.1:port;...") maps to this machine (https then goes as http). error is set when it fails.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); } }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		internal static readonly List<WWW> Pending = new List<WWW>();
		internal static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();
		/// <summary>Host names that lead to this machine; filled from UNITY_WWW_HOSTS, the host may add more.</summary>
		public static readonly Dictionary<string, string> HostMap = ReadHostMap();

		readonly string address;
		Task<KeyValuePair<byte[], string>> task;
		byte[] result;
		string failure;
		bool done;
		AssetBundle bundle;
		string cacheKey;

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null) { }
		public WWW(string url, byte[] postData)
		{
			address = url;
			try { Begin(url, postData); }
			catch (Exception e) { Finish(null, e.Message); }
		}

		/// <summary>
		/// The cache lives only in memory and is lost when the program ends, unlike Unity, which
		/// keeps it on disk across runs.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			string key = url + "#" + version;
			byte[] cached;
			if (cache.TryGetValue(key, out cached)) { var w = new WWW(); w.Finish(cached, null); return w; }
			var www = new WWW(url);
			www.cacheKey = key;
			return www;
		}
		WWW() { }

		static Dictionary<string, string> ReadHostMap()
		{
			var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			string s = Environment.GetEnvironmentVariable("UNITY_WWW_HOSTS") ?? "";
			foreach (string pair in s.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] kv = pair.Split('=');
				if (kv.Length == 2) map[kv[0].Trim()] = kv[1].Trim();
			}
			return map;
		}

		void Begin(string url, byte[] postData)
		{
			if (url.StartsWith("jar:file://"))
			{
				int bang = url.IndexOf("!/assets/");
				string file = bang < 0 ? null : Path.Combine(Application.streamingAssetsPath, url.Substring(bang + "!/assets/".Length));
				ReadFile(file);
				return;
			}
			if (url.StartsWith("file://")) { ReadFile(Uri.UnescapeDataString(url.Substring("file://".Length))); return; }
			if (!url.StartsWith("http://") && !url.StartsWith("https://")) { Finish(null, "Unsupported URL"); return; }
			if (Application.internetReachability == NetworkReachability.NotReachable) { Finish(null, "Could not resolve host: no network"); return; }
			var uri = new UriBuilder(url);
			string target;
			if (HostMap.TryGetValue(uri.Host, out target))
			{
				string[] hp = target.Split(':');
				uri.Scheme = "http"; uri.Host = hp[0]; uri.Port = hp.Length > 1 ? int.Parse(hp[1]) : 80;
			}
			else if (!IsLoopback(uri.Host)) { Finish(null, "Could not resolve host: " + uri.Host); return; }
			Uri u = uri.Uri;
			task = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = postData == null ? await client.GetAsync(u)
						: await client.PostAsync(u, new ByteArrayContent(postData) { Headers = { { "Content-Type", "application/x-www-form-urlencoded" } } });
					byte[] body = await r.Content.ReadAsByteArrayAsync();
					return new KeyValuePair<byte[], string>(body, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
				}
				catch (Exception e) { return new KeyValuePair<byte[], string>(null, e.Message); }
			});
			lock (Pending) Pending.Add(this);
		}

		static bool IsLoopback(string host) { return host == "localhost" || host.StartsWith("127."); }

		void ReadFile(string path)
		{
			if (path == null || !File.Exists(path)) { Finish(null, "Couldn't open file " + path); return; }
			Finish(File.ReadAllBytes(path), null);
		}

		void Finish(byte[] data, string error)
		{
			result = data; failure = error; done = true;
			if (error == null && cacheKey != null && data != null) cache[cacheKey] = data;
		}

		void Poll()
		{
			if (done || task == null || !task.IsCompleted) return;
			lock (Pending) Pending.Remove(this);
			Finish(task.Result.Key, task.Result.Value);
		}

		/// <summary>The host waits for requests in flight before each frame, so the simulated clock does not race the network.</summary>
		internal static void WaitForPending()
		{
			WWW[] now;
			lock (Pending) now = Pending.ToArray();
			foreach (WWW w in now) { try { w.task.Wait(TimeSpan.FromSeconds(15)); } catch { } w.Poll(); }
		}

		public bool isDone { get { Poll(); return done; } }
		/// <summary>
		/// Reports 0.5 until the request is done, unlike Unity, which reports actual progress.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0.5f; } }
		public string error { get { Poll(); return done ? failure : null; } }
		// Decoded as UTF-8 with a byte order mark kept as U+FEFF.
		public string text { get { Poll(); return result == null ? "" : new UTF8Encoding(false).GetString(result); } }
		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && isDone && failure == null && result != null)
				{
					try { bundle = AssetBundle.CreateFromMemoryImmediate(result); }
					catch (Exception e) { Debug.LogError("AssetBundle could not be read from " + address + ": " + e.Message); }
				}
				return bundle;
			}
		}
		/// <summary>
		/// Does nothing here, unlike Unity, where Dispose aborts the download and frees its data.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
	}
}
