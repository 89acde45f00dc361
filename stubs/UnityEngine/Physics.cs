// Stand-in for Unity's physics: colliders as world shapes (boxes and spheres; capsules and character
// controllers as their boxes), Rigidbody velocity and CharacterController.Move move objects, trigger messages
// each frame for overlapping pairs where one side has a Rigidbody or CharacterController, minus the layer pairs
// Physics.IgnoreLayerCollision turned off, and OverlapSphere. As in Unity, a pair sends trigger messages only
// when one of its colliders is a trigger.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public Vector3 size { get { return extents * 2; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentTr)
				{
					Rigidbody rb = t.go.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal bool IsBody { get { return this is CharacterController || attachedRigidbody != null; } }

		// World shape: a box (center, axes scaled to half extents) or a sphere (center, radius).
		internal virtual bool IsSphere { get { return false; } }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalHalfSize { get { return new Vector3(0.5f, 0.5f, 0.5f); } }
		internal virtual float LocalRadius { get { return 0.5f; } }

		internal Vector3 WorldCenter { get { return transform.TransformPoint(LocalCenter); } }

		internal void Axes(out Vector3 ax, out Vector3 ay, out Vector3 az)
		{
			Quaternion r = transform.rotation;
			Vector3 s = transform.lossyScale;
			Vector3 h = LocalHalfSize;
			ax = r * Vector3.right * Math.Abs(h.x * s.x);
			ay = r * Vector3.up * Math.Abs(h.y * s.y);
			az = r * Vector3.forward * Math.Abs(h.z * s.z);
		}

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return LocalRadius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		public Bounds bounds
		{
			get
			{
				Bounds b = new Bounds();
				b.center = WorldCenter;
				if (IsSphere) { float r = WorldRadius; b.extents = new Vector3(r, r, r); return b; }
				Vector3 ax, ay, az;
				Axes(out ax, out ay, out az);
				b.extents = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
					Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return b;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalHalfSize { get { return size * 0.5f; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override bool IsSphere { get { return true; } }
		internal override Vector3 LocalCenter { get { return center; } }
		internal override float LocalRadius { get { return radius; } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		public int direction = 1;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalHalfSize
		{
			get
			{
				float h = Math.Max(height, radius * 2) * 0.5f;
				return new Vector3(direction == 0 ? h : radius, direction == 1 ? h : radius, direction == 2 ? h : radius);
			}
		}
	}

	/// <summary>
	/// Derives from BoxCollider here, so a mesh collider is a box of the inherited center and size
	/// (one by default). Unity's MeshCollider derives from Collider and takes its shape from its
	/// mesh.
	/// </summary>
	public class MeshCollider : BoxCollider { }

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		/// <summary>
		/// Always false in this stub. Unity sets it from whether the last Move touched ground
		/// below.
		/// </summary>
		public bool isGrounded { get { return false; } }
		public Vector3 velocity { get; private set; }

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalHalfSize { get { return new Vector3(radius, Math.Max(height, radius * 2) * 0.5f, radius); } }

		public CollisionFlags Move(Vector3 motion)
		{
			// Applies the full motion with no collision test and always returns None. Unity's Move
			// stops at colliders in the way and reports the sides it hit in the returned flags.
			transform.position = transform.position + motion;
			velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
			return CollisionFlags.None;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		/// <summary>
		/// Defaults to false here, and Step never applies gravity anyway. Unity's Rigidbody has
		/// useGravity true by default.
		/// </summary>
		public bool useGravity;
		public float mass = 1;
		public float drag;
	}

	public static class Physics
	{
		static readonly HashSet<int> ignored = new HashSet<int>();
		static HashSet<long> touching = new HashSet<long>();
		static readonly Dictionary<long, KeyValuePair<Collider, Collider>> pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		internal static void Reset()
		{
			touching.Clear();
			pairs.Clear();
		}

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			int key = Math.Min(layer1, layer2) * 64 + Math.Max(layer1, layer2);
			if (ignore) ignored.Add(key); else ignored.Remove(key);
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return ignored.Contains(Math.Min(layer1, layer2) * 64 + Math.Max(layer1, layer2));
		}

		internal static List<Collider> Live()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Host.Objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if (col != null && !col.destroyed && col.enabled) list.Add(col);
				}
			}
			return list;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> hits = new List<Collider>();
			foreach (Collider c in Live())
				if (SphereHits(c, position, radius)) hits.Add(c);
			return hits.ToArray();
		}

		internal static bool SphereHits(Collider c, Vector3 p, float r)
		{
			Vector3 center = c.WorldCenter;
			if (c.IsSphere) return (center - p).magnitude <= r + c.WorldRadius;
			Vector3 ax, ay, az;
			c.Axes(out ax, out ay, out az);
			Vector3 d = p - center;
			Vector3 closest = center + Clamp(d, ax) + Clamp(d, ay) + Clamp(d, az);
			return (closest - p).magnitude <= r;
		}

		// The part of d along the axis a, clamped to the axis' half length |a|.
		static Vector3 Clamp(Vector3 d, Vector3 a)
		{
			float len = a.magnitude;
			if (len < 1e-9f) return Vector3.zero;
			Vector3 n = a / len;
			return n * Mathf.Clamp(Vector3.Dot(d, n), -len, len);
		}

		static bool Overlap(Collider a, Collider b)
		{
			Bounds ba = a.bounds, bb = b.bounds;
			if (Math.Abs(ba.center.x - bb.center.x) > ba.extents.x + bb.extents.x) return false;
			if (Math.Abs(ba.center.y - bb.center.y) > ba.extents.y + bb.extents.y) return false;
			if (Math.Abs(ba.center.z - bb.center.z) > ba.extents.z + bb.extents.z) return false;
			if (a.IsSphere) return SphereHits(b, a.WorldCenter, a.WorldRadius);
			if (b.IsSphere) return SphereHits(a, b.WorldCenter, b.WorldRadius);
			return BoxesOverlap(a, b);
		}

		static bool BoxesOverlap(Collider a, Collider b)
		{
			Vector3[] A = new Vector3[3], B = new Vector3[3];
			a.Axes(out A[0], out A[1], out A[2]);
			b.Axes(out B[0], out B[1], out B[2]);
			Vector3 t = b.WorldCenter - a.WorldCenter;
			List<Vector3> axes = new List<Vector3>();
			Vector3[] ra = { a.transform.rotation * Vector3.right, a.transform.rotation * Vector3.up, a.transform.rotation * Vector3.forward };
			Vector3[] rb = { b.transform.rotation * Vector3.right, b.transform.rotation * Vector3.up, b.transform.rotation * Vector3.forward };
			axes.AddRange(ra);
			axes.AddRange(rb);
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
				{
					Vector3 c = Vector3.Cross(ra[i], rb[j]);
					if (c.sqrMagnitude > 1e-6f) axes.Add(c.normalized);
				}
			foreach (Vector3 n in axes)
			{
				float pa = Math.Abs(Vector3.Dot(A[0], n)) + Math.Abs(Vector3.Dot(A[1], n)) + Math.Abs(Vector3.Dot(A[2], n));
				float pb = Math.Abs(Vector3.Dot(B[0], n)) + Math.Abs(Vector3.Dot(B[1], n)) + Math.Abs(Vector3.Dot(B[2], n));
				if (Math.Abs(Vector3.Dot(t, n)) > pa + pb) return false;
			}
			return true;
		}

		static long Key(Collider a, Collider b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x << 32) ^ (y & 0xffffffffL) : (y << 32) ^ (x & 0xffffffffL);
		}

		/// <summary>Moves the rigidbodies, then sends OnTriggerEnter/Stay/Exit for the pairs that touch.</summary>
		internal static void Step()
		{
			float dt = Time.deltaTime;
			// Only velocity moves a body in this stub: mass, drag, angularVelocity and gravity are
			// not applied, and no collider stops the motion, unlike Unity's simulation.
			foreach (Rigidbody rb in Object.FindObjectsOfType(typeof(Rigidbody)))
				if (!rb.isKinematic && rb.velocity != Vector3.zero) rb.transform.position = rb.transform.position + rb.velocity * dt;

			List<Collider> live = Live();
			List<Collider> bodies = live.FindAll(c => c.IsBody);
			HashSet<long> now = new HashSet<long>();
			List<KeyValuePair<Collider, Collider>> enter = new List<KeyValuePair<Collider, Collider>>();
			List<KeyValuePair<Collider, Collider>> stay = new List<KeyValuePair<Collider, Collider>>();
			foreach (Collider a in bodies)
				foreach (Collider b in live)
				{
					if (a == b || a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
					if (b.IsBody && a.GetInstanceID() > b.GetInstanceID()) continue;
					if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
					if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
					long k = Key(a, b);
					if (now.Contains(k) || !Overlap(a, b)) continue;
					now.Add(k);
					KeyValuePair<Collider, Collider> p = new KeyValuePair<Collider, Collider>(a, b);
					if (touching.Contains(k)) stay.Add(p); else enter.Add(p);
					pairs[k] = p;
				}
			List<KeyValuePair<Collider, Collider>> exit = new List<KeyValuePair<Collider, Collider>>();
			foreach (long k in touching)
				if (!now.Contains(k)) { exit.Add(pairs[k]); pairs.Remove(k); }
			touching = now;
			foreach (KeyValuePair<Collider, Collider> p in enter) Send(p, "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> p in stay) Send(p, "OnTriggerStay");
			foreach (KeyValuePair<Collider, Collider> p in exit) Send(p, "OnTriggerExit");
		}

		static void Send(KeyValuePair<Collider, Collider> p, string message)
		{
			Deliver(p.Key, p.Value, message);
			Deliver(p.Value, p.Key, message);
		}

		// To the collider's object and, where it differs, the object of its rigidbody.
		static void Deliver(Collider self, Collider other, string message)
		{
			if (self.destroyed || other.destroyed) return;
			Deliver(self.gameObject, other, message);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject) Deliver(rb.gameObject, other, message);
		}

		static void Deliver(GameObject go, Collider other, string message)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Host.Call(c, message, other, true);
		}
	}
}
