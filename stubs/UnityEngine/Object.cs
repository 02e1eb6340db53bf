// Stand-in for UnityEngine's object model: Object (fake null, Instantiate, Destroy), GameObject, Component,
// Behaviour and MonoBehaviour (messages, Invoke, coroutines). The frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }

	public class Object
	{
		string nameValue = string.Empty;
		internal bool destroyed;
		internal int id = ++lastId;
		static int lastId;
		public virtual string name { get { return nameValue; } set { nameValue = value; } }

		public static bool operator == (Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return o != null; }
		public override bool Equals (object o) { return o is Object ? this == (Object)o : base.Equals(o); }
		public override int GetHashCode () { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString () { return name; }

		internal Object ShallowCopy () { Object o = (Object)MemberwiseClone(); o.destroyed = false; o.id = ++lastId; return o; }
		internal virtual Object CloneAsset () { return ShallowCopy(); }

		public static Object Instantiate (Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
		public static T Instantiate<T> (T original) where T : Object { return (T)Cloner.Clone(original, null, null); }
		public static void Destroy (Object obj) { Host.Destroy(obj, 0); }
		public static void Destroy (Object obj, float t) { Host.Destroy(obj, t); }
		public static void DontDestroyOnLoad (Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Here a child object marks its root to survive scene loads. Unity instead warns and
			// ignores DontDestroyOnLoad unless the object is a root or a component on one.
			if (go) go.transform.root.gameObject.dontDestroy = true;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool activeSelfValue = true, dontDestroy, prefab;
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get { return activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		internal bool IsPrefab { get { return transform.root.gameObject.prefab; } }
		internal bool InScene { get { return !destroyed && !IsPrefab; } }

		public void SetActive (bool value)
		{
			if (value == activeSelfValue) return;
			bool before = activeInHierarchy;
			activeSelfValue = value;
			if (!IsPrefab && before != activeInHierarchy) Host.ActiveChanged(this, !before);
		}

		public bool CompareTag (string t) { return tag == t; }

		public T GetComponent<T> () where T : class
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return c as T;
			return null;
		}
		public T[] GetComponents<T> () where T : class
		{
			List<T> found = new List<T>();
			foreach (Component c in components) if (c is T && !c.destroyed) found.Add(c as T);
			return found.ToArray();
		}
		public Component GetComponent (Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T();
			AttachComponent(c);
			if (!Host.building && InScene && activeInHierarchy && c is MonoBehaviour) Host.Wake((MonoBehaviour)(object)c);
			return c;
		}
		internal void AttachComponent (Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) Host.behaviours.Add((MonoBehaviour)c);
			if (c is Collider) Host.colliders.Add((Collider)c);
		}

		public void SendMessage (string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage (string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy) {
				foreach (Component c in components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed && Messages.Call(mb, methodName, value)) received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find (string name)
		{
			// Only an exact name match is tried here, while Unity's Find also accepts a
			// slash-separated path through parents.
			foreach (GameObject g in Host.SceneObjects()) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in Host.SceneObjects()) if (g.tag == tag && g.activeInHierarchy) found.Add(g);
			return found.ToArray();
		}
		public static GameObject FindGameObjectWithTag (string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T>(); }
		public bool CompareTag (string t) { return gameObject.CompareTag(t); }
		public void SendMessage (string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage (string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage (string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			set {
				if (value == enabledValue) return;
				enabledValue = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && !destroyed && gameObject.InScene && gameObject.activeInHierarchy && mb.awoken)
					Messages.Call(mb, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal float resumeAt;
		internal bool finished;
		internal int frame;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke (string methodName, float time) { Host.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke () { Host.CancelInvoke(this, null); }
		public void CancelInvoke (string methodName) { Host.CancelInvoke(this, methodName); }
		public bool IsInvoking (string methodName) { return Host.IsInvoking(this, methodName); }

		public Coroutine StartCoroutine (string methodName)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, 0);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = this };
			Host.StepCoroutine(c);
			if (!c.finished) Host.coroutines.Add(c);
			return c;
		}
	}

	// Calls a script's method by name, with any access, as the engine does for messages and events.
	internal static class Messages
	{
		static Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods (Type type, string name)
		{
			MethodInfo[] found;
			if (cache.TryGetValue((type, name), out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
			found = list.ToArray();
			cache[(type, name)] = found;
			return found;
		}

		internal static MethodInfo Find (Type type, string name, int parameters)
		{
			foreach (MethodInfo m in Methods(type, name)) if (m.GetParameters().Length == parameters) return m;
			return null;
		}

		// Calls the method; false when the behaviour has none of that name.
		internal static bool Call (MonoBehaviour target, string name, object value)
		{
			MethodInfo[] methods = Methods(target.GetType(), name);
			if (methods.Length == 0) return false;
			MethodInfo method = methods[0];
			if (value != null) foreach (MethodInfo m in methods) if (m.GetParameters().Length == 1) { method = m; break; }
			ParameterInfo[] ps = method.GetParameters();
			object[] args = null;
			if (ps.Length == 1) {
				Type pt = ps[0].ParameterType;
				object arg = value;
				if (arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible && typeof(IConvertible).IsAssignableFrom(pt))
					arg = Convert.ChangeType(arg, pt, System.Globalization.CultureInfo.InvariantCulture);
				if (arg == null && pt.IsValueType) arg = Activator.CreateInstance(pt);
				args = new object[] { arg };
			}
			try {
				object result = method.Invoke(target, args);
				if (result is IEnumerator) target.StartCoroutine((IEnumerator)result);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}
	}
}
