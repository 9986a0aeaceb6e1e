// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal long seq;
		internal bool awoken, enableSent, started;

		internal virtual bool IsEnabled { get { return true; } }

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.tag == t; }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return go.GetComponentsInChildren(type, includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool on = true;

		internal override bool IsEnabled { get { return on; } }

		// Turning on/off sends OnEnable/OnDisable when the object is active.
		public bool enabled
		{
			get { return on; }
			set
			{
				if(on == value) return;
				on = value;
				if(go != null) EngineHost.Activate(this);
			}
		}

		public bool isActiveAndEnabled { get { return on && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			object r = EngineHost.Call(this, methodName, value == null ? new object[0] : new object[] { value }, true);
			return r is IEnumerator ? Coroutine.Start(this, (IEnumerator)r, methodName) : null;
		}

		public void StopCoroutine(Coroutine routine) { if(routine != null) routine.Stop(); }
		public void StopCoroutine(IEnumerator routine) { Coroutine.StopWhere(c => c.owner == this && c.root == routine); }
		public void StopCoroutine(string methodName) { Coroutine.StopWhere(c => c.owner == this && c.method == methodName); }
		public void StopAllCoroutines() { Coroutine.StopWhere(c => c.owner == this); }

		public void Invoke(string methodName, float time)
		{
			EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, due = Time.time + time });
		}

		public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
