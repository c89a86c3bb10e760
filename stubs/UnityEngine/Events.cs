// Stand-in for UnityEngine.Events: UnityEvent and UnityAction, and the editor's UnityEventTools for the calls a
// scene sets (persistent calls: run before the runtime listeners; Instantiate copies an EventTrigger's, bound to the copy).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase
	{
		readonly List<Delegate> calls = new List<Delegate>();
		internal readonly List<UnityAction> persistentCalls = new List<UnityAction>();
		internal void CopyPersistentCalls(UnityEventBase to, Func<object, object> remap)
		{
			foreach (UnityAction a in persistentCalls) to.persistentCalls.Add((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), remap(a.Target), a.Method));
		}
		// Only a scene builder adds these, never a call, so no snapshot is taken.
		protected void InvokePersistentCalls() { foreach (UnityAction a in persistentCalls) if (!(a.Target is Object o && o == null)) a(); }
		protected void Add(Delegate call) { calls.Add(call); }
		protected void Remove(Delegate call) { calls.RemoveAll(c => c.Equals(call)); }
		// A snapshot taken before the first call, in add order, skipping listeners of destroyed objects.
		protected IEnumerable<Delegate> Live()
		{
			foreach (Delegate d in calls.ToArray())
				if (!(d.Target is Object o && o == null)) yield return d;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke()
		{
			InvokePersistentCalls();
			foreach (UnityAction a in Live()) a();
		}
	}

	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0)
		{
			InvokePersistentCalls();
			foreach (UnityAction<T0> a in Live()) a(arg0);
		}
	}

	public abstract class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in Live()) a(arg0, arg1); }
	}
}

namespace UnityEditor.Events
{
	public static class UnityEventTools
	{
		public static void AddVoidPersistentListener(UnityEngine.Events.UnityEventBase unityEvent, UnityEngine.Events.UnityAction call) { unityEvent.persistentCalls.Add(call); }
	}
}
