// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent with runtime listeners and persistent
// (scene-stored) calls that name a method on a target, invoked by reflection as a wired button does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>A scene-stored call: the method named on the target, with an argument or none.</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public object argument;
		public bool hasArgument;
	}

	[Serializable]
	public class UnityEvent
	{
		// Stored with the scene, so Instantiate copies them and points targets at the copies.
		public List<PersistentCall> persistentCalls = new List<PersistentCall>();
		// Added at run time; not part of the scene, not copied.
		[NonSerialized] List<UnityAction> listeners = new List<UnityAction>();

		List<UnityAction> Listeners => listeners ?? (listeners = new List<UnityAction>());

		public void AddListener(UnityAction call) => Listeners.Add(call);

		/// <summary>Host/scene-facing: a stored call of target.methodName().</summary>
		public void AddPersistentListener(Object target, string methodName) =>
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });

		/// <summary>Host/scene-facing: a stored call of target.methodName(argument).</summary>
		public void AddPersistentListener(Object target, string methodName, object argument) =>
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });

		// Persistent calls first, then the runtime listeners, as the engine does.
		public void Invoke()
		{
			foreach (PersistentCall p in persistentCalls.ToArray())
			{
				if (p.target == null) continue;
				MethodInfo m = Find(p);
				if (m == null)
				{
					Debug.LogError("UnityEvent " + p.target.GetType().Name + "." + p.methodName + " not found");
					continue;
				}
				m.Invoke(p.target, BindingFlags.DoNotWrapExceptions, null, p.hasArgument ? new[] { p.argument } : null, null);
			}
			foreach (UnityAction a in Listeners.ToArray()) a();
		}

		// The named method on the target's type or a base, taking no parameter or one the argument fits.
		static MethodInfo Find(PersistentCall p)
		{
			for (Type t = p.target.GetType(); t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != p.methodName || ps.Length != (p.hasArgument ? 1 : 0)) continue;
					if (!p.hasArgument || p.argument == null || ps[0].ParameterType.IsInstanceOfType(p.argument)) return m;
				}
			return null;
		}
	}
}
