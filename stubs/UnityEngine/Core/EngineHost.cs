// Stand-in for the Unity engine (UnityEngine): the host side of the engine — the world, the frame loop, messages, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<string> pendingScenes = new List<string>();
		internal static string activeScene = "";
		internal static int building;
		internal static long seq;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		public static event Action OnReset;
		public static event Action<float> BeforeUpdate;

		public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }

		// Empties the world and puts every stand-in back to its defaults.
		public static void Reset()
		{
			foreach(GameObject go in AllObjects())
			{
				go.destroyed = true;
				foreach(Component c in go.components) c.destroyed = true;
			}
			roots.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			scenes.Clear();
			pendingScenes.Clear();
			activeScene = "";
			building = 0;
			Time.Reset();
			SceneManager.Reset();
			if(OnReset != null) OnReset();
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void LoadScene(string name)
		{
			Action build;
			if(!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach(GameObject go in roots.ToArray())
				if(!go.keepOnLoad) DestroyNow(go);
			activeScene = name;
			Build(build);
			SceneManager.RaiseLoaded(new Scene { sceneName = name }, LoadSceneMode.Single);
		}

		// Runs code that creates objects as a stored scene does: Awake/OnEnable only once it returns, in creation order.
		static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if(building > 0) return;
			List<Component> comps = new List<Component>();
			foreach(GameObject go in AllObjects()) comps.AddRange(go.components);
			comps.Sort((a, b) => a.seq.CompareTo(b.seq));
			foreach(Component c in comps) Activate(c);
		}

		public static void Frame(float deltaTime)
		{
			Time.Advance(deltaTime);
			if(BeforeUpdate != null) BeforeUpdate(Time.unscaledDeltaTime);
			foreach(Component c in Live())
				if(Alive(c) && c.enableSent && !c.started) { c.started = true; Call(c, "Start", null, false); }
			foreach(Component c in Live())
				if(Alive(c) && c.started && c.enableSent) Call(c, "Update", null, false);
			foreach(Coroutine co in coroutines.ToArray())
				if(!co.finished && co.Ready()) co.Step();
			foreach(Component c in Live())
				if(Alive(c) && c.started && c.enableSent) Call(c, "LateUpdate", null, false);
			EndOfFrame();
		}

		static bool Alive(Component c) { return !c.destroyed && c.go.activeInHierarchy; }

		static void EndOfFrame()
		{
			foreach(KeyValuePair<Object, float> d in pendingDestroy.ToArray())
			{
				if(d.Value > Time.time) continue;
				pendingDestroy.Remove(d);
				DestroyNow(d.Key);
			}
			string[] loads = pendingScenes.ToArray();
			pendingScenes.Clear();
			foreach(string l in loads) LoadScene(l);
		}

		// Frames of deltaTime until `seconds` of unscaled time have passed.
		public static void Run(float seconds, float deltaTime = 1f / 30f)
		{
			double passed = 0;
			while(passed < seconds - 1e-4)
			{
				Frame(deltaTime);
				passed += deltaTime;
			}
		}

		public static void Quit() { Broadcast("OnApplicationQuit"); }
		public static void SetFocus(bool focus) { Broadcast("OnApplicationFocus", focus); }

		static void Broadcast(string message, params object[] args)
		{
			foreach(Component c in Live())
				if(Alive(c) && c.awoken) Call(c, message, args, false);
		}

		// Every object of the world, parents before children.
		internal static List<GameObject> AllObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach(GameObject go in roots) Add(go.transform, list);
			return list;
		}

		static void Add(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach(Transform c in t.children) Add(c, list);
		}

		// Components of active objects, in creation order.
		static List<Component> Live()
		{
			List<Component> list = new List<Component>();
			foreach(GameObject go in AllObjects())
				if(go.activeInHierarchy) list.AddRange(go.components);
			// The creation order set here decides the order of every message; Unity follows the
			// Script Execution Order settings and otherwise promises no order between scripts.
			list.Sort((a, b) => a.seq.CompareTo(b.seq));
			return list;
		}

		// Brings a component's messages in line with its state: Awake on first activity, OnEnable/OnDisable as it turns on/off.
		internal static void Activate(Component c)
		{
			bool on = !c.destroyed && c.go.activeInHierarchy && c.IsEnabled;
			if(!on && c.enableSent)
			{
				c.enableSent = false;
				Call(c, "OnDisable", null, false);
			}
			if(building > 0 || c.destroyed || !c.go.activeInHierarchy) return;
			if(!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake", null, false);
			}
			if(!c.destroyed && !c.enableSent && c.go.activeInHierarchy && c.IsEnabled)
			{
				c.enableSent = true;
				Call(c, "OnEnable", null, false);
			}
		}

		// After an object's activity changed: messages to it and everything below it; coroutines of inactive ones stop.
		internal static void Refresh(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			Add(go.transform, all);
			List<Component> comps = new List<Component>();
			foreach(GameObject o in all) comps.AddRange(o.components);
			comps.Sort((a, b) => a.seq.CompareTo(b.seq));
			foreach(Component c in comps) Activate(c);
			if(!go.activeInHierarchy) Coroutine.StopWhere(co => all.Contains(co.owner.go));
		}

		internal static void SendAll(GameObject go, string message)
		{
			if(building > 0 || !go.activeInHierarchy) return;
			foreach(Component c in go.components.ToArray())
				if(c.awoken && !c.destroyed) Call(c, message, null, false);
		}

		internal static void DestroyNow(Object obj)
		{
			if(obj == null) return;
			GameObject go = obj as GameObject;
			if(go == null)
			{
				Component c = obj as Component;
				if(c is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
				if(c != null) { Gone(c); c.go.components.Remove(c); }
				else obj.destroyed = true;
				return;
			}
			List<GameObject> all = new List<GameObject>();
			Add(go.transform, all);
			List<Component> comps = new List<Component>();
			foreach(GameObject o in all) comps.AddRange(o.components);
			foreach(Component c in comps)
				if(c.enableSent) { c.enableSent = false; Call(c, "OnDisable", null, false); }
			foreach(Component c in comps) Gone(c);
			Transform t = go.transform;
			if(t.parentT == null) roots.Remove(go); else t.parentT.children.Remove(t);
			foreach(GameObject o in all) o.destroyed = true;
		}

		static void Gone(Component c)
		{
			if(c.destroyed) return;
			if(c.enableSent) { c.enableSent = false; Call(c, "OnDisable", null, false); }
			if(c.awoken) Call(c, "OnDestroy", null, false);
			c.destroyed = true;
			Coroutine.StopWhere(co => co.owner == c);
		}

		// Calls a message by name (any visibility, declared on the type or a base); an IEnumerator result runs as a coroutine.
		internal static object Call(Component c, string name, object[] args, bool warn)
		{
			if(args == null) args = new object[0];
			MethodInfo m = Find(c.GetType(), name, args.Length);
			if(m == null)
			{
				if(warn) Debug.LogError("Trying to call method " + c.GetType().Name + "." + name + " which does not exist");
				return null;
			}
			object r;
			try { r = m.Invoke(c, args); }
			catch(TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			// Here any message that returns an IEnumerator from a MonoBehaviour starts a
			// coroutine, Update included; Unity runs Start and some other messages as coroutines
			// but reports an error for an Update coroutine.
			if(r is IEnumerator && !warn && c is MonoBehaviour) Coroutine.Start((MonoBehaviour)c, (IEnumerator)r);
			return r;
		}

		static MethodInfo Find(Type type, string name, int argc)
		{
			Dictionary<string, MethodInfo> byName;
			if(!messages.TryGetValue(type, out byName)) messages[type] = byName = new Dictionary<string, MethodInfo>();
			string key = name + "/" + argc;
			MethodInfo found;
			if(byName.TryGetValue(key, out found)) return found;
			for(Type t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if(m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition) { found = m; break; }
			byName[key] = found;
			return found;
		}
	}
}
