// Stand-in for Unity's Input (mouse, keys, touches: set by the player's commands), the mouse
// messages (OnMouseEnter/Over/Down/Up/Exit), Camera (one top-down orthographic projection: screen
// x/y are world x/z), Collider, SphereCollider, BoxCollider and Physics (raycasts, overlap tests
// and trigger messages between overlapping colliders).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0 = 323 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public static class Input
	{
		static Vector3 mouse;
		static bool held, down, up;
		static GameObject forcedTarget;
		static GameObject hover, pressedOn;
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only button 0 exists here, so buttons 1 and 2 always read false. Unity also reports the
		/// right and middle mouse buttons.
		/// </summary>
		public static bool GetMouseButton(int b) { return b == 0 && held; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && up; }
		public static bool GetKey(KeyCode k) { return keysHeld.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return keysUp.Contains(k); }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static int touchCount { get { return touchList.Length; } }
		public static bool anyKeyDown { get { return down || keysDown.Count > 0; } }

		// ---- set by the player ----
		/// <summary>Moves the mouse to a screen point; target, when given, is the object under it.</summary>
		public static void MoveMouse(Vector3 screen, GameObject target) { mouse = screen; forcedTarget = target; }
		public static void SetButton(bool pressed)
		{
			if (pressed && !held) down = true;
			if (!pressed && held) up = true;
			held = pressed;
		}
		public static void SetKey(KeyCode k, bool pressed)
		{
			if (pressed && keysHeld.Add(k)) keysDown.Add(k);
			if (!pressed && keysHeld.Remove(k)) keysUp.Add(k);
		}
		public static void SetTouches(Touch[] t) { touchList = t ?? new Touch[0]; }
		public static GameObject Hovered { get { return hover; } }

		internal static void EndFrame() { down = up = false; keysDown.Clear(); keysUp.Clear(); }
		internal static void Reset()
		{
			EndFrame(); held = false; mouse = Vector3.zero; forcedTarget = hover = pressedOn = null;
			keysHeld.Clear(); touchList = new Touch[0];
		}

		static void Send(GameObject go, string message)
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).running) Engine.Call((MonoBehaviour)c, message);
		}

		/// <summary>The mouse messages of one frame, sent before Update as Unity does.</summary>
		internal static void MouseMessages()
		{
			GameObject now = null;
			// As in Unity, mouse messages reach an object only through its enabled collider.
			if (forcedTarget != null && forcedTarget.activeInHierarchy && forcedTarget.collider != null && forcedTarget.collider.enabled) now = forcedTarget;
			else if (forcedTarget == null && Camera.main != null)
			{
				RaycastHit hit;
				if (Physics.Raycast(Camera.main.ScreenPointToRay(mouse), out hit)) now = hit.collider.gameObject;
			}
			if (now != hover)
			{
				GameObject old = hover;
				hover = now;
				if (old != null) Send(old, "OnMouseExit");
				if (now != null) Send(now, "OnMouseEnter");
			}
			if (hover != null) Send(hover, "OnMouseOver");
			if (down && hover != null) { pressedOn = hover; Send(hover, "OnMouseDown"); }
			if (held && pressedOn != null) Send(pressedOn, "OnMouseDrag");
			if (up && pressedOn != null)
			{
				GameObject p = pressedOn;
				pressedOn = null;
				Send(p, "OnMouseUp");
				if (p == hover) Send(p, "OnMouseUpAsButton");
			}
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public float fieldOfView = 60f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Objects())
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}
		public static Camera[] allCameras
		{
			get { return Array.ConvertAll(FindObjectsOfType(typeof(Camera)), o => (Camera)o); }
		}

		float HalfH { get { return orthographicSize; } }
		float HalfW { get { return orthographicSize * Screen.width / Screen.height; } }

		/// <summary>
		/// These projections ignore the camera's rotation, its orthographic flag and its field of
		/// view. World x/z map to viewport x/y, and z is the height below the camera. Unity
		/// projects through the camera's full transform and projection.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / (2 * HalfW) + 0.5f, (w.z - c.z) / (2 * HalfH) + 0.5f, c.y - w.y);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2 * HalfW, c.y - v.z, c.z + (v.y - 0.5f) * 2 * HalfH);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			// The ray always points straight down from the screen point. Unity casts it along the
			// camera's own view.
			Vector3 p = ScreenToWorldPoint(new Vector3(s.x, s.y, 0));
			return new Ray(p, Vector3.down);
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		public Vector3 center;
		public Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Extents() * 2f); } }
		internal virtual Vector3 Extents() { return Vector3.Scale(transform.lossyScale, Vector3.one) * 0.5f; }
		internal bool Live { get { return enabled && !isDestroyed && gameObject.activeInHierarchy; } }
		internal virtual float Radius() { return -1f; }
		internal Vector3 Center() { return transform.TransformPoint(center); }

		/// <summary>
		/// In this stub, a ray that starts inside the volume still hits it: at distance 0 for a
		/// box, or at the far surface for a sphere. Unity's raycasts ignore colliders that contain
		/// the ray's origin.
		/// </summary>
		internal bool Intersects(Ray r, float max, out float dist)
		{
			dist = 0;
			Vector3 c = Center();
			float rad = Radius();
			if (rad >= 0)
			{
				Vector3 oc = r.origin - c;
				float b = Vector3.Dot(oc, r.direction), q = oc.sqrMagnitude - rad * rad, disc = b * b - q;
				if (disc < 0) return false;
				float sq = Mathf.Sqrt(disc);
				dist = -b - sq;
				if (dist < 0) dist = -b + sq;
				return dist >= 0 && dist <= max;
			}
			Vector3 lo = c - Extents(), hi = c + Extents();
			float tmin = 0, tmax = max;
			for (int i = 0; i < 3; i++)
			{
				float o = r.origin[i], d = r.direction[i];
				if (Mathf.Abs(d) < 1e-8f) { if (o < lo[i] || o > hi[i]) return false; continue; }
				float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			dist = tmin;
			return true;
		}

		// Squared distance from p to this collider's volume (0 inside).
		internal float SqrDistance(Vector3 p)
		{
			Vector3 c = Center();
			float rad = Radius();
			if (rad >= 0) { float d = Mathf.Max(0, (p - c).magnitude - rad); return d * d; }
			Vector3 e = Extents(), q = Vector3.zero;
			for (int i = 0; i < 3; i++) q[i] = Mathf.Max(0, Mathf.Abs(p[i] - c[i]) - e[i]);
			return q.sqrMagnitude;
		}

		internal bool Overlaps(Collider o)
		{
			if (Radius() >= 0) { float r = Radius(); return o.SqrDistance(Center()) <= r * r; }
			if (o.Radius() >= 0) return o.Overlaps(this);
			Vector3 a = Center(), b = o.Center(), ea = Extents(), eb = o.Extents();
			for (int i = 0; i < 3; i++) if (Mathf.Abs(a[i] - b[i]) > ea[i] + eb[i]) return false;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float Radius()
		{
			Vector3 s = transform.lossyScale;
			return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}
		internal override Vector3 Extents() { float r = Radius(); return new Vector3(r, r, r); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Extents()
		{
			Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
		}
	}

	/// <summary>
	/// A mesh collider is treated here as a unit box scaled by its transform, not shaped by its
	/// mesh as in Unity.
	/// </summary>
	public class MeshCollider : BoxCollider { }

	/// <summary>
	/// Nothing here simulates a rigidbody: no gravity, velocity or collision response. Triggers
	/// below do not require a rigidbody either.
	/// </summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const int AllLayers = -1;
		static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		static List<Collider> Live()
		{
			List<Collider> r = new List<Collider>();
			foreach (GameObject go in Engine.Objects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).Live) r.Add((Collider)c);
			return r;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in Live())
			{
				float d;
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.Intersects(ray, distance, out d) && d < best)
				{
					best = d;
					hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
				}
			}
			return hit.collider != null;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			return Raycast(new Ray(origin, direction), out hit, distance);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> r = new List<Collider>();
			foreach (Collider c in Live())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.SqrDistance(position) <= radius * radius) r.Add(c);
			return r.ToArray();
		}

		static void Send(Collider to, Collider other, string message)
		{
			foreach (Component c in to.gameObject.components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).running) Engine.Call((MonoBehaviour)c, message, other);
		}

		/// <summary>Each frame: pairs of live colliders, one a trigger, that start or stop
		/// overlapping get OnTriggerEnter or OnTriggerExit on both sides.</summary>
		internal static void Triggers()
		{
			List<Collider> all = Live();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
			{
				if (!all[i].isTrigger) continue;
				for (int j = 0; j < all.Count; j++)
				{
					if (i == j || (all[j].isTrigger && j < i) || all[i].gameObject == all[j].gameObject) continue;
					if (all[i].Overlaps(all[j])) now.Add(new KeyValuePair<Collider, Collider>(all[i], all[j]));
				}
			}
			foreach (KeyValuePair<Collider, Collider> p in now)
				if (!touching.Contains(p)) { Send(p.Key, p.Value, "OnTriggerEnter"); Send(p.Value, p.Key, "OnTriggerEnter"); }
			foreach (KeyValuePair<Collider, Collider> p in touching)
				if (!now.Contains(p) && p.Key.Live && p.Value.Live) { Send(p.Key, p.Value, "OnTriggerExit"); Send(p.Value, p.Key, "OnTriggerExit"); }
			touching.Clear();
			touching.UnionWith(now);
		}
		internal static void Reset() { touching.Clear(); }
	}
}
