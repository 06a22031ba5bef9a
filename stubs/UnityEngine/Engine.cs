// Stand-in for the Unity engine's player loop, scenes and resources, so the game's scripts run without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// The engine side, driven by a host or a test: scenes and resources are registered as code that
	/// builds them, and each Step runs one frame of the script life cycle.
	/// </summary>
	public static class Engine {
		internal sealed class Pending {
			public MonoBehaviour target;
			public string method;
			public double due;
		}

		sealed class Scene {
			public string name;
			public Action build;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool assetMode;
		internal static int frame;
		static double time;
		static int batchDepth;
		static int pendingLevel = -1;
		static readonly List<MonoBehaviour> batch = new List<MonoBehaviour>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<int, Scene> scenes = new Dictionary<int, Scene>();
		static readonly Dictionary<string, Func<Object>> makers = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<Object, Func<Object>> assetMakers = new Dictionary<Object, Func<Object>>(ReferenceEqualityComparer.Instance);
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		/// <summary>Application.Quit was called.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>What Application.platform returns.</summary>
		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.LinuxPlayer;

		/// <summary>build() creates the scene's objects; their Awake and OnEnable run once all exist.</summary>
		public static void RegisterScene(int buildIndex, string name, Action build) {
			scenes[buildIndex] = new Scene { name = name, build = build };
		}

		/// <summary>create() returns a fresh asset: a root GameObject (with children), an AudioClip, a Sprite or a Texture2D.</summary>
		public static void RegisterResource(string path, Func<Object> create) {
			makers[path] = create;
			assets.Remove(path);
		}

		/// <summary>Loads a scene now, without OnLevelWasLoaded (as for the first scene of a player).</summary>
		public static void LoadScene(int buildIndex) {
			Load(buildIndex, false);
			EndOfFrame();
		}

		/// <summary>
		/// One frame: Start (for scripts not started yet), Update, due Invokes, coroutines, LateUpdate,
		/// OnGUI, then the frame's destroys and a pending level load; then the frame's input is cleared.
		/// </summary>
		public static void Step(float deltaTime) {
			frame++;
			Time.unscaledDeltaTime = deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			time += Time.deltaTime;
			for (int round = 0; round < 100; round++) {
				MonoBehaviour[] waiting = scripts.Where(s => s.isOn && !s.started).ToArray();
				if (waiting.Length == 0) {
					break;
				}
				foreach (MonoBehaviour s in waiting) {
					if (s.isOn && !s.started) {
						s.started = true;
						Call(s, "Start");
					}
				}
			}
			Each("Update");
			foreach (Pending p in invokes.Where(p => p.due <= time + 1e-4).OrderBy(p => p.due).ToArray()) {
				if (invokes.Remove(p) && !p.target.destroyed) {
					Call(p.target, p.method);
				}
			}
			foreach (Coroutine c in coroutines.ToArray()) {
				if (!coroutines.Contains(c) || c.frame == frame) {
					continue;
				}
				c.frame = frame;
				bool more = false;
				if (!c.owner.destroyed && c.owner.gameObject.activeInHierarchy) {
					try {
						more = c.routine.MoveNext();
					} catch (Exception e) {
						Report(e);
					}
				}
				if (!more) {
					coroutines.Remove(c);
				}
			}
			Each("LateUpdate");
			Each("OnGUI");
			EndOfFrame();
			Input.Clear();
		}

		/// <summary>GetKeyDown and GetKey are true for this key during the next frame only.</summary>
		public static void PressKey(KeyCode key) {
			Input.keys.Add(key);
		}

		/// <summary>The mouse stays where it is put; fire1Down presses Fire1 for the next frame only.</summary>
		public static void SetMouse(Vector3 screenPosition, bool fire1Down) {
			Input.mousePosition = screenPosition;
			Input.fire1 |= fire1Down;
			Input.fire1Down |= fire1Down;
		}

		/// <summary>
		/// One touch for the next frame only. As in the engine, a touch also moves the mouse there and
		/// holds Fire1 (pressed on Began, released on Ended).
		/// </summary>
		public static void AddTouch(Vector2 screenPosition, TouchPhase phase) {
			Input.touches.Add(new Touch { position = screenPosition, phase = phase });
			Input.mousePosition = screenPosition;
			Input.fire1 |= phase != TouchPhase.Ended;
			Input.fire1Down |= phase == TouchPhase.Began;
		}

		/// <summary>Calls the method on every script of an active object (disabled scripts too).</summary>
		public static void SendMessageToAll(string methodName, object value) {
			foreach (MonoBehaviour s in scripts.ToArray()) {
				if (s.awake && !s.destroyed && s.gameObject.activeInHierarchy) {
					Call(s, methodName, value, true);
				}
			}
		}

		/// <summary>Every live GameObject, active or not.</summary>
		public static List<GameObject> LiveObjects() {
			return new List<GameObject>(objects);
		}

		/// <summary>
		/// Forgets all objects (they now count as destroyed), scenes, resources, input, time, the quit
		/// flag and the PlayerPrefs read so far (the file is read again).
		/// </summary>
		public static void Reset() {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) {
					c.destroyed = true;
				}
			}
			objects.Clear();
			scripts.Clear();
			invokes.Clear();
			coroutines.Clear();
			batch.Clear();
			toDestroy.Clear();
			scenes.Clear();
			makers.Clear();
			assets.Clear();
			assetMakers.Clear();
			assetMode = false;
			batchDepth = 0;
			pendingLevel = -1;
			frame = 0;
			time = 0;
			Time.Reset();
			Input.Clear();
			Input.mousePosition = Vector3.zero;
			Screen.width = 1024;
			Screen.height = 768;
			Screen.showCursor = true;
			PlayerPrefs.FilePath = PlayerPrefs.FilePath;
			Application.loadedLevelName = "";
			QuitRequested = false;
			Platform = RuntimePlatform.LinuxPlayer;
		}

		static void Each(string message) {
			foreach (MonoBehaviour s in scripts.ToArray()) {
				if (s.isOn && s.started) {
					Call(s, message);
				}
			}
		}

		/// <summary>Destroys what Destroy asked for, then runs a pending level load, until nothing is left.</summary>
		static void EndOfFrame() {
			for (int round = 0; round < 1000; round++) {
				if (toDestroy.Count > 0) {
					Object[] list = toDestroy.ToArray();
					toDestroy.Clear();
					foreach (Object o in list) {
						DestroyNow(o);
					}
				} else if (pendingLevel >= 0) {
					int level = pendingLevel;
					pendingLevel = -1;
					Load(level, true);
				} else {
					break;
				}
			}
		}

		internal static void RequestLevel(int buildIndex) {
			if (scenes.ContainsKey(buildIndex)) {
				pendingLevel = buildIndex;
			} else {
				Debug.LogError("Level " + buildIndex + " is not registered");
			}
		}

		internal static int SceneIndex(string name) {
			foreach (KeyValuePair<int, Scene> scene in scenes) {
				if (scene.Value.name == name) {
					return scene.Key;
				}
			}
			return -1;
		}

		/// <summary>Destroys every root not kept by DontDestroyOnLoad, then builds the scene as one batch.</summary>
		static void Load(int buildIndex, bool notify) {
			Scene scene;
			if (!scenes.TryGetValue(buildIndex, out scene)) {
				Debug.LogError("Level " + buildIndex + " is not registered");
				return;
			}
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.parentTransform == null && !go.kept) {
					DestroyNow(go);
				}
			}
			Application.loadedLevelName = scene.name;
			Batch(() => {
				scene.build();
				return null;
			});
			if (notify) {
				SendMessageToAll("OnLevelWasLoaded", buildIndex);
			}
		}

		/// <summary>Objects made inside get their Awake and OnEnable only once the whole batch exists.</summary>
		static Object Batch(Func<Object> make) {
			bool wasAsset = assetMode;
			assetMode = false;
			batchDepth++;
			Object made;
			try {
				made = make();
			} finally {
				assetMode = wasAsset;
				batchDepth--;
			}
			if (batchDepth == 0) {
				MonoBehaviour[] list = batch.ToArray();
				batch.Clear();
				foreach (MonoBehaviour s in list) {
					s.queued = false;
					UpdateScript(s);
				}
			}
			return made;
		}

		internal static Object LoadResource(string path, Type type) {
			Object asset;
			if (!assets.TryGetValue(path, out asset)) {
				Func<Object> make;
				if (!makers.TryGetValue(path, out make)) {
					return null;
				}
				bool wasAsset = assetMode;
				assetMode = true;
				try {
					asset = make();
				} finally {
					assetMode = wasAsset;
				}
				assets[path] = asset;
				assetMakers[asset] = make;
			}
			return type == null || type.IsInstanceOfType(asset) ? asset : null;
		}

		internal static Object Instantiate(Object original) {
			if (Object.Dead(original)) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Func<Object> make;
			if (!assetMakers.TryGetValue(original, out make)) {
				throw new NotSupportedException("Only resources from Resources.Load can be instantiated here.");
			}
			return Batch(() => {
				Object made = make();
				if (made is GameObject) {
					made.name = original.name + "(Clone)";
				}
				return made;
			});
		}

		internal static void Destroy(Object obj, bool now) {
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (Object.Dead(obj) || go == null || go.isAsset || obj is Transform) {
				return;
			}
			if (now) {
				DestroyNow(obj);
			} else {
				toDestroy.Add(obj);
			}
		}

		/// <summary>OnDisable then OnDestroy for the scripts concerned (children included), then they are gone.</summary>
		static void DestroyNow(Object obj) {
			if (obj.destroyed) {
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			List<Component> parts = new List<Component>();
			if (obj is GameObject go) {
				Collect(go, tree);
				foreach (GameObject g in tree) {
					parts.AddRange(g.components);
				}
			} else {
				parts.Add((Component)obj);
			}
			foreach (Component c in parts) {
				if (c is MonoBehaviour s && s.isOn && !s.destroyed) {
					s.isOn = false;
					Call(s, "OnDisable");
				}
			}
			foreach (Component c in parts) {
				if (c is MonoBehaviour s && s.awake && !s.destroyed) {
					Call(s, "OnDestroy");
				}
			}
			foreach (Component c in parts) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour s) {
					s.isOn = false;
					scripts.Remove(s);
				}
			}
			if (obj is GameObject root) {
				root.transform.parentTransform?.children.Remove(root.transform);
				foreach (GameObject g in tree) {
					g.destroyed = true;
					objects.Remove(g);
				}
			}
		}

		static void Collect(GameObject go, List<GameObject> list) {
			list.Add(go);
			foreach (Transform child in go.transform.children) {
				Collect(child.gameObject, list);
			}
		}

		/// <summary>Brings every script under the object up to date after an active or parent change.</summary>
		internal static void UpdateTree(GameObject go) {
			if (go.isAsset || go.destroyed) {
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			Collect(go, tree);
			foreach (GameObject g in tree) {
				foreach (Component c in g.components.ToArray()) {
					if (c is MonoBehaviour s) {
						UpdateScript(s);
					}
				}
			}
		}

		/// <summary>Awake once the script is on an active object (after its batch), then OnEnable/OnDisable as its state changes.</summary>
		internal static void UpdateScript(MonoBehaviour s) {
			if (s.destroyed || s.gameObject.isAsset) {
				return;
			}
			bool active = s.gameObject.activeInHierarchy;
			if (!s.awake) {
				if (!active) {
					return;
				}
				if (batchDepth > 0) {
					if (!s.queued) {
						s.queued = true;
						batch.Add(s);
					}
					return;
				}
				s.awake = true;
				Call(s, "Awake");
				if (s.destroyed) {
					return;
				}
				active = s.gameObject.activeInHierarchy;
			}
			bool on = active && s.enabled;
			if (on != s.isOn) {
				s.isOn = on;
				Call(s, on ? "OnEnable" : "OnDisable");
			}
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float delay) {
			invokes.Add(new Pending { target = target, method = method, due = time + delay });
		}

		/// <summary>
		/// Calls a method by name (public or private, declared here or in a base class). An error in it
		/// is printed and the frame goes on, as the engine does.
		/// </summary>
		internal static bool Call(Object target, string name, object value = null, bool hasValue = false) {
			MethodInfo method = FindMethod(target.GetType(), name, hasValue);
			if (method == null) {
				return false;
			}
			try {
				object result = method.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : null);
				if (result is IEnumerator routine && target is MonoBehaviour script) {
					script.StartCoroutine(routine);
				}
			} catch (Exception e) {
				Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
			}
			return true;
		}

		/// <summary>Prints "error: Type: message" and where, to standard output.</summary>
		static void Report(Exception e) {
			string where = e.StackTrace == null ? "" : " " + e.StackTrace.Split('\n')[0].Trim();
			Console.Out.WriteLine("error: " + e.GetType().Name + ": " + e.Message + where);
		}

		static MethodInfo FindMethod(Type type, string name, bool hasValue) {
			MethodInfo found;
			if (methods.TryGetValue((type, name, hasValue), out found)) {
				return found;
			}
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length == (hasValue ? 1 : 0)) {
						found = m;
						break;
					}
				}
			}
			if (found == null && hasValue) {
				found = FindMethod(type, name, false);
			}
			methods[(type, name, hasValue)] = found;
			return found;
		}
	}
}
