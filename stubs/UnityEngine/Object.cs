// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject and the life-cycle messages the engine sends them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		internal bool destroyed;
		internal Func<GameObject> builder;	// set on a registered prefab
		public string name { get; set; } = string.Empty;

		public int GetInstanceID() { return id; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		/// <summary>
		/// Destruction takes effect at once here, while Unity defers the actual destruction to the
		/// end of the current frame.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o == null) return;
			if (o is GameObject go) go.DestroyTree();
			else if (o is Transform t) t.gameObject.DestroyTree();
			else if (o is Component c) c.gameObject.RemoveComponent(c);
			else o.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		/// <summary>A registered prefab is built afresh by its builder and named "name(Clone)".</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			// Unlike Unity, which can clone any object, including ones already in the scene, this
			// throws unless the source is a registered prefab.
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null || source.builder == null)
				throw new NotSupportedException("Only registered prefabs can be instantiated: " + original?.name);
			GameObject copy = Engine.Build(source.builder);
			copy.name = source.name + "(Clone)";
			if (original is GameObject) return copy as T;
			return copy.GetComponent(original.GetType()) as T;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, enabledState;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		internal virtual bool IsEnabled { get { return true; } }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set { if (_enabled == value) return; _enabled = value; if (go != null) go.RefreshTree(); }
		}
		internal override bool IsEnabled { get { return _enabled; } }
		public bool isActiveAndEnabled { get { return go != null && go.activeInHierarchy && _enabled && !destroyed; } }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal float wakeTime;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, null, routine); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			return Engine.StartCoroutine(this, methodName, (IEnumerator)m.Invoke(this, args));
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		bool _activeSelf = true;
		/// <summary>
		/// Any string is taken as a tag here, while Unity throws when the tag is not defined.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			Engine.roots.Add(this);
			Engine.Created(this);
		}
		// A prefab entry in the registry: never in the scene, built by Instantiate.
		internal GameObject(string name, Func<GameObject> build)
		{
			this.name = name;
			builder = build;
			_activeSelf = false;
			transform = new Transform();
			transform.go = this;
		}

		public bool activeSelf { get { return _activeSelf && !destroyed; } }
		public bool activeInHierarchy
		{
			get { return activeSelf && builder == null && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			_activeSelf = value;
			RefreshTree();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.go = this;
			c.name = name;
			components.Add(c);
			Engine.components.Add(c);
			if (!Engine.building) Engine.Refresh(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T t && !c.destroyed) return t;
			return null;
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>
		/// Inactive objects are walked too, for this and GetComponentInChildren, while Unity's
		/// default overloads skip inactive children.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (GameObject g in Engine.Walk(this, false))
				foreach (Component c in g.components) if (c is T t && !c.destroyed) list.Add(t);
			return list.ToArray();
		}

		/// <summary>Calls the method on every component of this object that has it.</summary>
		public void SendMessage(string method, object arg = null)
		{
			// A method that no component has is skipped silently, while Unity's default
			// SendMessage logs an error in that case.
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray())
				if (!c.destroyed) Engine.Call(c, method, arg);
		}

		internal void RefreshTree()
		{
			if (Engine.building) return;
			foreach (GameObject g in Engine.Walk(this, false))
				foreach (Component c in g.components.ToArray()) Engine.Refresh(c);
		}

		internal void RemoveComponent(Component c)
		{
			// Only OnDisable is sent, and OnDestroy is never called on a removed component, unlike
			// in Unity.
			if (c.enabledState) { c.enabledState = false; Engine.Call(c, "OnDisable"); }
			c.destroyed = true;
			components.Remove(c);
			Engine.components.Remove(c);
			if (c is MonoBehaviour mb) Engine.StopCoroutines(mb, null);
		}

		internal void DestroyTree()
		{
			if (destroyed) return;
			SetActive(false);
			foreach (GameObject g in Engine.Walk(this, false))
			{
				foreach (Component c in g.components.ToArray()) g.RemoveComponent(c);
				g.destroyed = true;
			}
			transform.SetParent(null, false);
			Engine.roots.Remove(this);
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// Both types are ignored, so AddComponent here never adds the required components the way
		/// Unity does.
		/// </summary>
		public RequireComponent(Type a, Type b = null) { }
	}
}
