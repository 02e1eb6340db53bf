// The host part of the engine stand-in: what the Unity player does for a build. It keeps the objects, runs the
// frame loop (Start, FixedUpdate with trigger events, Update, Invoke, coroutines, OnGUI, end-of-frame Destroy and
// scene loading), loads scenes that the example registers, makes prefabs and takes the player's input.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Collider> colliders = new List<Collider>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool building;
		static List<Invocation> invokes = new List<Invocation>();
		static List<(Object target, float time)> destroys = new List<(Object, float)>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingScene;
		static float fixedTime;
		public static string SceneName { get; private set; }
		/// <summary>
		/// Every frame here lasts exactly 1/60 s, whereas Unity advances by the real frame time.
		/// </summary>
		public const float FrameTime = 1f / 60f;

		class Invocation { public MonoBehaviour target; public string method; public float time, repeat; }

		public static void RegisterScene (string name, Action build) { scenes[name] = build; }

		// A prefab: never runs and is never found; its copies are scene objects.
		public static GameObject Prefab (string name)
		{
			GameObject g = new GameObject(name);
			g.prefab = true;
			return g;
		}

		public static void Reset ()
		{
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
			objects.Clear(); behaviours.Clear(); colliders.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
			pendingScene = null; SceneName = null; fixedTime = 0;
			Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); Debug.logs.Clear(); GUILayout.labels.Clear();
			Physics.Reset(); Screen.Reset(); Application.Reset();
		}

		internal static void Register (GameObject g) { objects.Add(g); }

		public static IEnumerable<GameObject> Objects () { return SceneObjects(); }

		internal static IEnumerable<GameObject> SceneObjects ()
		{
			foreach (GameObject g in objects.ToArray()) if (g.InScene) yield return g;
		}

		public static void LoadScene (string name)
		{
			pendingScene = null;
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.dontDestroy) DestroyNow(g);
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
			SceneName = name;
			Time.LevelLoaded();
			int first = objects.Count;
			building = true;
			try { build(); } finally { building = false; }
			List<MonoBehaviour> woken = new List<MonoBehaviour>();
			foreach (GameObject g in objects.GetRange(first, objects.Count - first).ToArray())
				if (g.InScene && g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour && !((MonoBehaviour)c).awoken) { woken.Add((MonoBehaviour)c); ((MonoBehaviour)c).awoken = true; Messages.Call((MonoBehaviour)c, "Awake", null); }
			foreach (MonoBehaviour mb in woken) if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Messages.Call(mb, "OnEnable", null);
		}

		internal static void LoadLevel (string name) { pendingScene = name; }

		internal static void Wake (MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Messages.Call(mb, "Awake", null); }
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Messages.Call(mb, "OnEnable", null);
		}

		static List<GameObject> Subtree (GameObject g)
		{
			List<GameObject> list = new List<GameObject> { g };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform c in list[i].transform.children) list.Add(c.gameObject);
			return list;
		}

		// The object and those below it that are active themselves: what turns on or off with it.
		static List<GameObject> ActiveSubtree (GameObject g)
		{
			List<GameObject> list = new List<GameObject> { g };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform c in list[i].transform.children) if (c.gameObject.activeSelf) list.Add(c.gameObject);
			return list;
		}

		internal static void WakeTree (GameObject root)
		{
			foreach (GameObject g in ActiveSubtree(root))
				foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour) Wake((MonoBehaviour)c);
		}

		internal static void ActiveChanged (GameObject g, bool nowActive)
		{
			if (building) return;
			if (nowActive) { WakeTree(g); return; }
			foreach (GameObject o in ActiveSubtree(g)) {
				foreach (Component c in o.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !mb.awoken) continue;
					StopCoroutines(mb);
					if (mb.enabled) Messages.Call(mb, "OnDisable", null);
				}
			}
		}

		static void StopCoroutines (MonoBehaviour mb)
		{
			foreach (Coroutine c in coroutines) if (ReferenceEquals(c.owner, mb)) c.finished = true;
		}

		internal static void Destroy (Object obj, float t)
		{
			if (ReferenceEquals(obj, null)) return;
			destroys.Add((obj, Time.time + t));
		}

		static void DestroyNow (Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null) {
				Component comp = obj as Component;
				if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
				if (comp is MonoBehaviour && ((MonoBehaviour)comp).awoken) {
					MonoBehaviour mb = (MonoBehaviour)comp;
					StopCoroutines(mb);
					if (mb.enabled && mb.gameObject.activeInHierarchy) Messages.Call(mb, "OnDisable", null);
					Messages.Call(mb, "OnDestroy", null);
				}
				obj.destroyed = true;
				if (comp != null) comp.gameObject.components.Remove(comp);
				return;
			}
			List<GameObject> tree = Subtree(go);
			foreach (GameObject o in tree)
				foreach (Component c in o.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awoken && mb.enabled && o.activeInHierarchy) { StopCoroutines(mb); Messages.Call(mb, "OnDisable", null); }
				}
			foreach (GameObject o in tree)
				foreach (Component c in o.components.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Messages.Call((MonoBehaviour)c, "OnDestroy", null);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (GameObject o in tree) {
				o.destroyed = true;
				foreach (Component c in o.components) c.destroyed = true;
				objects.Remove(o);
			}
		}

		internal static void AddInvoke (MonoBehaviour target, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { target = target, method = method, time = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke (MonoBehaviour target, string method)
		{
			invokes.RemoveAll(i => ReferenceEquals(i.target, target) && (method == null || i.method == method));
		}
		internal static bool IsInvoking (MonoBehaviour target, string method)
		{
			return invokes.Exists(i => ReferenceEquals(i.target, target) && i.method == method);
		}

		internal static void StepCoroutine (Coroutine c)
		{
			c.frame = Time.frameCount;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { c.finished = true; return; }
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			// Any yield other than WaitForSeconds resumes on the next frame here. In Unity,
			// yielding a Coroutine waits for it to finish, and WaitForEndOfFrame and
			// WaitForFixedUpdate resume at those points.
			c.resumeAt = Time.time + (wait != null ? wait.seconds : 0);
		}

		static IEnumerable<MonoBehaviour> Running ()
		{
			behaviours.RemoveAll(b => b.destroyed);
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.enabled && mb.gameObject.InScene && mb.gameObject.activeInHierarchy) yield return mb;
		}

		// One frame of 1/60 s.
		public static void Step ()
		{
			Time.BeginFrame(FrameTime);
			foreach (MonoBehaviour mb in Running()) if (!mb.started) { mb.started = true; Messages.Call(mb, "Start", null); }
			while (fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f) {
				fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in Running()) if (mb.started) Messages.Call(mb, "FixedUpdate", null);
				Physics.Step();
			}
			Time.deltaTime = FrameTime * Time.timeScale;
			foreach (MonoBehaviour mb in Running()) if (mb.started) Messages.Call(mb, "Update", null);
			RunInvokes();
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.finished && c.frame != Time.frameCount && c.resumeAt <= Time.time + 1e-5f) {
					if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.finished = true;
					else StepCoroutine(c);
				}
			coroutines.RemoveAll(c => c.finished);
			foreach (MonoBehaviour mb in Running()) if (mb.started) Messages.Call(mb, "LateUpdate", null);
			GUILayout.labels.Clear();
			// OnGUI runs once per frame here, while Unity calls it at least twice per frame, for
			// the layout and repaint events.
			foreach (MonoBehaviour mb in Running()) Messages.Call(mb, "OnGUI", null);
			EndOfFrame();
			Input.EndFrame();
		}

		static void RunInvokes ()
		{
			Invocation[] due = invokes.FindAll(i => i.time <= Time.time + 1e-5f).ToArray();
			Array.Sort(due, (a, b) => a.time.CompareTo(b.time));
			foreach (Invocation i in due) {
				if (!invokes.Contains(i)) continue;
				if (i.target.destroyed) { invokes.Remove(i); continue; }
				if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
				if (!Messages.Call(i.target, i.method, null))
					Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		static void EndOfFrame ()
		{
			for (int n = 0; n < 10; n++) {
				var due = destroys.FindAll(d => d.time <= Time.time + 1e-5f);
				if (due.Count == 0) break;
				destroys.RemoveAll(d => d.time <= Time.time + 1e-5f);
				foreach (var d in due) DestroyNow(d.target);
			}
			invokes.RemoveAll(i => i.target.destroyed);
			if (pendingScene != null) LoadScene(pendingScene);
		}

		public static void Run (float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++) Step();
		}
	}
}
