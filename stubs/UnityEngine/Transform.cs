// Stand-in for the Unity engine's Transform: the parent/child model of position, rotation and
// scale. Unity is the host and is not rebuilt; this keeps the same maths so the game's code runs.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public partial class Transform : Component, IEnumerable
	{
		internal Vector3 local_position;
		internal Quaternion local_rotation = Quaternion.identity;
		internal Vector3 local_scale = Vector3.one;
		internal Transform parent_t;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return local_position; } set { local_position = value; } }
		public Quaternion localRotation { get { return local_rotation; } set { local_rotation = value.Normalized(); } }
		public Vector3 localScale { get { return local_scale; } set { local_scale = value; } }

		public Transform parent { get { return parent_t; } set { SetParent(value, true); } }
		public void SetParent(Transform value, bool worldPositionStays = true)
		{
			Vector3 p = position, s = lossyScale; Quaternion r = rotation;
			if (parent_t != null) parent_t.children.Remove(this);
			parent_t = value;
			if (value != null) value.children.Add(this);
			if (worldPositionStays)
			{
				position = p; rotation = r;
				Vector3 ps = value != null ? value.lossyScale : Vector3.one;
				local_scale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
			Engine.AwakeTree(go);
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Vector3 position
		{
			get { return parent_t != null ? parent_t.localToWorldMatrix.MultiplyPoint3x4(local_position) : local_position; }
			set { local_position = parent_t != null ? parent_t.worldToLocalMatrix.MultiplyPoint3x4(value) : value; }
		}
		public Quaternion rotation
		{
			get { return parent_t != null ? parent_t.rotation * local_rotation : local_rotation; }
			set { local_rotation = (parent_t != null ? Quaternion.Inverse(parent_t.rotation) * value : value).Normalized(); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 lossyScale { get { return parent_t != null ? Vector3.Scale(parent_t.lossyScale, local_scale) : local_scale; } }


		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(local_position, local_rotation, local_scale);
				return parent_t != null ? parent_t.localToWorldMatrix * m : m;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(Vector3 t, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.Self ? TransformDirection(t) : t;
		}

		public Transform root { get { Transform t = this; while (t.parent_t != null) t = t.parent_t; return t; } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list in this stub,
		/// while Unity throws its own "Transform child out of bounds" exception.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>A child by name, or by a path of names split by '/'.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
