// Stand-in for the Unity engine's player loop: the host program's handle on the engine stand-in
// (scene registry, frame stepping, one-frame input, clipboard, platform). Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static class Engine
	{
		/// <summary>Game time of one frame.</summary>
		public const float FrameSeconds = 1f / 30f;

		/// <summary>The one clipboard that TextEditor.Copy/Paste use.</summary>
		public static string Clipboard = "";

		/// <summary>What Application.platform answers (desktop unless the host says otherwise).</summary>
		public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;

		internal static double now;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behs = new List<MonoBehaviour>(); // awoken, in awake order
		internal static readonly List<Coroutine> cos = new List<Coroutine>();
		internal static readonly List<Object> doomed = new List<Object>();
		static readonly List<Inv> invs = new List<Inv>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<(string name, bool add)> loads = new List<(string, bool)>();

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		/// <summary>Destroys every object at once and runs the scene's builder (the host's first load).</summary>
		public static void LoadScene(string name) { DestroyAll(); scenes[name](); }
		internal static void Load(string name, bool add)
		{
			if (scenes.ContainsKey(name)) loads.Add((name, add));
			else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}

		/// <summary>Runs one frame.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			now = Time.frameCount * (double)FrameSeconds;
			int n = behs.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour b = behs[i];
				if (b.live && !b.started) { b.started = true; if (b.Send(2) is IEnumerator e) b.Begin(e, null); }
			}
			n = behs.Count;
			for (int i = 0; i < n; i++) { MonoBehaviour b = behs[i]; if (b.live && b.started && b.msg[3] is Action a) Try(a); }
			n = invs.Count;
			for (int i = 0; i < n; i++)
			{
				Inv v = invs[i];
				if (v.b == null || v.b.dead || Time.frameCount <= v.frame || now < v.due - 1e-6) continue;
				if (v.rate < 0) v.b = null; else { v.due = now + v.rate; v.frame = Time.frameCount; }
				Try(v.a);
			}
			invs.RemoveAll(v => v.b == null || v.b.dead);
			n = cos.Count;
			for (int i = 0; i < n; i++) { Coroutine c = cos[i]; if (!c.done && c.Ready) c.Step(); }
			cos.RemoveAll(c => c.done);
			n = behs.Count;
			for (int i = 0; i < n; i++) { MonoBehaviour b = behs[i]; if (b.live && b.started && b.msg[4] is Action a) Try(a); }
			while (doomed.Count > 0) { Object[] d = doomed.ToArray(); doomed.Clear(); foreach (Object o in d) Kill(o); }
			if (loads.Count > 0)
			{
				var l = loads.ToArray();
				loads.Clear();
				foreach (var s in l) { if (!s.add) DestroyAll(); try { scenes[s.name](); } catch (Exception e) { Debug.LogError(e); } }
			}
			behs.RemoveAll(b => b.dead);
			Input.Clear();
		}
		/// <summary>Runs frames for the given seconds of game time.</summary>
		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds / FrameSeconds);
			if (n < 1 && seconds > 0) n = 1;
			for (int i = 0; i < n; i++) Frame();
		}
		/// <summary>Destroys everything at once, clears pending loads and input, and sets the clock to zero.</summary>
		public static void Reset()
		{
			DestroyAll();
			loads.Clear(); doomed.Clear(); invs.Clear(); cos.Clear(); behs.Clear();
			Input.Clear(); Input.mousePosition = Vector3.zero;
			Time.frameCount = 0; now = 0;
		}
		/// <summary>Every scene root, in creation order.</summary>
		public static IReadOnlyList<GameObject> Roots { get { return roots.ToArray(); } }
		/// <summary>Sends OnApplicationPause(paused) to every behaviour.</summary>
		public static void SendApplicationPause(bool paused) { foreach (MonoBehaviour b in behs.ToArray()) if (!b.dead && b.go.activeH) b.Send(7, paused); }
		/// <summary>Key down during the next frame only.</summary>
		public static void PressKey(KeyCode key) { Input.keys.Add(key); }
		/// <summary>Mouse moved to the screen point, button 0 down during the next frame only.</summary>
		public static void PressMouse(Vector3 screenPosition) { Input.mousePosition = screenPosition; Input.mouse = true; }
		/// <summary>Seeds UnityEngine.Random.</summary>
		public static void Seed(int seed) { UnityEngine.Random.rng = new System.Random(seed); }

		static void Try(Action a) { try { a(); } catch (Exception e) { Debug.LogError(e); } }

		// Messages, by index: MonoBehaviour.Send(i).
		static readonly string[] names = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy", "OnApplicationPause" };
		static readonly Dictionary<Type, MethodInfo[]> msgs = new Dictionary<Type, MethodInfo[]>();
		internal static Delegate[] Bind(MonoBehaviour b)
		{
			Type t = b.GetType();
			if (!msgs.TryGetValue(t, out MethodInfo[] ms))
			{
				msgs[t] = ms = new MethodInfo[names.Length];
				for (int i = 0; i < ms.Length; i++) ms[i] = Find(t, names[i], i == 7 ? new[] { typeof(bool) } : Type.EmptyTypes);
			}
			Delegate[] d = new Delegate[ms.Length];
			for (int i = 0; i < ms.Length; i++)
			{
				MethodInfo m = ms[i];
				Type dt = m == null ? null : m.ReturnType == typeof(IEnumerator) ? typeof(Func<IEnumerator>) : m.ReturnType != typeof(void) ? null : i == 7 ? typeof(Action<bool>) : typeof(Action);
				if (dt != null) d[i] = m.CreateDelegate(dt, b);
			}
			return d;
		}
		// The most-derived declaration, any visibility.
		internal static MethodInfo Find(Type t, string name, Type[] args)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
				if (m != null) return m;
			}
			return null;
		}

		class Inv { internal MonoBehaviour b; internal Action a; internal double due, rate; internal int frame; }
		internal static void Invoke(MonoBehaviour b, string name, float time, float rate)
		{
			MethodInfo m = Find(b.GetType(), name, Type.EmptyTypes);
			if (m == null) { Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called."); return; }
			invs.Add(new Inv { b = b, a = (Action)m.CreateDelegate(typeof(Action), b), due = now + time, rate = rate, frame = Time.frameCount });
		}

		static void DestroyAll() { foreach (GameObject g in roots.ToArray()) Kill(g); behs.RemoveAll(b => b.dead); }
		// Immediate destroy: OnDisable/OnDestroy, children with their parent; a component alone.
		internal static void Kill(Object o)
		{
			// Destroying a Transform on its own does nothing here and logs nothing, while Unity
			// refuses it with an error.
			if (o.dead) return;
			if (o is GameObject g)
			{
				Transform p = g.tr.p;
				KillTree(g);
				if (p != null) p.kids.Remove(g.tr); else roots.Remove(g);
			}
			else if (o is Component c) { if (!(c is Transform)) { Die(c); c.dead = true; c.go.comps.Remove(c); } }
			else o.dead = true;
		}
		static void KillTree(GameObject g)
		{
			Component[] cs = g.comps.ToArray();
			foreach (Component c in cs) Die(c);
			foreach (Transform k in g.tr.kids.ToArray()) KillTree(k.go);
			g.activeH = false; g.dead = true;
			foreach (Component c in cs) c.dead = true;
		}
		static void Die(Component c)
		{
			if (c.dead) return;
			c.Off();
			if (c.awoken) (c as MonoBehaviour)?.Send(6);
		}

		// Instantiate: copies the hierarchy, then the fields (references into it remapped), then wakes the copy.
		internal static Object Clone(Object o, bool pose, Vector3 pos, Quaternion rot)
		{
			GameObject src = o as GameObject ?? ((Component)o).go;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = Copy(src, null, map);
			root.nm = src.nm + "(Clone)";
			// Values other than Objects, arrays or Lists of Objects, and EventTrigger entry lists
			// pass through Remap unchanged. The clone therefore shares plain class instances and
			// other lists with the original, unlike Unity, whose Instantiate gives the copy its
			// own deserialized copies.
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component)
					foreach (FieldInfo f in Fields(kv.Key.GetType())) f.SetValue(kv.Value, Remap(f.GetValue(kv.Key), map));
			if (pose) { root.tr.lp = pos; root.tr.lr = rot; }
			roots.Add(root);
			root.Refresh();
			return map[o];
		}
		static GameObject Copy(GameObject s, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(s.nm, (Transform)Activator.CreateInstance(s.tr.GetType(), true)) { tag = s.tag, layer = s.layer, active = s.active };
			map[s] = g; map[s.tr] = g.tr;
			g.tr.p = parent; parent?.kids.Add(g.tr);
			foreach (Component c in s.comps)
				if (c != s.tr) { Component n = (Component)Activator.CreateInstance(c.GetType(), true); n.go = g; g.comps.Add(n); map[c] = n; }
			foreach (Transform k in s.tr.kids) Copy(k.go, g.tr, map);
			return g;
		}
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object r) ? r : v;
			if (v is List<EventTrigger.Entry> entries) return entries.ConvertAll(e => e.Copy(x => Remap(x, map)));
			Type t = v?.GetType();
			if (v is Array a && typeof(Object).IsAssignableFrom(t.GetElementType()))
			{
				Array n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(t.GetGenericArguments()[0]))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in l) n.Add(Remap(e, map));
				return n;
			}
			return v;
		}
		// Copied fields: game types as Unity serializes (public); stand-in types all but [NonSerialized]; never a UnityEvent.
		static readonly Dictionary<Type, List<FieldInfo>> fields = new Dictionary<Type, List<FieldInfo>>();
		static List<FieldInfo> Fields(Type t)
		{
			if (fields.TryGetValue(t, out List<FieldInfo> l)) return l;
			l = new List<FieldInfo>();
			// For game types, only public non-readonly fields are copied, so a private
			// [SerializeField] field keeps the new instance's value. Unity copies such fields.
			// UnityEvent fields likewise keep what the new instance's constructor gave them, while
			// Unity carries over an event's persistent listeners.
			for (Type b = t; b != typeof(Object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !typeof(UnityEventBase).IsAssignableFrom(f.FieldType) && (b.Assembly == typeof(Object).Assembly || f.IsPublic && !f.IsInitOnly)) l.Add(f);
			return fields[t] = l;
		}
	}
}
