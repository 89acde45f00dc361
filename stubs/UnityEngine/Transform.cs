// Stand-in for Unity's Transform: a real hierarchy with local and world position, rotation and scale,
// Find by name and path, and the old names the game calls (FindChild, GetChildCount, RotateAround(axis, angle)).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(localPos, localRot, localScl);
				return parentTr == null ? m : parentTr.localToWorldMatrix * m;
			}
		}

		public Vector3 position
		{
			get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
			set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTr == null ? localRot : parentTr.rotation * localRot; }
			set { localRot = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale
		{
			get { return parentTr == null ? localScl : Vector3.Scale(parentTr.lossyScale, localScl); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = LookRotation(value); }
		}
		/// <summary>
		/// Here up and right can only be read, unlike Unity, where setting them turns the object so
		/// that axis points the given way.
		/// </summary>
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		static Quaternion LookRotation(Vector3 fwd)
		{
			fwd = fwd.normalized;
			if (fwd.sqrMagnitude < 1e-8f) return Quaternion.identity;
			float yaw = Mathf.Atan2(fwd.x, fwd.z) * Mathf.Rad2Deg;
			float pitch = -(float)System.Math.Asin(Mathf.Clamp(fwd.y, -1, 1)) * Mathf.Rad2Deg;
			return Quaternion.Euler(pitch, yaw, 0);
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localRot * Vector3.Scale(localScl, p) + localPos;
			return parentTr == null ? local : parentTr.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTr != null) p = parentTr.InverseTransformPoint(p);
			Vector3 d = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(Div(d.x, localScl.x), Div(d.y, localScl.y), Div(d.z, localScl.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Transform parent
		{
			get { return parentTr; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scl = lossyScale;
			if (parentTr != null) parentTr.children.Remove(this);
			parentTr = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScl = new Vector3(Div(scl.x, ps.x), Div(scl.y, ps.y), Div(scl.z, ps.z));
			}
			if (go != null) Host.Refresh(go);
		}

		public Transform root { get { Transform t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.go.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }

		public void Rotate(Vector3 axis, float angle) { localRot = localRot * Quaternion.AngleAxis(angle, axis); }

		// The old two-argument form: a world axis through the object's own position, the angle in radians.
		public void RotateAround(Vector3 axis, float angle)
		{
			rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		internal override void CopyFrom(Component src)
		{
			Transform s = (Transform)src;
			localPos = s.localPos;
			localRot = s.localRot;
			localScl = s.localScl;
		}
	}
}
