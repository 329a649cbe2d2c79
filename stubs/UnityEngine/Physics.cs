// Stand-in for the Unity engine: colliders with plain bounds, layers, Physics.Raycast and Camera projection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		int m;
		public int value { get { return m; } set { m = value; } }
		public static implicit operator int(LayerMask l) { return l.m; }
		public static implicit operator LayerMask(int v) { LayerMask l; l.m = v; return l; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public class Collider : Component
	{
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		internal override bool live_enabled { get { return _enabled; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal static Bounds Box(Transform t, Vector3 c, Vector3 s)
		{
			Bounds b = new Bounds(t.TransformPoint(c), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(t.TransformPoint(c + Vector3.Scale(s * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
			return b;
		}
		internal virtual bool Hit(Ray r, out RaycastHit h, float max)
		{
			h = new RaycastHit();
			Bounds b = bounds;
			float d;
			// Box and capsule colliders are hit-tested here against the world-aligned box from
			// bounds, so a rotated box or the rounded ends of a capsule count as a full
			// axis-aligned box. Unity tests the real shape.
			if (!b.IntersectRay(r, out d) || d > max) return false;
			h.point = r.GetPoint(d); h.distance = d; h.collider = this;
			Vector3 p = h.point - b.center, e = b.extents;
			float bx = e.x == 0 ? 0 : Math.Abs(p.x / e.x), by = e.y == 0 ? 0 : Math.Abs(p.y / e.y), bz = e.z == 0 ? 0 : Math.Abs(p.z / e.z);
			h.normal = bx >= by && bx >= bz ? new Vector3(Math.Sign(p.x), 0, 0) : by >= bz ? new Vector3(0, Math.Sign(p.y), 0) : new Vector3(0, 0, Math.Sign(p.z));
			return true;
		}
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Hit(ray, out hitInfo, distance); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds { get { return Box(transform, center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		float R { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * 2 * R); } }
		internal override bool Hit(Ray r, out RaycastHit h, float max)
		{
			h = new RaycastHit();
			Vector3 c = transform.TransformPoint(center), oc = r.origin - c;
			float rad = R, b = Vector3.Dot(oc, r.direction), q = oc.sqrMagnitude - rad * rad, disc = b * b - q;
			if (disc < 0) return false;
			float d = -b - (float)Math.Sqrt(disc);
			// When the ray starts inside the sphere, the hit is reported at distance 0. Unity's
			// Physics.Raycast does not report colliders that contain the ray's origin.
			if (d < 0) d = q <= 0 ? 0 : -1;
			if (d < 0 || d > max) return false;
			h.point = r.GetPoint(d); h.distance = d; h.collider = this; h.normal = (h.point - c).normalized;
			return true;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.one * radius * 2; s[direction] = Math.Max(height, radius * 2);
				return Box(transform, center, s);
			}
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> r = new List<RaycastHit>();
			foreach (GameObject g in Engine.objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
				foreach (Component c in g.comps)
				{
					Collider col = c as Collider;
					RaycastHit h;
					if (col != null && col.enabled && !col.destroyed && col.Hit(ray, out h, distance)) r.Add(h);
				}
			}
			r.Sort((a, b) => a.distance.CompareTo(b.distance));
			return r.ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] a = RaycastAll(ray, distance, layerMask);
			hitInfo = a.Length > 0 ? a[0] : new RaycastHit();
			return a.Length > 0;
		}
		public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit h; return Raycast(ray, out h, distance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit h; return Raycast(new Ray(origin, direction), out h, distance, layerMask);
		}
	}


	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
		public bool orthographic;
		public Rect rect = new Rect(0, 0, 1, 1);

		public float pixelWidth { get { return rect.width * Screen.width; } }
		public float pixelHeight { get { return rect.height * Screen.height; } }
		public float aspect { get { return pixelHeight == 0 ? 1 : pixelWidth / pixelHeight; } }
		float Tan { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float x = 2 * v.x - 1, y = 2 * v.y - 1, z = v.z;
			Vector3 l = orthographic ? new Vector3(x * orthographicSize * aspect, y * orthographicSize, z) : new Vector3(x * Tan * aspect * z, y * Tan * z, z);
			return transform.position + transform.rotation * l;
		}
	}
}
