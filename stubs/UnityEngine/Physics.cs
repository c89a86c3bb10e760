// Stand-in for UnityEngine.Camera, Ray, RaycastHit, Physics, Collider and BoxCollider: a pinhole camera and
// axis-aligned box colliders tested geometrically. Nothing else of physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static readonly List<Camera> all = new List<Camera>();
		public Camera() { all.Add(this); }
		public float fieldOfView { get; set; } = 60;
		public int cullingMask { get; set; } = -1;
		public static Camera main
		{
			get
			{
				all.RemoveAll(c => c.dead);
				foreach (Camera c in all) if (c.enabled && c.go != null && c.go.activeH && c.go.tag == "MainCamera") return c;
				return null;
			}
		}
		float Tan { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }
		static float Aspect { get { return Screen.width / (float)Screen.height; } }
		public Ray ScreenPointToRay(Vector3 position)
		{
			float t = Tan;
			Vector3 d = new Vector3((position.x / Screen.width * 2 - 1) * t * Aspect, (position.y / Screen.height * 2 - 1) * t, 1);
			return new Ray(transform.position, transform.rotation * d);
		}
		// z = distance along the camera's forward.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = transform.rotation.Inv * (position - transform.position);
			float t = Tan;
			return new Vector3((l.x / (l.z * t * Aspect) + 1) / 2 * Screen.width, (l.y / (l.z * t) + 1) / 2 * Screen.height, l.z);
		}
	}

	public struct Ray
	{
		internal Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.N; }
		public Vector3 origin { get; }
		public Vector3 direction { get; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public class Collider : Component
	{
		static readonly List<Collider> all = new List<Collider>();
		public Collider() { all.Add(this); }
		public bool enabled { get; set; } = true;
		// Enabled colliders on active objects in the mask.
		internal static List<Collider> Live(int mask)
		{
			all.RemoveAll(c => c.dead);
			List<Collider> l = new List<Collider>();
			foreach (Collider c in all) if (c.enabled && c.go != null && c.go.activeH && (mask & 1 << c.go.layer) != 0) l.Add(c);
			return l;
		}
		// World box: size scaled by the lossy scale, centred on the position, axis-aligned.
		internal void Box(out Vector3 lo, out Vector3 hi)
		{
			// Rotation is ignored and the box never turns, whereas Unity's box colliders rotate
			// with their transform.
			Vector3 s = Vector3.Scale(this is BoxCollider b ? b.size : new Vector3(1, 1, 1), transform.Lossy) * 0.5f, c = transform.position;
			s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			lo = c - s; hi = c + s;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = new Vector3(1, 1, 1);
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			foreach (RaycastHit h in Cast(new Ray(origin, direction), maxDistance, layerMask)) if (hitInfo.collider == null || h.distance < hitInfo.distance) hitInfo = h;
			return hitInfo.collider != null;
		}
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return Cast(ray, maxDistance, layerMask).ToArray(); }
		static List<RaycastHit> Cast(Ray r, float max, int mask)
		{
			List<RaycastHit> l = new List<RaycastHit>();
			Vector3 o = r.origin, d = r.direction;
			if (d == Vector3.zero) return l;
			foreach (Collider c in Collider.Live(mask))
			{
				c.Box(out Vector3 lo, out Vector3 hi);
				float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
				// A ray that starts inside a box does not hit it.
				if (Slab(o.x, d.x, lo.x, hi.x, ref t0, ref t1) && Slab(o.y, d.y, lo.y, hi.y, ref t0, ref t1) && Slab(o.z, d.z, lo.z, hi.z, ref t0, ref t1) && t0 >= 0 && t0 <= max)
					l.Add(new RaycastHit { collider = c, point = o + d * t0, distance = t0 });
			}
			return l;
		}
		static bool Slab(float o, float d, float lo, float hi, ref float t0, ref float t1)
		{
			if (Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
			float a = (lo - o) / d, b = (hi - o) / d;
			t0 = Math.Max(t0, Math.Min(a, b)); t1 = Math.Min(t1, Math.Max(a, b));
			return t0 <= t1;
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> l = new List<Collider>();
			foreach (Collider c in Collider.Live(layerMask))
			{
				c.Box(out Vector3 lo, out Vector3 hi);
				Vector3 q = new Vector3(Math.Clamp(position.x, lo.x, hi.x), Math.Clamp(position.y, lo.y, hi.y), Math.Clamp(position.z, lo.z, hi.z)) - position;
				if (Vector3.Dot(q, q) <= radius * radius) l.Add(c);
			}
			return l.ToArray();
		}
	}
}
