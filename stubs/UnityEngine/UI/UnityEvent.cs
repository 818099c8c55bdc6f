// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityEvent<T0>, UnityAction): Unity is a host this machine lacks.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		// A call wired in the editor: kept with the object, so a copy made by Instantiate calls
		// the copy's method. Runtime listeners are not copied, as in Unity.
		[Serializable]
		internal class PersistentCall
		{
			public Object target;
			public string methodName;
		}

		private List<PersistentCall> persistentCalls = new List<PersistentCall>();
		private readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		/// <summary>Host (Unity's editor wiring, not runtime API): call must be a method without
		/// arguments of a UnityEngine.Object, e.g. panel.BuyBtnClick.</summary>
		public void AddPersistentListener(UnityAction call)
		{
			Object target = call.Target as Object;
			if (target == null)
				throw new ArgumentException("A persistent listener must be a method of a UnityEngine.Object.");
			persistentCalls.Add(new PersistentCall { target = target, methodName = call.Method.Name });
		}

		public void Invoke()
		{
			// Unity's order: the editor's calls, then the runtime listeners. Copies, so a listener
			// may add or remove listeners while this runs.
			foreach (PersistentCall p in persistentCalls.ToArray())
			{
				if (p.target == null)
					continue;
				MethodInfo m = p.target.GetType().GetMethod(p.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), p.target, m))();
			}
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}

	public abstract class UnityEvent<T0>
	{
		private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in listeners.ToArray())
				call(arg0);
		}
	}
}
