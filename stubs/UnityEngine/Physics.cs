// Stand-in for the Unity engine's physics (colliders, Rigidbody, CharacterJoint, Collision,
// Physics.Raycast). Unity is the host and is not rebuilt: there is no simulation, bodies and joints
// keep the values that are set, and a ray is tested against the world bounds of active box and
// sphere colliders. The host delivers collisions and triggers with SendMessage.
using System;

namespace UnityEngine
{
	public partial class Collider : Component
	{
		public bool enabled = true;
		internal virtual bool Bounds(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		/// <summary>
		/// A rotated box is tested as its axis-aligned world bounds, so rays can hit the empty
		/// corners around it. Unity tests the oriented box.
		/// </summary>
		internal override bool Bounds(out Vector3 min, out Vector3 max)
		{
			Matrix4x4 m = transform.localToWorldMatrix;
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue); max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 c = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
				Vector3 p = m.MultiplyPoint3x4(c);
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
			return true;
		}
	}

	public partial class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		/// <summary>
		/// A ray that meets this bounding cube near a corner reports a hit with an axis-aligned
		/// normal. Unity would miss the sphere there, or return a radial normal.
		/// </summary>
		internal override bool Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 c = transform.TransformPoint(center);
			min = c - Vector3.one * r; max = c + Vector3.one * r;
			return true;
		}
	}

	public partial class CapsuleCollider : Collider
	{
		/// <summary>
		/// Capsules keep the base Bounds, which returns false, so Raycast never hits them, unlike
		/// Unity.
		/// </summary>
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2;
		public int direction = 1;
	}

	public partial class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public partial class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool isKinematic;
		public bool useGravity = true;
	}

	public partial struct SoftJointLimit
	{
		public float limit;
	}

	public partial class CharacterJoint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 axis = Vector3.right;
		public Vector3 swingAxis = Vector3.up;
		public SoftJointLimit lowTwistLimit;
		public SoftJointLimit highTwistLimit;
		public SoftJointLimit swing1Limit;
		public SoftJointLimit swing2Limit;
	}

	public partial struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	/// <summary>What the host hands to OnCollisionEnter/Stay/Exit.</summary>
	public partial class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Transform transform { get { return collider ? collider.transform : null; } }
		public GameObject gameObject { get { return collider ? collider.gameObject : null; } }
	}

	public static partial class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
		}

		/// <summary>The nearest active box or sphere collider that the ray meets within the distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			bool found = false;
			foreach (GameObject g in Engine.objects)
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components)
				{
					if (!(c is Collider col) || !col.enabled || !col.Bounds(out Vector3 min, out Vector3 max)) continue;
					// As in Unity, a collider that holds the ray's origin is not hit.
					if (Inside(ray.origin, min, max)) continue;
					if (Slab(ray, min, max, out float d, out Vector3 normal) && d <= best)
					{
						best = d; found = true;
						hitInfo = new RaycastHit { collider = col, distance = d, point = ray.GetPoint(d), normal = normal };
					}
				}
			}
			return found;
		}

		static bool Inside(Vector3 p, Vector3 min, Vector3 max)
		{
			return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
		}

		static bool Slab(Ray ray, Vector3 min, Vector3 max, out float distance, out Vector3 normal)
		{
			float near = 0, far = float.PositiveInfinity;
			normal = Vector3.zero; distance = 0;
			Vector3 o = ray.origin, d = ray.direction;
			for (int axis = 0; axis < 3; axis++)
			{
				float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z, da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
				float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z, hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
				if (Math.Abs(da) < 1e-9f) { if (oa < lo || oa > hi) return false; continue; }
				float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
				float sign = -1;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; sign = 1; }
				if (t1 > near)
				{
					near = t1;
					normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
				}
				far = Math.Min(far, t2);
				if (near > far) return false;
			}
			distance = near;
			return true;
		}
	}
}
