// Stand-in for UnityEngine.Object, Component, Behaviour, MonoBehaviour, GameObject, Coroutine and the yield
// instructions: the object lifecycle of the engine, written from how the game's scripts call it.
// Fields marked [NonSerialized] are the stand-in's bookkeeping: Instantiate does not copy them.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal string nm;
		[NonSerialized] internal bool dead, doomed;

		public string name
		{
			get { return this is Component c ? c.go.nm : nm; }
			set { if (this is Component c) c.go.nm = value; else nm = value; }
		}

		// A destroyed object equals null.
		public static bool operator ==(Object x, Object y)
		{
			bool a = (object)x == null || x.dead, b = (object)y == null || y.dead;
			return a || b ? a && b : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other) { return other is Object o && this == o; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { if (obj != null && !obj.doomed) { obj.doomed = true; Engine.doomed.Add(obj); } }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, false, default, default); }
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject g in Engine.roots.ToArray()) { T[] a = g.GetComponentsInChildren<T>(false); if (a.Length > 0) return a[0]; }
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awoken;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.tr; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { T[] a = go.GetComponentsInChildren<T>(false); return a.Length > 0 ? a[0] : default; }

		// Activation: Awake once, then OnEnable when enabled.
		internal void On()
		{
			if (dead) return;
			if (!awoken) { awoken = true; if (this is MonoBehaviour m) { Engine.behs.Add(m); m.Send(0); } }
			if (this is Behaviour b && b.en && !b.live && go.activeH && !dead) { b.live = true; (b as MonoBehaviour)?.Send(1); }
		}
		// Deactivation: OnDisable, coroutines stop.
		internal void Off()
		{
			if (this is Behaviour b && b.live) { b.live = false; (b as MonoBehaviour)?.Send(5); }
			(this as MonoBehaviour)?.StopAllCoroutines();
		}
	}

	public class Behaviour : Component
	{
		internal bool en = true;
		[NonSerialized] internal bool live; // OnEnable sent, OnDisable not yet: receives Start/Update
		public bool enabled
		{
			get { return en; }
			set
			{
				if (en == value) return;
				en = value;
				if (!awoken || !go.activeH) return;
				if (value) On(); else if (live) { live = false; (this as MonoBehaviour)?.Send(5); }
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;
		[NonSerialized] internal Delegate[] msg;
		[NonSerialized] internal List<Coroutine> cos = new List<Coroutine>();

		// Sends message i (Engine.Messages); exceptions are logged. Returns what an IEnumerator Start returns.
		internal object Send(int i, bool arg = false)
		{
			Delegate d = (msg ??= Engine.Bind(this))[i];
			if (d == null) return null;
			try { if (d is Action a) a(); else if (d is Action<bool> p) p(arg); else return ((Func<IEnumerator>)d)(); }
			catch (Exception e) { Debug.LogError(e); }
			return null;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			return Begin((IEnumerator)Engine.Find(GetType(), methodName, Type.EmptyTypes).Invoke(this, null), methodName);
		}
		internal Coroutine Begin(IEnumerator r, string n)
		{
			if (go.activeH) return Run(r, n);
			Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
			return null;
		}
		internal Coroutine Run(IEnumerator r, string n)
		{
			Coroutine c = new Coroutine { owner = this, routine = r, name = n };
			cos.Add(c); Engine.cos.Add(c); c.Step();
			return c;
		}
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in cos.ToArray()) if (c.routine == routine) c.Stop(); }
		public void StopCoroutine(string methodName) { foreach (Coroutine c in cos.ToArray()) if (c.name == methodName) c.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in cos.ToArray()) c.Stop(); }
		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Invoke(this, methodName, time, repeatRate); }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal Transform tr;
		[NonSerialized] internal bool active = true, activeH;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Transform()) { Engine.roots.Add(this); activeH = true; }
		internal GameObject(string name, Transform t) { nm = name; tr = t; t.go = this; comps.Add(t); }
		/// <summary>
		/// Any string is accepted here, unlike Unity, which throws when the tag is not defined in
		/// the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get { return tr; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return activeH; } }
		public void SetActive(bool value) { if (active != value) { active = value; Refresh(); } }

		// Recomputes activeInHierarchy: first the flags of the whole subtree, then the messages, depth-first.
		internal void Refresh()
		{
			bool h = active && !dead && (tr.p == null || tr.p.go.activeH);
			if (h == activeH) return;
			List<GameObject> l = new List<GameObject>();
			Mark(h, l);
			foreach (GameObject g in l)
				foreach (Component c in g.comps.ToArray()) { if (g.activeH != h) break; if (h) c.On(); else c.Off(); }
		}
		void Mark(bool h, List<GameObject> l) { activeH = h; l.Add(this); foreach (Transform k in tr.kids) if (k.go.active) k.go.Mark(h, l); }

		public T AddComponent<T>() where T : Component
		{
			Component c = (Component)Activator.CreateInstance(typeof(T), true);
			c.go = this;
			if (c is Transform n) { n.Take(tr); comps[0] = tr = n; return (T)c; }
			comps.Add(c);
			if (activeH) c.On();
			return (T)c;
		}
		public T GetComponent<T>() { foreach (Component c in comps) if (c is T t) return t; return default; }
		public T[] GetComponents<T>() { List<T> l = new List<T>(); foreach (Component c in comps) if (c is T t) l.Add(t); return l.ToArray(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		/// <summary>Inactive children included (the host and PBUtils walk whole templates).</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive) { List<T> l = new List<T>(); Collect(l, includeInactive); return l.ToArray(); }
		void Collect<T>(List<T> l, bool all)
		{
			if (!all && !activeH) return;
			foreach (Component c in comps) if (c is T t) l.Add(t);
			foreach (Transform k in tr.kids) k.go.Collect(l, all);
		}
	}

	public class YieldInstruction { }
	public class AsyncOperation : YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		internal int frame;
		internal double until;
		internal Coroutine wait, sub, waiter; // sub: a yielded bare IEnumerator, stopped with its parent
		internal Coroutine() { }

		internal bool Ready { get { return Time.frameCount > frame && (wait == null || wait.done) && Engine.now >= until - 1e-6; } }
		internal void Step()
		{
			object y;
			try { if (!routine.MoveNext()) { End(); return; } y = routine.Current; }
			catch (Exception e) { Debug.LogError(e); End(); return; }
			frame = Time.frameCount; wait = sub = null; until = 0;
			// Any other yielded value, an AsyncOperation included, waits only for the next frame;
			// Unity waits until an AsyncOperation is done.
			if (y is WaitForSeconds w) until = Engine.now + w.seconds;
			else if (y is Coroutine c) (wait = c).waiter = this;
			else if (y is IEnumerator e) (wait = sub = owner.Run(e, null)).waiter = this;
		}
		// A coroutine waiting on this one resumes in the same frame.
		void End() { Stop(); if (waiter != null && !waiter.done && waiter.wait == this) waiter.Step(); }
		internal void Stop() { done = true; owner.cos.Remove(this); sub?.Stop(); }
	}
}
