// Stand-in for Unity's assets: textures (size from the PNG header; pixels are not drawn), materials, shaders,
// audio clips (length from the WAV header), fonts and skins, and AssetBundle read from a ZIP archive
// (*.wav entries are AudioClips, *.png entries Texture2Ds; GameObjects come from the prefabs that the host registered).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public TextureFormat format = TextureFormat.ARGB32;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }

		// Reads the size from a PNG header; the pixels stay blank.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
		// Lays the textures out in one row, as an atlas; returns each one's rectangle in UV space.
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
		{
			int w = Math.Max(1, textures.Sum(t => t.width + padding)), h = Math.Max(1, textures.Select(t => t.height).DefaultIfEmpty(1).Max());
			width = w; height = h;
			var rects = new Rect[textures.Length];
			int x = 0;
			for (int i = 0; i < textures.Length; i++)
			{
				rects[i] = new Rect((float)x / w, 0, (float)textures[i].width / w, (float)textures[i].height / h);
				x += textures[i].width + padding;
			}
			return rects;
		}
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize, bool makeNoLongerReadable) { return PackTextures(textures, padding, maximumAtlasSize); }
	}

	public class RenderTexture : Texture { }

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;
		public int renderQueue = 2000;
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			if (source == null) return;
			name = source.name; shader = source.shader; mainTexture = source.mainTexture; color = source.color;
			renderQueue = source.renderQueue;
			foreach (var p in source.props) props[p.Key] = p.Value;
		}
		public void SetColor(string prop, Color c) { if (prop == "_Color") color = c; props[prop] = c; }
		public void SetTexture(string prop, Texture t) { if (prop == "_MainTex") mainTexture = t; props[prop] = t; }
		public Texture GetTexture(string prop) { object v; return prop == "_MainTex" ? mainTexture : props.TryGetValue(prop, out v) ? (Texture)v : null; }
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool threeD, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}

		// Reads a PCM WAV header: the clip's length is the data size over the byte rate.
		public static AudioClip FromWav(string name, byte[] data)
		{
			var clip = new AudioClip { name = name };
			if (data == null || data.Length < 12 || data[0] != 'R' || data[8] != 'W') return null;
			int pos = 12, byteRate = 0;
			while (pos + 8 <= data.Length)
			{
				string id = System.Text.Encoding.ASCII.GetString(data, pos, 4);
				int size = BitConverter.ToInt32(data, pos + 4);
				if (id == "fmt ")
				{
					byteRate = BitConverter.ToInt32(data, pos + 16);
				}
				else if (id == "data" && byteRate > 0)
				{
					clip.length = (float)Math.Min(size, data.Length - pos - 8) / byteRate;
					return clip;
				}
				pos += 8 + size + (size & 1);
			}
			return clip;
		}
	}

	public class GUISkin : ScriptableObject { }

	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>Reads a bundle: a ZIP archive of WAV and PNG files.</summary>
		public static AssetBundle CreateFromMemoryImmediate(byte[] data)
		{
			var bundle = new AssetBundle();
			using (var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
				foreach (ZipArchiveEntry e in zip.Entries)
				{
					var ms = new MemoryStream();
					using (Stream s = e.Open()) s.CopyTo(ms);
					string n = Path.GetFileNameWithoutExtension(e.Name), ext = Path.GetExtension(e.Name).ToLowerInvariant();
					if (ext == ".wav") { AudioClip c = AudioClip.FromWav(n, ms.ToArray()); if (c != null) bundle.assets[n] = c; }
					else if (ext == ".png") { var t = new Texture2D(1, 1) { name = n }; t.LoadImage(ms.ToArray()); bundle.assets[n] = t; }
				}
			return bundle;
		}

		public Object Load(string name, Type type)
		{
			Object o;
			if (assets.TryGetValue(name, out o) && type.IsInstanceOfType(o)) return o;
			return type.IsAssignableFrom(typeof(GameObject)) ? Resources.Load(name) : null;
		}
		public Object[] LoadAll(Type type) { return assets.Values.Where(type.IsInstanceOfType).ToArray(); }
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (Object o in assets.Values) o.destroyed = true;
		}
	}


	public static class Resources
	{
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		/// <summary>The host registers the templates that the game loads by name.</summary>
		public static void Register(string name, Object asset) { prefabs[name] = asset; }
		public static Object Load(string path) { Object o; prefabs.TryGetValue(path, out o); return o; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public static class Caching
	{
		public static bool CleanCache() { WWW.cache.Clear(); return true; }
	}
}
