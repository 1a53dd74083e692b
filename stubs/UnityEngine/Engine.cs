// Stand-in for the engine's player loop: scenes built by the host, frames on a simulated clock, coroutines, messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// What the engine does between the scripts: the host registers scene and resource builders,
	/// loads the first scene, presses input and runs frames.
	/// </summary>
	public static class Engine {
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Func<Object>> resources = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool building, assetBuild;
		internal static string pendingScene;
		internal static AsyncOperation pendingOperation;
		internal static double now;
		internal static int frameCount;
		internal static bool mouseDown;
		internal static KeyCode keyDown;
		static UI.Selectable clicked;
		public static bool quit { get; internal set; }

		/// <summary>Forgets every object, scene, resource, coroutine and tween; PlayerPrefs stay.</summary>
		public static void Reset() {
			roots.Clear();
			scenes.Clear();
			resources.Clear();
			loaded.Clear();
			coroutines.Clear();
			doomed.Clear();
			DG.Tweening.Core.TweenManager.tweens.Clear();
			pendingScene = null;
			clicked = null;
			now = 0;
			frameCount = 0;
			quit = false;
			Time.timeScale = 1;
			Application.loadedLevelName = "";
		}

		public static void AddScene(string name, Action builder) => scenes[name] = builder;
		public static void AddResource(string name, Func<Object> builder) => resources[name] = builder;

		internal static Object Load(string name) {
			if (!loaded.TryGetValue(name, out Object asset) && resources.TryGetValue(name, out Func<Object> builder)) {
				assetBuild = true;
				try {
					loaded[name] = asset = builder();
				} finally {
					assetBuild = false;
				}
			}
			return asset;
		}

		/// <summary>A left press at that screen pixel, seen by the next frame.</summary>
		public static void Press(Vector3 pixel) {
			Input.mousePosition = pixel;
			mouseDown = true;
		}
		public static void PressKey(KeyCode key) => keyDown = key;
		/// <summary>A click on a button or toggle, handled by the next frame after its Start calls.</summary>
		public static void Click(UI.Selectable target) => clicked = target;

		/// <summary>Runs frames of 1/30 s for that many seconds of unscaled time, at least one.</summary>
		public static void Wait(float seconds) {
			int frames = Math.Max(1, (int)Math.Round(seconds * 30));
			for (int i = 0; i < frames && !quit; i++) {
				Frame(1f / 30);
			}
		}

		static void Frame(float delta) {
			frameCount++;
			float scaled = delta * Time.timeScale;
			now += scaled;
			List<MonoBehaviour> behaviours = Hierarchy().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in behaviours.Where(Running)) {
				if (!b.started) {
					b.started = true;
					// A Start that returns IEnumerator only has its enumerator created and dropped
					// here, whereas Unity runs it as a coroutine.
					Call(b, "Start", null);
				}
			}
			if (clicked) {
				clicked.Click();
			}
			clicked = null;
			foreach (MonoBehaviour b in behaviours.Where(b => b.started && Running(b))) {
				Call(b, "Update", null);
			}
			foreach (Coroutine c in coroutines.ToList()) {
				if (c.done || !c.owner) {
					coroutines.Remove(c);
				} else if (frameCount > c.frame && now >= c.until - 1e-6 && (c.operation == null || c.operation.isDone)) {
					Step(c);
				}
			}
			DG.Tweening.Core.TweenManager.Update(scaled);
			foreach (var d in doomed.ToList()) {
				if (d.due <= now + 1e-6) {
					doomed.Remove(d);
					DestroyNow(d.obj);
				}
			}
			if (pendingScene != null) {
				LoadScene();
			}
			mouseDown = false;
			keyDown = KeyCode.None;
		}

		static bool Running(MonoBehaviour b) => b && b.enabled && b.enabledCalled && b.gameObject.activeInHierarchy;

		/// <summary>Every object but those kept by DontDestroyOnLoad goes; the builder makes the new scene.</summary>
		static void LoadScene() {
			string name = pendingScene;
			pendingScene = null;
			if (!scenes.TryGetValue(name, out Action builder)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered");
				return;
			}
			foreach (GameObject g in roots.Where(r => !r.kept).ToList()) {
				DestroyNow(g);
			}
			Application.loadedLevelName = name;
			building = true;
			try {
				builder();
			} finally {
				building = false;
			}
			foreach (GameObject g in roots.ToList().Where(r => r.activeSelf)) {
				Wake(g);
			}
			if (pendingOperation != null) {
				pendingOperation.isDone = true;
				pendingOperation = null;
			}
		}

		/// <summary>Active objects in hierarchy order.</summary>
		internal static IEnumerable<GameObject> Hierarchy() => roots.ToList().Where(r => r.activeSelf).SelectMany(Subtree);

		/// <summary>The object and, depth first, its active children.</summary>
		internal static IEnumerable<GameObject> Subtree(GameObject g) {
			yield return g;
			foreach (Transform child in g.transform.children.ToList().Where(c => c.gameObject.active)) {
				foreach (GameObject d in Subtree(child.gameObject)) {
					yield return d;
				}
			}
		}

		internal static void Wake(GameObject g) {
			foreach (MonoBehaviour b in Subtree(g).SelectMany(x => x.components.OfType<MonoBehaviour>()).ToList()) {
				Wake(b);
			}
		}

		internal static void Wake(MonoBehaviour b) {
			if (!b.awoken) {
				b.awoken = true;
				Call(b, "Awake", null);
			}
			if (!b.enabledCalled && b) {
				b.enabledCalled = true;
				Call(b, "OnEnable", null);
			}
		}

		internal static void Sleep(GameObject g) {
			foreach (MonoBehaviour b in Subtree(g).SelectMany(x => x.components.OfType<MonoBehaviour>()).Where(b => b.enabledCalled).ToList()) {
				b.enabledCalled = false;
				Call(b, "OnDisable", null);
			}
		}

		internal static void Destroy(Object obj, float delay) {
			if (obj) {
				doomed.Add((obj, now + delay));
			}
		}

		/// <summary>
		/// Unlike Unity, no OnDisable or OnDestroy runs on anything destroyed here, including the
		/// old scene's objects.
		/// </summary>
		internal static void DestroyNow(Object obj) {
			if (!obj) {
				return;
			}
			if (obj is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			var g = (GameObject)obj;
			if (g.transform.parent != null) {
				g.transform.parent.children.Remove(g.transform);
			} else {
				roots.Remove(g);
			}
			MarkDestroyed(g);
		}

		static void MarkDestroyed(GameObject g) {
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			g.transform.children.ForEach(t => MarkDestroyed(t.gameObject));
		}

		/// <summary>
		/// Copies the object, its children and its components' public fields, pointing references
		/// inside the copied tree at the copies; Awake and OnEnable run on the copy at once.
		/// </summary>
		internal static GameObject Clone(GameObject original, Vector3? position) {
			var map = new Dictionary<Object, Object>();
			bool wasBuilding = building;
			building = true;
			GameObject copy;
			try {
				copy = Copy(original, null, map);
			} finally {
				building = wasBuilding;
			}
			copy.name = original.name + "(Clone)";
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform))) {
				foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
					object v = f.GetValue(pair.Key);
					// Only public fields are copied, and a List or array is shared with the
					// original. Unity's Instantiate also copies private serialized fields and
					// gives the clone its own lists and arrays.
					f.SetValue(pair.Value, v is Object o && map.TryGetValue(o, out Object mapped) ? mapped : v);
				}
			}
			if (position.HasValue) {
				copy.transform.position = position.Value;
			}
			if (!building && copy.activeInHierarchy) {
				Wake(copy);
			}
			return copy;
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var g = new GameObject(source.name) { tag = source.tag, active = source.active };
			if (parent != null) {
				g.transform.parent = parent;
			}
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localScale = source.transform.localScale;
			map[source] = g;
			map[source.transform] = g.transform;
			foreach (Component c in source.components.Where(c => !(c is Transform))) {
				map[c] = g.AddComponent(c.GetType());
			}
			foreach (Transform child in source.transform.children) {
				Copy(child.gameObject, g.transform, map);
			}
			return g;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
			var c = new Coroutine { owner = owner, routine = routine, name = name };
			if (routine != null) {
				coroutines.Add(c);
				Step(c);
			}
			return c;
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name) =>
			coroutines.Where(c => c.owner == owner && c.name == name).ToList().ForEach(c => c.done = true);

		/// <summary>Runs the coroutine to its next yield: null waits a frame, WaitForSeconds scaled time, AsyncOperation the load.</summary>
		static void Step(Coroutine c) {
			try {
				c.done = !c.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogError(e);
				c.done = true;
			}
			object current = c.done ? null : c.routine.Current;
			c.frame = frameCount;
			c.until = current is WaitForSeconds w ? now + w.seconds : 0;
			c.operation = current as AsyncOperation;
		}

		static MethodInfo Method(Type type, string method) {
			if (!methods.TryGetValue((type, method), out MethodInfo m)) {
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(i => i.Name == method && i.GetParameters().Length <= 1);
				}
				methods[(type, method)] = m;
			}
			return m;
		}

		/// <summary>Calls a method of any access with no or one parameter, logging what it throws.</summary>
		internal static object Call(MonoBehaviour target, string method, object arg) {
			MethodInfo m = Method(target.GetType(), method);
			if (m == null) {
				return null;
			}
			try {
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		internal static void Message(IEnumerable<GameObject> targets, string method, SendMessageOptions options) {
			bool taken = false;
			foreach (MonoBehaviour b in targets.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) {
				if (Method(b.GetType(), method) != null) {
					Call(b, method, null);
					taken = true;
				}
			}
			if (!taken && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + method + " has no receiver!");
			}
		}

		/// <summary>Runs host-side wiring the way the engine runs an event: what it throws is logged.</summary>
		internal static void Run(Action action) {
			try {
				action();
			} catch (Exception e) {
				Debug.LogError(e);
			}
		}
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// This stub always reports Android and a LAN connection, whereas Unity reports the real
		/// platform and network.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static void LoadLevel(string name) => Engine.pendingScene = name;
		public static AsyncOperation LoadLevelAsync(string name) {
			LoadLevel(name);
			return Engine.pendingOperation = new AsyncOperation();
		}
		public static void OpenURL(string url) => Debug.Log("open URL: " + url);
		public static void Quit() => Engine.quit = true;
	}

	public static class Resources {
		public static Object Load(string path) => Engine.Load(path);
		public static Object Load(string path, Type type) {
			Object asset = Engine.Load(path);
			return type.IsInstanceOfType(asset) ? asset : null;
		}
	}

	public static class Time {
		public static float timeScale = 1;
	}

	public static class Input {
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only the left button can be down in this stub, whereas Unity also reports right and
		/// middle presses.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouseDown;
		public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == Engine.keyDown;
	}

	public static class Screen {
		/// <summary>
		/// These are settable in this stub, whereas Unity's Screen.width and height are read-only
		/// and give the window's size.
		/// </summary>
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 960;
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class AsyncOperation {
		public bool isDone { get; internal set; }
	}

	/// <summary>
	/// This stub has only these two keys, whereas Unity's KeyCode lists every key.
	/// </summary>
	public enum KeyCode { None, Escape }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum RuntimePlatform { Android, IPhonePlayer, WP8Player }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
}
