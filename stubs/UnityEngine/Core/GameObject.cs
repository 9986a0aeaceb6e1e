// Stand-in for the Unity engine (UnityEngine): GameObject, a node of the world holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keepOnLoad;

		/// <summary>
		/// A plain field here, so any string is kept; in Unity, setting a tag that is not defined
		/// throws.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error for other
		/// values.
		/// </summary>
		public int layer;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			Attach(rect ? new RectTransform() : new Transform());
			EngineHost.roots.Add(this);
			foreach(Type t in components) AddComponent(t);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			c.seq = ++EngineHost.seq;
			components.Add(c);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				for(Transform t = transform; t != null; t = t.parentT)
					if(!t.gameObject.active) return false;
				return !destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if(active == value) return;
			active = value;
			EngineHost.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// Adds a component (and the ones its [RequireComponent] names); Awake/OnEnable follow at once when active.
		public Component AddComponent(Type type)
		{
			if(typeof(Transform).IsAssignableFrom(type))
			{
				if(type == typeof(RectTransform) && !(transform is RectTransform)) transform.ReplaceWith(new RectTransform());
				return transform;
			}
			foreach(RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach(Type req in rc.types)
					if(!req.IsAbstract && GetComponent(req) == null) AddComponent(req);
			Component c = (Component)Activator.CreateInstance(type, true);
			Cloner.InitSerialized(c);
			Attach(c);
			EngineHost.Activate(c);
			return c;
		}

		public T GetComponent<T>() { Component c = GetComponent(typeof(T)); return c == null ? default(T) : (T)(object)c; }

		public Component GetComponent(Type type)
		{
			foreach(Component c in components)
				if(type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }

		public Component[] GetComponents(Type type)
		{
			return components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			Collect(this, type, includeInactive, list);
			return list.ToArray();
		}

		static void Collect(GameObject go, Type type, bool inactive, List<Component> list)
		{
			if(!inactive && !go.activeInHierarchy) return;
			foreach(Component c in go.components)
				if(type.IsInstanceOfType(c)) list.Add(c);
			foreach(Transform child in go.transform.children) Collect(child.gameObject, type, inactive, list);
		}

		static T[] Cast<T>(Component[] cs)
		{
			T[] r = new T[cs.Length];
			for(int i = 0; i < cs.Length; i++) r[i] = (T)(object)cs[i];
			return r;
		}

		// An active object by name, or by path "a/b" ("/a/b" = from a root).
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			string rest = string.Join("/", parts, 1, parts.Length - 1);
			foreach(GameObject go in EngineHost.AllObjects())
			{
				if(go.name != parts[0] || !go.activeInHierarchy) continue;
				if(name.StartsWith("/") && go.transform.parentT != null) continue;
				if(parts.Length == 1) return go;
				Transform t = go.transform.Find(rest);
				if(t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}
}
