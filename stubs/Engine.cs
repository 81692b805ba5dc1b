/*
 * Stand-in for the Unity engine's player loop, the part a host program drives: the objects alive
 * in the loaded scenes, Awake, Start, FixedUpdate with the physics step, Update, coroutines,
 * LateUpdate, end-of-frame destroys, audio sources that play on awake and scene loads by a builder
 * that the host registers under each scene's name, 50 frames a second. It also carries the host's
 * side of input and the line output that the other stand-ins print to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStub
{
	public static class Engine
	{
		/// <summary>
		/// Every frame here is exactly this long, in both real and scaled time. Unity's frame time
		/// follows the real clock, so a frame there can be longer or shorter than this.
		/// </summary>
		public const float FrameSeconds = 0.02f;

		/// <summary>Where every printed line goes; the example writes them out, tests collect them.</summary>
		public static Action<string> Output = Console.WriteLine;

		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string ResourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<Timer> timers = new List<Timer>();
		static List<MonoBehaviour> pendingAwake;
		static readonly List<AudioSource> awakeSources = new List<AudioSource>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string sceneToLoad;
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();

		public static int Frame { get; private set; }
		public static double ScaledTime { get; private set; }
		public static double RealTime { get; private set; }
		public static string CurrentScene { get; private set; }
		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToList(); } }

		public static void Print(string line) { Output(line); }

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>Removes every object, kept ones too, and every pending event, as at a restart.</summary>
		public static void Reset()
		{
			foreach (GameObject o in objects.ToList()) DestroyNow(o);
			objects.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			pendingStart.Clear();
			awakeSources.Clear();
			timers.Clear();
			loads.Clear();
			sceneToLoad = null;
			pendingAwake = null;
			CurrentScene = null;
			Time.timeScale = 1f;
			Time.deltaTime = 0f;
			Input.Reset();
			PlayerPrefs.Forget();
			Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		// === Scenes ===

		/// <summary>Replaces the scene at once: objects not kept on load go, the builder runs, Awake and Start follow.</summary>
		public static void LoadScene(string name)
		{
			// The old objects go and the new scene is built before this method returns. Unity's
			// SceneManager.LoadScene instead completes the load on the next frame.
			foreach (GameObject o in objects.ToList())
			{
				if (!o.destroyed && o.transform.parentTransform == null && !o.keptOnLoad) DestroyNow(o);
			}
			CurrentScene = name;
			Action builder;
			Build(scenes.TryGetValue(name, out builder) ? builder : () => {});
			RunStarts();
			Print("scene " + name);
		}

		/// <summary>Runs a builder with Awake held back until all its objects exist and are wired, as a scene loads.</summary>
		public static void Build(Action builder)
		{
			var outer = pendingAwake;
			pendingAwake = new List<MonoBehaviour>();
			try { builder(); }
			finally
			{
				var queued = pendingAwake;
				pendingAwake = outer;
				foreach (MonoBehaviour b in queued) Awake(b);
			}
		}

		internal static void RequestLoad(string name) { sceneToLoad = name; }

		// === Objects ===

		internal static void Register(GameObject o) { objects.Add(o); }

		/// <summary>Takes an object and its children out of the scene as a prefab asset: no events, not found.</summary>
		public static void MakePrefab(GameObject o)
		{
			foreach (Transform t in o.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.isPrefab = true;
				objects.Remove(t.gameObject);
			}
		}

		internal static void OnComponentAdded(Component c)
		{
			var b = c as MonoBehaviour;
			if (b != null && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy) Awake(b);
			if (c is AudioSource && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy) awakeSources.Add((AudioSource)c);
		}

		/// <summary>
		/// Reactivating an object sends only Awake, and only to behaviours that have not yet
		/// awoken; deactivating one drops its coroutines. Unity also sends OnEnable and OnDisable
		/// at these points, and this method does not.
		/// </summary>
		internal static void OnActiveChanged(GameObject o)
		{
			if (o.isPrefab) return;
			foreach (Transform t in o.GetComponentsInChildren<Transform>(true))
			{
				foreach (MonoBehaviour b in t.gameObject.GetComponents<MonoBehaviour>())
				{
					if (t.gameObject.activeInHierarchy) Awake(b);
					else coroutines.RemoveAll(co => co.owner == b);
				}
			}
		}

		static void Awake(MonoBehaviour b)
		{
			if (b.awoken || b.destroyed || b.gameObject.isPrefab || !b.gameObject.activeInHierarchy) return;
			if (pendingAwake != null)
			{
				if (!pendingAwake.Contains(b)) pendingAwake.Add(b);
				return;
			}
			b.awoken = true;
			pendingStart.Add(b);
			Call(b, "Awake", null);
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject o in Objects)
			{
				if (!o.activeInHierarchy) continue;
				if (type.IsInstanceOfType(o)) yield return o;
				foreach (Component c in o.components.ToList())
				{
					if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
				}
			}
		}

		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		/// <summary>
		/// No OnDestroy message is sent to the destroyed components. Unity calls OnDestroy on each
		/// script when its object is destroyed.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			var c = obj as Component;
			if (c != null)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			var o = (GameObject)obj;
			foreach (Transform t in o.transform.children.ToList()) DestroyNow(t.gameObject);
			if (o.transform.parentTransform != null) o.transform.parentTransform.children.Remove(o.transform);
			o.transform.parentTransform = null;
			foreach (Component part in o.components) part.destroyed = true;
			o.destroyed = true;
			objects.Remove(o);
		}

		// === Instantiate ===

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
			var component = original as Component;
			if (component != null) return ((GameObject)Instantiate(component.gameObject, position, rotation)).GetComponent(component.GetType());
			var source = original as GameObject;
			if (source == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone = null;
			Build(() =>
			{
				clone = CloneHierarchy(source, null, map);
				foreach (var pair in map.ToList()) CopyFields(pair.Key, pair.Value, map);
				clone.name = source.name + "(Clone)";
				if (position.HasValue) clone.transform.position = position.Value;
				if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			});
			return clone;
		}

		static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			Type[] types = source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0];
			var copy = new GameObject(source.name, types);
			copy.tag = source.tag;
			copy.activeSelfValue = source.activeSelfValue;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null)
			{
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
			}
			foreach (Component c in source.components.Skip(1).ToList())
			{
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children.ToList()) CloneHierarchy(child.gameObject, copy.transform, map);
			foreach (Component cc in copy.components.ToList()) OnComponentAdded(cc);
			return copy;
		}

		/// <summary>
		/// Copies what Unity would serialize: a script's public and [SerializeField] fields, a
		/// stand-in component's whole state, with references into the copied hierarchy remapped.
		/// </summary>
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			if (from is GameObject) return;
			bool script = !(from.GetType().Namespace ?? "").StartsWith("UnityEngine") && from.GetType().Assembly != typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && Serializable(f.FieldType);
					if (script && !serialized) continue;
					if (f.DeclaringType == typeof(Transform) && (f.Name == "parentTransform" || f.Name == "children")) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			// For scripts, a field is copied only if it holds a primitive, an enum, a string, an
			// engine object, a UnityEngine struct, or an array or List of these. Unity also
			// serializes fields whose type is a custom class or struct marked
			// [System.Serializable]; here such fields are left at their defaults in the clone.
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Namespace == "UnityEngine");
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o;
			var obj = value as Object;
			if (!ReferenceEquals(obj, null)) return map.TryGetValue(obj, out o) ? o : obj;
			var array = value as Array;
			if (array != null)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; ++i) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			var list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		// === Messages ===

		static MethodInfo FindMethod(Type type, string name, int argumentCount)
		{
			var key = (type, name + "/" + argumentCount);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argumentCount);
			}
			methods[key] = m;
			return m;
		}

		/// <summary>Calls a method by name, private ones too, as SendMessage and the engine's events do.</summary>
		internal static object Call(Component target, string name, object value)
		{
			MethodInfo m = value == null ? FindMethod(target.GetType(), name, 0) : null;
			m = m ?? FindMethod(target.GetType(), name, 1);
			if (m == null) return null;
			object[] args = new object[m.GetParameters().Length];
			if (args.Length == 1)
			{
				Type p = m.GetParameters()[0].ParameterType;
				args[0] = value != null && p.IsPrimitive && value.GetType() != p && value is IConvertible
					? Convert.ChangeType(value, p, System.Globalization.CultureInfo.InvariantCulture)
					: value;
			}
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
				return null;
			}
		}

		/// <summary>As in Unity, a script's exception is logged and the frame goes on.</summary>
		static void LogException(Exception e)
		{
			// Only the exception type, its message and the method of the first stack frame are
			// logged. Unity logs the full stack trace.
			var frame = new System.Diagnostics.StackTrace(e, false).GetFrames().FirstOrDefault();
			Debug.LogError(e.GetType().Name + ": " + e.Message + (frame == null ? "" : " at " + frame.GetMethod().DeclaringType + "." + frame.GetMethod().Name));
		}

		// === Coroutines ===

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == owner && c.methodName == methodName).ToList())
			{
				co.done = true;
				coroutines.Remove(co);
			}
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (!more)
			{
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			object y = co.routine.Current;
			var nested = y as IEnumerator;
			if (nested != null) y = StartCoroutine(co.owner, nested, null);
			var seconds = y as WaitForSeconds;
			if (seconds != null) co.resumeAt = ScaledTime + seconds.seconds - 1e-6;
			co.waitingFor = y;
			co.yieldedFrame = Frame;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					coroutines.Remove(co);
					continue;
				}
				if (Ready(co, endOfFrame)) Advance(co);
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object y = co.waitingFor;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (y is WaitForSeconds) return co.yieldedFrame < Frame && ScaledTime >= co.resumeAt;
			if (y is Coroutine) return ((Coroutine)y).done;
			if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
			return co.yieldedFrame < Frame;
		}

		// === Timers: delayed audio, animation clip events ===

		sealed class Timer
		{
			public double at;
			public bool scaled;
			public Component owner;
			public Action action;
		}

		internal static void After(Component owner, float seconds, bool scaled, Action action)
		{
			timers.Add(new Timer { at = (scaled ? ScaledTime : RealTime) + seconds - 1e-6, scaled = scaled, owner = owner, action = action });
		}

		internal static void CancelTimers(Component owner) { timers.RemoveAll(t => t.owner == owner); }

		static void RunTimers()
		{
			foreach (Timer t in timers.ToList())
			{
				if (t.at > (t.scaled ? ScaledTime : RealTime)) continue;
				timers.Remove(t);
				if (t.owner && t.owner.gameObject.activeInHierarchy) t.action();
			}
		}

		// === The frame ===

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject o in objects.ToList())
			{
				if (o.destroyed || !o.activeInHierarchy) continue;
				foreach (Component c in o.components)
				{
					var b = c as MonoBehaviour;
					if (b != null && b.enabled && b.started) list.Add(b);
				}
			}
			return list;
		}

		static void Send(string eventName)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy && FindMethod(b.GetType(), eventName, 0) != null) Call(b, eventName, null);
			}
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in pendingStart.ToList())
			{
				if (b.destroyed) pendingStart.Remove(b);
				else if (b.enabled && b.gameObject.activeInHierarchy)
				{
					pendingStart.Remove(b);
					b.started = true;
					Call(b, "Start", null);
				}
			}
			// A source set to play on awake plays once the Starts beside it have run; one that a Start
			// has already marked for destruction, as a scene's second music player, is never heard.
			foreach (AudioSource source in awakeSources.ToList())
			{
				if (source.playOnAwake && !source.destroyed && !pendingDestroy.Contains(source.gameObject)) source.Play();
			}
			awakeSources.Clear();
		}

		/// <summary>Runs whole frames of 1/50 s.</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; ++i) StepOne();
		}

		public static void Wait(float seconds) { Step((int)Math.Round(seconds / FrameSeconds)); }

		static void StepOne()
		{
			Frame++;
			RealTime += FrameSeconds;
			ScaledTime += FrameSeconds * Time.timeScale;
			RunStarts();
			// FixedUpdate and the physics step run exactly once in every frame, and are skipped
			// whenever the time scale is 0. Unity runs them zero or more times per frame,
			// according to how much scaled time has passed against the fixed timestep.
			if (Time.timeScale > 0f)
			{
				Time.deltaTime = FrameSeconds;
				Send("FixedUpdate");
				Physics.Simulate(FrameSeconds);
			}
			Time.deltaTime = FrameSeconds * Time.timeScale;
			RunStarts();
			Send("Update");
			RunCoroutines(false);
			RunTimers();
			Send("LateUpdate");
			RunCoroutines(true);
			foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
			pendingDestroy.Clear();
			foreach (AsyncOperation load in loads.ToList()) load.Advance();
			if (sceneToLoad != null)
			{
				string name = sceneToLoad;
				sceneToLoad = null;
				LoadScene(name);
			}
			Input.EndFrame();
		}
	}
}
