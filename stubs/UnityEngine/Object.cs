// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour). Unity is the host and is not rebuilt: this is a plain version that lets the game's
// scripts run on .NET. A destroyed object compares equal to null; Instantiate copies a hierarchy as
// Unity's serialiser does; Awake/Start/Update are found by name. Engine.Step is the frame loop.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		string object_name;
		internal bool destroyed;

		public virtual string name { get { return object_name ?? ""; } set { object_name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Serializer.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Serializer.Instantiate(original, position, rotation); }

		/// <summary>Destroys at the end of the frame, or t seconds later.</summary>
		public static void Destroy(Object obj, float t = 0)
		{
			if (obj) Engine.destroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
	}

	public partial class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active_self = true;
		/// <summary>
		/// Any string can be set as a tag here. Unity rejects a tag that is not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.objects.Add(this);
			Transform t = new Transform();
			t.go = this;
			this.components.Add(t);
			foreach (Type c in components) AddComponent(c);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active_self; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent_t)
					if (!t.go.active_self) return false;
				return !destroyed;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		/// <summary>
		/// Only the flag changes here, and behaviours that become active get Awake. Unlike Unity,
		/// no OnEnable or OnDisable is called.
		/// </summary>
		public void SetActive(bool value)
		{
			active_self = value;
			Engine.AwakeTree(this);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Serializer.FillNulls(c);
			if (activeInHierarchy) Engine.Awake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}
		/// <summary>
		/// The walk here also returns components on inactive objects. Unity's default
		/// GetComponentInParent looks only at active ones.
		/// </summary>
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transform; t != null; t = t.parent_t)
			{
				Component c = t.go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			List<T> found = new List<T>();
			Collect(transform, found, includeInactive);
			return found.ToArray();
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> found = new List<Component>();
			Collect(transform, found, includeInactive);
			return found.FindAll(c => type.IsInstanceOfType(c)).ToArray();
		}
		static void Collect<T>(Transform t, List<T> found, bool includeInactive) where T : Component
		{
			if (!includeInactive && !t.go.activeInHierarchy) return;
			foreach (Component c in t.go.components) if (c is T tc && !c.destroyed) found.Add(tc);
			foreach (Transform child in t.children) Collect(child, found, includeInactive);
		}

		/// <summary>Calls the named method on every behaviour of an active object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			// A method name that no behaviour has is skipped silently here. Unity's default
			// RequireReceiver option logs an error instead.
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed) Engine.Call(mb, methodName, value, value != null);
		}

		/// <summary>The first active object with that name.</summary>
		public static GameObject Find(string name)
		{
			// A name containing '/' is matched here as a plain name. Unity reads it as a path
			// through the hierarchy.
			foreach (GameObject g in Engine.objects) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
	}

	public partial class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go != null ? go.transform : null; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public Component GetComponentInParent(Type type) { return go.GetComponentInParent(type); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return go.GetComponentsInChildren(type, includeInactive); }
		public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
	}

	public partial class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field, so turning it on or off calls neither OnEnable nor OnDisable,
		/// unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>Calls the named method after that many seconds, if the object still exists and is active.</summary>
		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { time = Time.time + time, target = this, method = methodName, order = Engine.invoke_order++ });
		}
	}

	/// <summary>The host's frame loop: the example and the tests call Step once a frame.</summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static long invoke_order;

		internal class Invocation { public float time; public MonoBehaviour target; public string method; public long order; }

		/// <summary>Empties the scene and the host's state.</summary>
		public static void Reset()
		{
			objects.Clear(); destroys.Clear(); invokes.Clear();
			Time.time = 0; Time.deltaTime = 0;
			Input.released.Clear(); Input.pending.Clear();
			Camera.current = null; Event.current = new Event();
			Screen.width = 1024; Screen.height = 768;
			PlayerPrefs.DeleteAll();
		}

		/// <summary>One frame: pending Starts, every Update, due Invokes, due destroys.</summary>
		public static void Step(float seconds)
		{
			Time.deltaTime = seconds;
			Time.time += seconds;
			Input.released.Clear();
			Input.released.UnionWith(Input.pending);
			Input.pending.Clear();

			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour mb in live)
				if (!mb.started && Runs(mb))
				{
					mb.started = true;
					Serializer.FillNulls(mb);
					Call(mb, "Start", null, false);
				}
			foreach (MonoBehaviour mb in live)
				if (mb.started && Runs(mb)) Call(mb, "Update", null, false);

			while (true)
			{
				Invocation next = null;
				foreach (Invocation i in invokes)
					if (i.time <= Time.time + 1e-5f && (next == null || i.time < next.time || (i.time == next.time && i.order < next.order))) next = i;
				if (next == null) break;
				invokes.Remove(next);
				if (next.target && next.target.go.activeInHierarchy) Call(next.target, next.method, null, false);
			}

			List<KeyValuePair<float, Object>> due = destroys.FindAll(d => d.Key <= Time.time + 1e-5f);
			destroys.RemoveAll(d => d.Key <= Time.time + 1e-5f);
			foreach (KeyValuePair<float, Object> d in due) DestroyNow(d.Value);
		}

		static bool Runs(MonoBehaviour mb) { return mb && mb.enabled && mb.go.activeInHierarchy; }

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.components) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) list.Add(mb);
			return list;
		}

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour mb && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null, false);
			}
		}

		internal static void AwakeTree(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray()) Awake(c);
			foreach (Transform child in g.transform.children.ToArray()) AwakeTree(child.go);
		}

		/// <summary>
		/// Destroying a Transform here destroys its whole GameObject. Unity refuses to destroy a
		/// Transform and logs an error instead.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.go);
				if (g.transform.parent_t != null) g.transform.parent_t.children.Remove(g.transform);
				foreach (Component c in g.components) c.destroyed = true;
				objects.Remove(g);
				g.destroyed = true;
			}
			else if (obj is Transform t) DestroyNow(t.go);
			else if (obj is Component c)
			{
				c.go.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static void Call(MonoBehaviour mb, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, withArg ? 1 : 0);
			if (m == null && withArg) m = FindMethod(mb.GetType(), name, 0);
			if (m == null) return;
			object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
			try { m.Invoke(mb, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			var key = (type, name, parameters);
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameters) { found = m; break; }
			methods[key] = found;
			return found;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes())
					if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) return t;
			throw new ArgumentException("No component type named " + name);
		}
	}
}
