// Stand-in for the built-in components the scripts use: colliders and trigger physics, renderers and materials,
// camera, audio, legacy animation, particles. They keep state; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		internal virtual Vector3 HalfExtents () { return Vector3.zero; }
		internal virtual Vector3 Center () { return Vector3.zero; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 Center () { return transform.TransformPoint(center); }
		internal float WorldRadius ()
		{
			Vector3 s = transform.lossyScale;
			return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}
		internal override Vector3 HalfExtents () { float r = WorldRadius(); return new Vector3(r, r, r); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 Center () { return transform.TransformPoint(center); }
		internal override Vector3 HalfExtents ()
		{
			// The box stays axis-aligned in world space and its rotation is ignored when overlap
			// is tested, unlike Unity, whose box colliders turn with their transform.
			Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
		}
	}

	// Trigger events at each fixed step for pairs of enabled colliders on active objects, filtered by layer.
	public static class Physics
	{
		static bool[,] ignored = new bool[32, 32];
		static Dictionary<long, (Collider a, Collider b)> touching = new Dictionary<long, (Collider, Collider)>();

		public static void IgnoreLayerCollision (int a, int b) { IgnoreLayerCollision(a, b, true); }
		public static void IgnoreLayerCollision (int a, int b, bool ignore) { ignored[a, b] = ignored[b, a] = ignore; }
		internal static void Reset () { ignored = new bool[32, 32]; touching.Clear(); }

		static bool Valid (Collider c) { return !c.destroyed && c.enabled && c.gameObject.InScene && c.gameObject.activeInHierarchy; }

		static bool Overlap (Collider a, Collider b)
		{
			Vector3 ca = a.Center(), cb = b.Center(), ha = a.HalfExtents(), hb = b.HalfExtents();
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa != null && sb != null) { float r = sa.WorldRadius() + sb.WorldRadius(); return (ca - cb).sqrMagnitude <= r * r; }
			if (sa != null || sb != null) {
				Vector3 c = sa != null ? ca : cb, bc = sa != null ? cb : ca, bh = sa != null ? hb : ha;
				float r = (sa ?? sb).WorldRadius();
				Vector3 closest = new Vector3(Mathf.Clamp(c.x, bc.x - bh.x, bc.x + bh.x), Mathf.Clamp(c.y, bc.y - bh.y, bc.y + bh.y), Mathf.Clamp(c.z, bc.z - bh.z, bc.z + bh.z));
				return (closest - c).sqrMagnitude <= r * r;
			}
			return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y && Math.Abs(ca.z - cb.z) <= ha.z + hb.z;
		}

		internal static void Step ()
		{
			Host.colliders.RemoveAll(c => c.destroyed);
			List<Collider> all = Host.colliders.FindAll(Valid);
			int n = all.Count;
			float[] min = new float[n], max = new float[n];
			int[] order = new int[n];
			for (int i = 0; i < n; i++) {
				float cx = all[i].Center().x, hx = all[i].HalfExtents().x;
				min[i] = cx - hx; max[i] = cx + hx; order[i] = i;
			}
			Array.Sort(order, (x, y) => min[x].CompareTo(min[y]));
			Dictionary<long, (Collider, Collider)> now = new Dictionary<long, (Collider, Collider)>();
			for (int i = 0; i < n; i++) {
				Collider a = all[order[i]];
				for (int j = i + 1; j < n && min[order[j]] <= max[order[i]]; j++) {
					Collider b = all[order[j]];
					// Any two overlapping colliders make a pair, unlike Unity, which sends trigger
					// messages only when one collider is a trigger and one side has a Rigidbody.
					if (a.gameObject == b.gameObject || ignored[a.gameObject.layer, b.gameObject.layer] || !Overlap(a, b)) continue;
					Collider lo = a.id < b.id ? a : b, hi = a.id < b.id ? b : a;
					now[((long)lo.id << 32) | (uint)hi.id] = (lo, hi);
				}
			}
			Dictionary<long, (Collider a, Collider b)> before = touching;
			touching = now;
			foreach (var pair in now) if (!before.ContainsKey(pair.Key)) Trigger("OnTriggerEnter", pair.Value.Item1, pair.Value.Item2);
			foreach (var pair in before)
				if (!now.ContainsKey(pair.Key) && Valid(pair.Value.a) && Valid(pair.Value.b)) Trigger("OnTriggerExit", pair.Value.a, pair.Value.b);
		}

		static void Trigger (string message, Collider a, Collider b)
		{
			Send(message, a, b);
			Send(message, b, a);
		}

		static void Send (string message, Collider self, Collider other)
		{
			if (!Valid(self) || other.destroyed) return;
			foreach (Component c in self.gameObject.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && ((MonoBehaviour)c).awoken) Messages.Call((MonoBehaviour)c, message, other);
		}
	}

	public class Texture : Object { }
	public class Mesh : Object { }
	public class AudioClip : Object { public float length = 1; }

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Texture mainTexture;
		public Material () { colors["_Color"] = Color.white; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor (string property) { Color c; return colors.TryGetValue(property, out c) ? c : Color.clear; }
		public void SetColor (string property, Color c) { colors[property] = c; }
		internal override Object CloneAsset ()
		{
			Material m = (Material)ShallowCopy();
			m.colors = new Dictionary<string, Color>(colors);
			return m;
		}
	}

	public class Renderer : Component
	{
		public Material sharedMaterial = new Material();
		bool ownMaterial;
		// As in Unity: the first use makes this renderer its own copy of the shared material.
		public Material material
		{
			get {
				if (!ownMaterial) { sharedMaterial = (Material)sharedMaterial.CloneAsset(); ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
		internal void Copied () { ownMaterial = false; }
	}
	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component { public Mesh mesh; }

	public class ParticleSystem : Component { public Color startColor = Color.white; }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, far = 1000;
		public static Camera main
		{
			get {
				foreach (GameObject g in Host.SceneObjects())
					if (g.tag == "MainCamera" && g.activeInHierarchy) { Camera c = g.GetComponent<Camera>(); if (c != null) return c; }
				return null;
			}
		}
		public Vector3 WorldToScreenPoint (Vector3 world)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f), aspect = (float)Screen.width / Screen.height;
			float nx = p.x / (p.z * t * aspect), ny = p.y / (p.z * t);
			return new Vector3((nx + 1) * 0.5f * Screen.width, (ny + 1) * 0.5f * Screen.height, p.z);
		}
		public Vector3 ScreenToViewportPoint (Vector3 screen) { return new Vector3(screen.x / Screen.width, screen.y / Screen.height, screen.z); }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		bool playing;
		float startedAt;
		/// <summary>
		/// Playback ends after clip.length real seconds whatever the pitch, unlike Unity, where
		/// pitch changes the playback speed.
		/// </summary>
		public bool isPlaying { get { return playing && clip != null && Time.realtimeSinceStartup - startedAt < clip.length; } }
		/// <summary>
		/// Plays even when the source is disabled, unlike Unity, which refuses to play a disabled
		/// audio source.
		/// </summary>
		public void Play () { playing = true; startedAt = Time.realtimeSinceStartup; }
		public void Stop () { playing = false; }
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1, time, length = 1;
	}

	// Legacy animation: clips that the host adds play in game time, forward or (negative speed) back.
	public class Animation : MonoBehaviour
	{
		public List<AnimationState> clips = new List<AnimationState>();
		AnimationState playingState;
		public bool isPlaying { get { return playingState != null; } }
		public AnimationState this[string clipName] { get { return clips.Find(s => s.name == clipName); } }
		public void AddClip (string clipName, float length) { clips.Add(new AnimationState { name = clipName, length = length }); }
		public bool Play () { return clips.Count > 0 && Play(clips[0].name); }
		public bool Play (string clipName)
		{
			AnimationState s = this[clipName];
			if (s == null) { Debug.LogError("The AnimationClip '" + clipName + "' used by the Animation component '" + name + "' must be marked as Legacy."); return false; }
			if (s.speed >= 0 && s.time >= s.length) s.time = 0;
			playingState = s;
			return true;
		}
		public void Stop () { if (playingState != null) playingState.time = 0; playingState = null; }
		void Update ()
		{
			if (playingState == null) return;
			playingState.time += Time.deltaTime * playingState.speed;
			// With no wrap modes, a clip stops at either end and keeps its time clamped there,
			// unlike Unity's Once mode, which rewinds the time to the start.
			if (playingState.time >= playingState.length || playingState.time <= 0) {
				playingState.time = Mathf.Clamp(playingState.time, 0, playingState.length);
				playingState = null;
			}
		}
	}
}
