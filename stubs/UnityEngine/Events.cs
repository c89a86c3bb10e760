// Stand-in for UnityEngine.Events: UnityEvent and UnityAction (runtime listeners only).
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
		public void Invoke() { foreach (UnityAction a in Live()) a(); }
	}

	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Live()) a(arg0); }
	}

	public abstract class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in Live()) a(arg0, arg1); }
	}
}
