// Stand-in for the Unity engine's player loop, asset registry and scene loading. Not a Unity API:
// the host and the tests drive the game through it (one Frame call is one rendered frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FixedStep = 0.02f;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static bool building;
		static List<GameObject> created = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string pendingLevel;
		static float fixedTime;
		static bool prevHeld;
		static GameObject pressed;

		public static bool QuitRequested { get; private set; }
		public static string LoadedLevel { get; private set; }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string path, Func<GameObject> build) { assets[path] = new GameObject(path.Substring(path.LastIndexOf('/') + 1), build); }
		public static void RegisterAsset(string name, Object asset) { asset.name = name; assets[name] = asset; }
		internal static Object Asset(string name) { return assets.TryGetValue(name, out Object o) ? o : null; }

		/// <summary>Replaces every root object but the DontDestroyOnLoad ones with the named scene.</summary>
		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("No scene registered as " + name);
			foreach (GameObject go in roots.ToArray()) if (!go.keepOnLoad) go.DestroyTree();
			LoadedLevel = name;
			Build(() => { build(); return null; });
		}

		/// <summary>Runs a builder with the life cycle held back, then wakes what it made.</summary>
		internal static GameObject Build(Func<GameObject> builder)
		{
			bool outer = !building;
			List<GameObject> before = created;
			if (outer) created = new List<GameObject>();
			building = true;
			GameObject result;
			try { result = builder(); }
			finally { if (outer) building = false; }
			if (outer)
			{
				List<GameObject> made = created;
				created = before;
				foreach (GameObject g in made)
					foreach (Component c in g.components.ToArray()) Refresh(c);
			}
			return result;
		}
		internal static void Created(GameObject go) { if (building) created.Add(go); }

		internal static IEnumerable<GameObject> Walk(GameObject go, bool activeOnly)
		{
			if (activeOnly && !go.activeSelf) yield break;
			yield return go;
			foreach (Transform c in go.transform.children.ToArray())
				foreach (GameObject g in Walk(c.gameObject, activeOnly)) yield return g;
		}

		/// <summary>Every active object, in hierarchy order.</summary>
		public static IEnumerable<GameObject> ActiveObjects()
		{
			foreach (GameObject r in roots.ToArray())
				foreach (GameObject g in Walk(r, true)) yield return g;
		}

		/// <summary>The instance method a message of that name reaches, with at most one parameter.</summary>
		public static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			methods[(type, name)] = found;
			return found;
		}

		internal static void Call(Component c, string method, object arg = null)
		{
			if (!(c is MonoBehaviour)) return;
			MethodInfo m = FindMethod(c.GetType(), method);
			if (m == null) return;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
			m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		/// <summary>Awake once when first active, OnEnable/OnDisable on each change, as Unity does.</summary>
		internal static void Refresh(Component c)
		{
			if (c.destroyed || c.go == null) return;
			bool active = c.go.activeInHierarchy;
			if (active && !c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
				if (c.destroyed) return;
			}
			bool want = c.go.activeInHierarchy && c.IsEnabled;
			if (want && !c.enabledState) { c.enabledState = true; Call(c, "OnEnable"); }
			else if (!want && c.enabledState) { c.enabledState = false; Call(c, "OnDisable"); }
			if (!c.go.activeInHierarchy && c is MonoBehaviour mb) StopCoroutines(mb, null);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string name, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, name = name, routine = routine };
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (!co.routine.MoveNext()) { co.done = true; return; }
			co.wakeTime = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : -1f;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner && (name == null || co.name == name)) co.done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay) { invokes.Add((owner, method, Time.time + delay)); }

		public static IEnumerable<T> All<T>() where T : Component
		{
			return components.OfType<T>().Where(c => !c.destroyed && c.go.activeInHierarchy && c.IsEnabled).ToArray();
		}

		/// <summary>
		/// One frame of dt seconds: input, fixed steps (FixedUpdate then physics), Update,
		/// coroutines and invokes, tweens, then a pending level load.
		/// </summary>
		public static void Frame(float dt)
		{
			// smoothDeltaTime is set to the raw frame dt here, while Unity's is an average
			// smoothed over recent frames.
			Time.deltaTime = Time.smoothDeltaTime = dt;
			Time.time += dt;
			ProcessPointer();
			StartNew();
			fixedTime += dt;
			while (fixedTime >= FixedStep - 1e-6f)
			{
				fixedTime -= FixedStep;
				Time.deltaTime = FixedStep;
				foreach (MonoBehaviour mb in All<MonoBehaviour>()) if (mb.started) Call(mb, "FixedUpdate");
				Physics2D.Step(FixedStep);
			}
			Time.deltaTime = dt;
			StartNew();
			// Unlike Unity, this loop never sends LateUpdate, so a LateUpdate method is never
			// called.
			foreach (MonoBehaviour mb in All<MonoBehaviour>()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (Time.time + 1e-5f < co.wakeTime) continue;
				Step(co);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (var inv in invokes.Where(i => i.time <= Time.time + 1e-5f).ToArray())
			{
				invokes.Remove(inv);
				if (!inv.owner.destroyed) Call(inv.owner, inv.method);
			}
			Holoville.HOTween.HOTween.Update(dt);
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadScene(level); }
			Input.EndFrame();
		}

		static void StartNew()
		{
			foreach (MonoBehaviour mb in All<MonoBehaviour>())
				if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
		}

		/// <summary>OnMouseDown/Drag/Up/UpAsButton to the object whose 2D collider is under the pointer.</summary>
		static void ProcessPointer()
		{
			bool held = Input.GetMouseButton(0);
			GameObject hit = null;
			Camera cam = Camera.main;
			if (cam != null)
			{
				Vector2 world = cam.ScreenToWorldPoint(Input.mousePosition);
				Collider2D top = All<Collider2D>().Where(c => c.OverlapPoint(world)).OrderBy(c => c.transform.position.z).FirstOrDefault();
				hit = top?.gameObject;
			}
			if (held && !prevHeld) { pressed = hit; pressed?.SendMessage("OnMouseDown"); }
			else if (held && pressed != null) pressed.SendMessage("OnMouseDrag");
			else if (!held && prevHeld && pressed != null)
			{
				GameObject p = pressed;
				pressed = null;
				p.SendMessage("OnMouseUp");
				if (hit == p) p.SendMessage("OnMouseUpAsButton");
			}
			prevHeld = held;
		}

		internal static void RequestLoad(string name) { pendingLevel = name; }
		internal static void RequestQuit() { QuitRequested = true; PlayerPrefs.Save(); }

		/// <summary>Drops every object, asset, scene, tween and saved-preference cache.</summary>
		public static void Reset()
		{
			foreach (GameObject go in roots.ToArray()) go.DestroyTree();
			foreach (Object o in assets.Values) { if (o is GameObject g) g.DestroyTree(); o.destroyed = true; }
			roots.Clear(); components.Clear(); assets.Clear(); scenes.Clear();
			coroutines.Clear(); invokes.Clear();
			Holoville.HOTween.HOTween.KillAll();
			pendingLevel = null; pressed = null; prevHeld = false; QuitRequested = false; LoadedLevel = null;
			fixedTime = 0f; Time.time = 0f;
			Input.Clear();
			PlayerPrefs.Unload();
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
	}

	/// <summary>
	/// Only these keys exist in this stub; Unity's KeyCode has many more, such as arrows and
	/// digits.
	/// </summary>
	public enum KeyCode { None, Escape, Space, Return, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static bool held;
		public static bool multiTouchEnabled { get; set; }
		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// The button index is ignored, so every button reads as the one pointer state, unlike
		/// Unity, which tracks each button apart.
		/// </summary>
		public static bool GetMouseButton(int button) { return held; }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		/// <summary>Host side: where the pointer is, in screen pixels, and whether it is pressed.</summary>
		public static void SetPointer(Vector3 screen, bool pressed) { mousePosition = screen; held = pressed; }
		/// <summary>Host side: a key that reads as pressed during the next frame.</summary>
		public static void PressKey(KeyCode key) { down.Add(key); }
		internal static void EndFrame() { down.Clear(); }
		internal static void Clear() { down.Clear(); held = false; mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280 pixels in this stub, whereas Unity reports the real screen or
		/// window size.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static bool fullScreen { get; set; }
	}

	public class AsyncOperation { }

	public static class Application
	{
		public static int targetFrameRate { get; set; }
		/// <summary>The registered scene replaces the loaded one at the end of the frame.</summary>
		public static AsyncOperation LoadLevelAsync(string name) { Engine.RequestLoad(name); return new AsyncOperation(); }
		public static void Quit() { Engine.RequestQuit(); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.Asset(path); }
		public static Object Load(string path, Type type)
		{
			Object o = Engine.Asset(path);
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}
}
