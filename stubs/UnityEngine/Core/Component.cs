// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour.
using System.Collections;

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
		/// <summary>
		/// The tags are only compared here, whereas Unity reports an error when the tag is not
		/// defined in the project.
		/// </summary>
		public bool CompareTag(string t) { return go.tag == t; }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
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
		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine); }

		public Coroutine StartCoroutine(string methodName)
		{
			return Coroutine.Start(this, EngineHost.Call(this, methodName, null, true) as IEnumerator);
		}
	}
}
