// Stand-in for UnityEngine.Transform and RectTransform: the scene hierarchy and poses (local TRS, world
// values through the parent chain).
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component
	{
		internal Vector3 lp, ls = new Vector3(1, 1, 1);
		internal Quaternion lr = Quaternion.identity;
		[NonSerialized] internal Transform p;
		[NonSerialized] internal List<Transform> kids = new List<Transform>();

		public Vector3 position { get { return p == null ? lp : p.Point(lp); } set { lp = p == null ? value : p.Local(value); } }
		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion rotation { get { return p == null ? lr : p.rotation * lr; } set { lr = p == null ? value : p.rotation.Inv * value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 eulerAngles { get { return rotation.Euler(); } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		public Transform parent { get { return p; } }
		public Transform root { get { Transform t = this; while (t.p != null) t = t.p; return t; } }
		public int childCount { get { return kids.Count; } }
		public Transform GetChild(int index) { return kids[index]; }

		// Local point of this transform to world, and back.
		internal Vector3 Point(Vector3 v) { for (Transform t = this; t != null; t = t.p) v = t.lr * Vector3.Scale(t.ls, v) + t.lp; return v; }
		internal Vector3 Local(Vector3 v) { if (p != null) v = p.Local(v); return Div(lr.Inv * (v - lp), ls); }
		internal Vector3 Lossy { get { return p == null ? ls : Vector3.Scale(p.Lossy, ls); } }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }

		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 wp = position, s = Lossy;
			Quaternion wr = rotation;
			if (p != null) p.kids.Remove(this); else Engine.roots.Remove(go);
			p = parent;
			if (p != null) p.kids.Add(this); else Engine.roots.Add(go);
			if (worldPositionStays) { position = wp; rotation = wr; ls = p == null ? s : Div(s, p.Lossy); }
			go.Refresh();
		}
		// AddComponent<RectTransform>: the new transform takes the place of the old one.
		internal void Take(Transform o)
		{
			lp = o.lp; lr = o.lr; ls = o.ls; p = o.p; kids = o.kids;
			foreach (Transform k in kids) k.p = this;
			if (p != null) p.kids[p.kids.IndexOf(o)] = this;
			o.dead = true;
		}

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// Unlike Unity, setting anchoredPosition here leaves the transform's position unchanged.
		/// </summary>
		public Vector2 anchoredPosition { get; set; }
		/// <summary>
		/// Unity computes rect from the anchors and size and gives it no setter; here it is a plain
		/// value, 100 by 100 unless set.
		/// </summary>
		public Rect rect { get; set; } = new Rect(0, 0, 100, 100);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}
}
