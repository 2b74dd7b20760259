// Stand-in for the Unity engine's player loop: the host-facing class that keeps the scene, steps frames on one
// simulated clock and runs the life cycle (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable,
// OnDestroy), coroutines, messages, trigger overlaps, mouse events, audio time and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Drives a simulated game loop on a fixed clock. Load and Instantiate register objects and
	/// wake their behaviours: Awake, then OnEnable, then play-on-awake particles, and sounds that
	/// have a clip. Each Step then runs, in order, Start for behaviours not yet started,
	/// FixedUpdate, trigger checks, mouse messages, Update, coroutines, audio and animation,
	/// LateUpdate, OnGUI, end-of-frame coroutines, due destroys and queued scene loads. Messages
	/// are found by reflection and cached per type and name, and a message method returning
	/// IEnumerator is started as a coroutine. Activity and enabled changes are ignored while a Load
	/// is building, and the objects made meanwhile are woken together when the outermost Load ends.
	/// Reset clears all shared state and seeds Random with 1 so runs repeat.
	/// </summary>
	public static class Host
	{
		static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<KeyValuePair<string, AsyncOperation>> sceneLoads = new List<KeyValuePair<string, AsyncOperation>>();
		static Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static HashSet<long> overlaps = new HashSet<long>();
		static int loading, order;
		static List<GameObject> loaded = new List<GameObject>();
		static Collider mouseOver, mouseDownOn;

		/// <summary>
		/// Every Step advances time by exactly this amount, unlike Unity, whose frame time follows
		/// the real clock.
		/// </summary>
		public const float FrameStep = 0.02f;
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		/// <summary>Every exception thrown by game code that the loop caught and logged, as Unity would.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Every address passed to Application.OpenURL.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();

		/// <summary>Empties the scene, resets the clock and seeds Random, so a run repeats (tests start from here).</summary>
		public static void Reset()
		{
			foreach (GameObject go in Live().Where(g => g.transform.parent == null)) DestroyNow(go);
			objects.Clear(); coroutines.Clear(); destroyQueue.Clear(); sceneLoads.Clear();
			overlaps.Clear(); loaded.Clear(); Exceptions.Clear(); OpenedUrls.Clear();
			loading = 0; time = 0; frameCount = 0; mouseOver = mouseDownOn = null;
			Input.Reset(); GUI.Reset(); WWW.Pending.Clear(); Camera.ResetMain();
			Random.seed = 1;
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Builds objects as a scene load does: Awake and OnEnable run once all are built.</summary>
		public static void Load(Action build)
		{
			loading++;
			try { build(); }
			finally { loading--; }
			if (loading > 0) return;
			List<GameObject> batch = loaded.ToList();
			loaded.Clear();
			// In the order the objects were made, as a scene file lists them.
			foreach (GameObject go in batch) if (!go.destroyed && go.activeInHierarchy) WakeObject(go);
		}

		/// <summary>Makes a template object: kept out of the scene, copied by Instantiate.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			bool was = go.activeInHierarchy;
			foreach (Transform t in go.transform.SelfAndDescendants()) t.gameObject.isPrefab = true;
			ActivityChanged(go, was);
			return go;
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			if (loading > 0) loaded.Add(go);
		}
		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed).ToList(); }

		// ---------- components and activity ----------

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null) return null;
			Component c = (Component)Activator.CreateInstance(type);
			c.order = ++order;
			c.Attach(go);
			go.components.Add(c);
			if (loading == 0 && go.activeInHierarchy) Wake(c);
			return c;
		}

		static void Wake(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.destroyed) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && !b.enableCalled && !b.destroyed && b.gameObject.activeInHierarchy) { b.enableCalled = true; Call(b, "OnEnable"); }
		}

		static void Activate(GameObject go)
		{
			foreach (Transform t in go.transform.SelfAndDescendants())
				if (t.gameObject.activeInHierarchy) WakeObject(t.gameObject);
		}

		static void WakeObject(GameObject go)
		{
			foreach (Component c in go.components.ToList())
			{
				Wake(c);
				// Particles and sounds set to play on awake start whenever their object comes on.
				if (c is ParticleSystem && ((ParticleSystem)c).playOnAwake) ((ParticleSystem)c).Play();
				if (c is AudioSource && ((AudioSource)c).playOnAwake && ((AudioSource)c).clip != null) ((AudioSource)c).Play();
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (Transform t in go.transform.SelfAndDescendants())
				foreach (Component c in t.gameObject.components.ToList())
				{
					Behaviour b = c as Behaviour;
					if (b == null) continue;
					if (b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
					if (b is MonoBehaviour) coroutines.RemoveAll(co => co.owner == b);
				}
		}

		internal static void ActivityChanged(GameObject go, bool was)
		{
			if (loading > 0 || go.destroyed) return;
			bool now = go.activeInHierarchy;
			if (!was && now) Activate(go);
			else if (was && !now) Deactivate(go);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (loading > 0 || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Wake(b);
			else if (b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
		}

		// ---------- finding ----------

		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in Live().Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
				{
					Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
		}

		internal static IEnumerable<Object> FindObjectsOfType(Type type)
		{
			foreach (GameObject go in Live())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToList())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// ---------- Instantiate ----------

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				copy.destroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var made = new List<GameObject>();
			GameObject root = CopyHierarchy(source.transform, null, map, made);
			root.name = source.name + "(Clone)";
			foreach (GameObject go in made)
				foreach (Component c in go.components) FixFields(c, map);
			if (position.HasValue) root.transform.localPosition = position.Value;
			if (rotation.HasValue) root.transform.localRotation = rotation.Value;
			foreach (GameObject go in made) Register(go);
			if (loading == 0 && root.activeInHierarchy) Activate(root);
			return (Object)map[original];
		}

		static GameObject CopyHierarchy(Transform src, Transform parent, Dictionary<object, object> map, List<GameObject> made)
		{
			GameObject s = src.gameObject;
			GameObject go = new GameObject(s.name, false);
			go.tag = s.tag; go.layer = s.layer; go.activeSelfFlag = s.activeSelfFlag;
			made.Add(go);
			map[s] = go;
			Transform t = go.transform;
			map[src] = t;
			t.localPosition = src.localPosition; t.localRotation = src.localRotation; t.localScale = src.localScale;
			if (parent != null) t.SetParentRaw(parent);
			foreach (Component c in s.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)c.ShallowCopy();
				copy.owner = go;
				copy.order = ++order;
				if (copy is Behaviour) { var b = (Behaviour)copy; b.awoken = b.enableCalled = b.started = false; }
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.children) CopyHierarchy(child, t, map, made);
			return go;
		}

		/// <summary>
		/// Every instance field of the clone's type, down to Component, is remapped, private and
		/// non-serialized ones included, whereas Unity's Instantiate carries over only serialized
		/// fields.
		/// </summary>
		static void FixFields(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "owner") continue;
					object v = f.GetValue(c);
					object nv = CopyValue(v, map, 0);
					if (!ReferenceEquals(v, nv)) f.SetValue(c, nv);
				}
		}

		// References into the copied hierarchy point at the copies; arrays, lists and serializable
		// classes are copied as Unity's serializer would.
		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || depth > 8) return v;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			Type t = v.GetType();
			if (v is Object || t.IsPrimitive || t.IsEnum || t.IsValueType || v is Delegate) return v;
			if (t.IsArray)
			{
				Array a = (Array)((Array)v).Clone();
				map[v] = a;
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				map[v] = list;
				foreach (object o in (IList)v) list.Add(CopyValue(o, map, depth + 1));
				return list;
			}
			if (t.IsSerializable && t.IsClass && !t.Namespace?.StartsWith("System") == true)
			{
				object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
				map[v] = copy;
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(copy, CopyValue(f.GetValue(copy), map, depth + 1));
				return copy;
			}
			return v;
		}

		// ---------- Destroy ----------

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			destroyQueue.Add(new KeyValuePair<float, Object>(time + delay, obj));
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				bool wasActive = go.activeInHierarchy;
				List<Transform> all = go.transform.SelfAndDescendants().ToList();
				if (wasActive) Deactivate(go);
				foreach (Transform t in all)
					foreach (Component c in t.gameObject.components.ToList())
						if (c is Behaviour && ((Behaviour)c).awoken) Call((Behaviour)c, "OnDestroy");
				go.transform.DetachRaw();
				foreach (Transform t in all)
				{
					t.gameObject.destroyed = true;
					foreach (Component c in t.gameObject.components) Forget(c);
				}
				objects.RemoveAll(g => g.destroyed);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				Behaviour b = comp as Behaviour;
				if (b != null && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
				if (b != null && b.awoken) Call(b, "OnDestroy");
				comp.gameObject.components.Remove(comp);
				Forget(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			coroutines.RemoveAll(co => co.owner == c);
		}

		// ---------- messages ----------

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
			return methodCache[key] = list.ToArray();
		}

		static bool HasMethod(Behaviour b, string name) { return Methods(b.GetType(), name).Any(m => m.GetParameters().Length == 0); }

		// Calls a message method on one behaviour; a method returning IEnumerator runs as a coroutine.
		static bool Invoke(Component c, string name, object value, bool hasValue)
		{
			MethodInfo[] ms = Methods(c.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo m = null;
			if (hasValue)
				m = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && Accepts(x.GetParameters()[0].ParameterType, value));
			if (m == null) m = ms.FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null) m = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && !hasValue);
			if (m == null)
			{
				Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": wrong argument");
				return true;
			}
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				args = new[] { hasValue ? value : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try
			{
				object r = m.Invoke(c, args);
				if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
			}
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
			return true;
		}

		static bool Accepts(Type t, object value) { return value == null ? !t.IsValueType : t.IsInstanceOfType(value); }

		internal static bool Call(Behaviour b, string name) { return Invoke(b, name, null, false); }

		internal static bool SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.components.ToList())
				if (c is MonoBehaviour && !c.destroyed) any |= Invoke(c, name, value, hasValue);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
			return any;
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ---------- coroutines ----------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (true)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); co.done = true; return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; return; }
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator) { co.stack.Push((IEnumerator)cur); continue; }
				co.wait = cur;
				co.yieldFrame = frameCount;
				WaitForSeconds ws = cur as WaitForSeconds;
				if (ws != null) co.until = time + ws.seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (co.yieldFrame >= frameCount) return false;
			if (w is WaitForSeconds) return time >= co.until - 1e-5f;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) continue;
				if (Ready(co, endOfFrame)) Advance(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		// ---------- the frame ----------

		static List<Behaviour> Running()
		{
			var list = new List<Behaviour>();
			foreach (GameObject go in objects.ToList())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && ((Behaviour)c).enabled && !c.destroyed) list.Add((Behaviour)c);
			return list;
		}

		// A behaviour that came on during this frame waits for its Start, at the next frame's beginning.
		static void Broadcast(string method)
		{
			foreach (Behaviour b in Running())
				if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && HasMethod(b, method)) Call(b, method);
		}

		/// <summary>Runs one frame of FrameStep seconds.</summary>
		public static void Step()
		{
			frameCount++;
			time += FrameStep;
			WWW.WaitForPending();
			foreach (Behaviour b in Running())
				if (!b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
			// FixedUpdate runs exactly once per Step here, unlike Unity, which runs it as many
			// times per frame as fixed timesteps fit into the elapsed time.
			Broadcast("FixedUpdate");
			Physics.StepTriggers(overlaps);
			MouseEvents();
			Broadcast("Update");
			RunCoroutines(false);
			AudioSource.Advance(FrameStep);
			Animation.Advance();
			Broadcast("LateUpdate");
			GUI.BeginFrame();
			// OnGUI is called once per frame here, unlike Unity, which calls it once per GUI event
			// and so several times a frame.
			Broadcast("OnGUI");
			GUI.EndFrame();
			RunCoroutines(true);
			foreach (var d in destroyQueue.Where(d => time >= d.Key - 1e-5f).ToList()) { destroyQueue.Remove(d); DestroyNow(d.Value); }
			foreach (var load in sceneLoads.ToList()) { sceneLoads.Remove(load); LoadScene(load.Key, true); load.Value.isDone = true; }
			Input.EndFrame();
		}

		/// <summary>Runs frames until the given number of simulated seconds has passed.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameStep);
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>Runs frames until the condition holds or the time runs out; tells whether it held.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			float end = time + maxSeconds;
			while (!condition()) { if (time >= end) return false; Step(); }
			return true;
		}

		public static void SendApplicationMessage(string method, object value)
		{
			foreach (GameObject go in Live().Where(g => g.activeInHierarchy))
				SendMessage(go, method, value, value != null, SendMessageOptions.DontRequireReceiver);
		}

		internal static AsyncOperation QueueSceneLoad(string name)
		{
			var op = new AsyncOperation();
			sceneLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		internal static void LoadScene(string name, bool additive)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
				foreach (GameObject go in Live().Where(g => g.transform.parent == null && !g.dontDestroyOnLoad && !g.isPrefab)) DestroyNow(go);
			Load(build);
			// No level index is passed, so a one-parameter OnLevelWasLoaded receives its parameter
			// type's default, such as 0 for an int, where Unity passes the index of the loaded
			// level.
			SendApplicationMessage("OnLevelWasLoaded", null);
		}

		static void MouseEvents()
		{
			if (!Input.mouseUsed || Camera.main == null) return;
			RaycastHit hit;
			Collider over = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.MaxValue) ? hit.collider : null;
			if (mouseOver != null && mouseOver != over) SendMessage(mouseOver.gameObject, "OnMouseExit", null, false, SendMessageOptions.DontRequireReceiver);
			if (over != null && over != mouseOver) SendMessage(over.gameObject, "OnMouseEnter", null, false, SendMessageOptions.DontRequireReceiver);
			mouseOver = over;
			if (over != null) SendMessage(over.gameObject, "OnMouseOver", null, false, SendMessageOptions.DontRequireReceiver);
			if (Input.GetMouseButtonDown(0) && over != null) { mouseDownOn = over; SendMessage(over.gameObject, "OnMouseDown", null, false, SendMessageOptions.DontRequireReceiver); }
			if (Input.GetMouseButton(0) && mouseDownOn != null) SendMessage(mouseDownOn.gameObject, "OnMouseDrag", null, false, SendMessageOptions.DontRequireReceiver);
			if (Input.GetMouseButtonUp(0) && mouseDownOn != null) { SendMessage(mouseDownOn.gameObject, "OnMouseUp", null, false, SendMessageOptions.DontRequireReceiver); mouseDownOn = null; }
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int yieldFrame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
