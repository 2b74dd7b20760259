// Stand-in for Unity's built-in components: renderers (fields only), Camera (orthographic mapping between screen
// and world), AudioSource (time advancing with the clock), colliders as boxes with trigger overlaps and Raycast,
// legacy Animation and particles (fields and play state on the clock).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public Material[] sharedMaterials = new Material[0];
		// Reading material gives this renderer its own copy, as Unity does.
		public Material material
		{
			get
			{
				if (sharedMaterial != null && !ownMaterial) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; }
				else if (sharedMaterial == null) { sharedMaterial = new Material((Shader)null); ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
		bool ownMaterial;
		/// <summary>
		/// Unlike Unity, which hands back a fresh copy of each material, this getter returns the
		/// shared array itself, so an edit reaches every renderer that shares it.
		/// </summary>
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }
	public class MeshFilter : Component { public Mesh mesh = new Mesh(); }
	public class Mesh : Object
	{
		public Vector2[] uv = new Vector2[0];
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		static Camera mainCam;

		internal static void ResetMain() { mainCam = null; }
		public static Camera main
		{
			get
			{
				if (mainCam != null && mainCam.enabled && mainCam.gameObject.activeInHierarchy && mainCam.tag == "MainCamera") return mainCam;
				mainCam = Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
				return mainCam;
			}
		}
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Always maps as an orthographic camera facing +z, ignoring the camera's rotation and any
		/// perspective projection, unlike Unity; p.z is simply added to the camera's z.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * h * aspect, c.y + (p.y / Screen.height - 0.5f) * 2f * h, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			float h = orthographicSize;
			return new Vector3(((w.x - c.x) / (2f * h * aspect) + 0.5f) * Screen.width, ((w.y - c.y) / (2f * h) + 0.5f) * Screen.height, w.z - c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z)); }
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 w = ScreenToWorldPoint(new Vector3(p.x, p.y, 0));
			return new Ray(new Vector3(w.x, w.y, transform.position.z), transform.forward);
		}
	}

	public enum FFTWindow { BlackmanHarris }


	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float time;
		bool playing;
		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			if (clip == null) return;
			if (time >= clip.length) time = 0f;
			playing = true;
		}
		public void Stop() { playing = false; time = 0f; }
		public void Pause() { playing = false; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		/// <summary>
		/// Plays nothing in this stub, unlike Unity: the clip and volumeScale are ignored, and
		/// isPlaying and time do not change.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		// The placeholder audio is silent: its samples and spectrum are zero.
		public void GetOutputData(float[] samples, int channel) { Array.Clear(samples, 0, samples.Length); }
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { Array.Clear(samples, 0, samples.Length); }

		internal static void Advance(float dt)
		{
			foreach (AudioSource a in Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>())
			{
				if (!a.playing || a.clip == null) continue;
				a.time += dt * a.pitch;
				if (a.time >= a.clip.length)
				{
					if (a.loop) a.time = a.clip.length > 0 ? a.time % a.clip.length : 0f;
					else { a.playing = false; a.time = 0f; }
				}
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Abs(transform.lossyScale)); } }
		internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
		/// <summary>
		/// The test is against the axis-aligned box from bounds, so a rotated collider is hit as
		/// its unrotated box, unlike Unity, which uses the collider's own shape and orientation.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float d = bounds.IntersectRay(ray);
			if (d < 0 || d > distance) return false;
			hit.collider = this; hit.distance = d; hit.point = ray.GetPoint(d);
			return true;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(transform.lossyScale, size))); }
		}
	}
	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public static class LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water" };
		/// <summary>Unity's built-in layers, then the project's user layers as the host names them.</summary>
		public static readonly System.Collections.Generic.List<string> UserLayers = new System.Collections.Generic.List<string> { "GlowEffect" };
		public static int NameToLayer(string name)
		{
			int i = Array.IndexOf(builtIn, name);
			if (i >= 0 && name != "") return i;
			i = UserLayers.IndexOf(name);
			return i >= 0 ? 8 + i : -1;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		static IEnumerable<Collider> Colliders()
		{
			return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled);
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			bool any = false;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				RaycastHit h;
				if (c.Raycast(ray, out h, distance) && (!any || h.distance < hit.distance)) { hit = h; any = true; }
			}
			return any;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(new Ray(origin, direction), out hit, float.MaxValue); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(new Ray(origin, direction), out hit, distance); }

		// Each fixed step: trigger pairs that start overlapping get OnTriggerEnter, pairs that stop get OnTriggerExit.
		// A collider belongs to the nearest Rigidbody on it or above it.
		internal static void StepTriggers(HashSet<long> overlaps)
		{
			// Only enter and exit are sent; Unity also sends OnTriggerStay on each step while a
			// pair overlaps, which this stub never does.
			List<Collider> all = Colliders().ToList();
			var now = new HashSet<long>();
			var byId = all.ToDictionary(c => (long)c.order);
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					// As in Unity, one of the pair needs a Rigidbody, and colliders of one body never meet.
					Rigidbody ra = Body(a), rb = Body(b);
					if (ra == null && rb == null) continue;
					if (ra == rb) continue;
					if (!a.bounds.Intersects(b.bounds)) continue;
					long key = Key(a, b);
					now.Add(key);
					if (!overlaps.Contains(key)) { Tell(a, "OnTriggerEnter", b); Tell(b, "OnTriggerEnter", a); }
				}
			foreach (long key in overlaps)
			{
				if (now.Contains(key)) continue;
				Collider a, b;
				if (byId.TryGetValue(key >> 32, out a) && byId.TryGetValue(key & 0xffffffff, out b))
				{
					Tell(a, "OnTriggerExit", b); Tell(b, "OnTriggerExit", a);
				}
			}
			overlaps.Clear();
			overlaps.UnionWith(now);
		}
		static Rigidbody Body(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
			{
				Rigidbody r = t.GetComponent<Rigidbody>();
				if (r != null) return r;
			}
			return null;
		}
		static long Key(Collider a, Collider b) { return ((long)a.order << 32) | (uint)b.order; }
		static void Tell(Collider c, string method, Collider other)
		{
			if (c.destroyed || other.destroyed || !c.gameObject.activeInHierarchy) return;
			Host.SendMessage(c.gameObject, method, other, true, SendMessageOptions.DontRequireReceiver);
		}
	}

	public enum WrapMode { Default = 0, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}
	/// <summary>A method that the clip sends to its object when it plays past time.</summary>
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public WrapMode wrapMode;
		public bool enabled;
		public float length { get { return clip != null ? clip.length : 0f; } }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string current;
		float startedAt = -1f;
		int nextEvent;

		// Sends each due animation event of the playing clip to this object, once.
		internal static void Advance()
		{
			foreach (Animation a in Object.FindObjectsOfType(typeof(Animation)).Cast<Animation>())
			{
				AnimationState s = a.current != null ? a[a.current] : null;
				if (s == null || s.clip == null) continue;
				var due = s.clip.events.OrderBy(e => e.time).ToList();
				// nextEvent is reset only by Play or Rewind, so a looping clip fires its events on
				// its first pass only, unlike Unity, which fires them again on each loop;
				// AnimationState.time is never advanced either.
				while (a.nextEvent < due.Count && Time.time - a.startedAt >= due[a.nextEvent].time)
					a.gameObject.SendMessage(due[a.nextEvent++].functionName, SendMessageOptions.DontRequireReceiver);
			}
		}

		public void AddClip(AnimationClip c, string name)
		{
			states[name] = new AnimationState { name = name, clip = c, wrapMode = c != null ? c.wrapMode : WrapMode.Default };
		}
		public AnimationState this[string name] { get { AnimationState s; states.TryGetValue(name, out s); return s; } }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			if (!states.ContainsKey(name))
			{
				if (clip == null || clip.name != name) return false;
				AddClip(clip, name);
			}
			current = name; startedAt = Time.time; nextEvent = 0;
			return true;
		}
		public void Rewind() { if (current != null) { startedAt = Time.time; nextEvent = 0; } }
		/// <summary>
		/// Empty here; Unity applies the pose of the current animation state to the object.
		/// </summary>
		public void Sample() { }
		public void Stop() { current = null; }
		public bool isPlaying
		{
			get
			{
				if (current == null) return false;
				AnimationState s = this[current];
				WrapMode w = s != null && s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
				return Time.time - startedAt < (s != null ? s.length : 0f);
			}
		}
	}

	public class ParticleSystem : Component
	{
		public bool loop = true;
		public bool playOnAwake = true;
		public float duration = 1f;
		public bool enableEmission = true;
		public Color startColor = Color.white;
		float startedAt = -1f;
		public bool isPlaying { get { return startedAt >= 0f && (loop || Time.time - startedAt < duration); } }
		public void Play() { startedAt = Time.time; }
		public void Stop() { startedAt = -1f; }
	}
	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}
