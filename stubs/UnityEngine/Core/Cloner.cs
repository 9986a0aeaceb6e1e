// Stand-in for the Unity engine (UnityEngine): Instantiate's deep copy of objects, with references into the copy remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// A GameObject (or a component's object) with its children; a copy of a child is a root at the child's world place.
		internal static Object Clone(Object original)
		{
			if(original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> made = new List<KeyValuePair<Component, Component>>();
			GameObject copy;
			EngineHost.building++;
			try
			{
				copy = CopyTree(src, map, made);
				foreach(KeyValuePair<Component, Component> m in made)
				{
					CopyFields(m.Key, m.Value, m.Key.GetType(), map, 0);
					if(m.Key is Behaviour) ((Behaviour)m.Value).on = ((Behaviour)m.Key).on;
				}
				copy.name = src.name + "(Clone)";
				Transform t = copy.transform, st = src.transform;
				if(st.parentT != null) { t.position = st.position; t.rotation = st.rotation; t.ls = st.lossyScale; }
			}
			finally { EngineHost.building--; }
			if(EngineHost.building == 0) EngineHost.Refresh(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> made)
		{
			GameObject go = new GameObject(src.name);
			go.active = src.active;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			Transform st = src.transform;
			if(st is RectTransform) { go.transform.ReplaceWith(new RectTransform()); ((RectTransform)go.transform).CopyRect((RectTransform)st); }
			Transform t = go.transform;
			t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
			map[st] = t;
			foreach(Component c in src.components)
			{
				if(c is Transform) continue;
				Component n = (Component)Create(c.GetType());
				go.Attach(n);
				map[c] = n;
				made.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach(Transform child in st.children)
			{
				GameObject cc = CopyTree(child.gameObject, map, made);
				EngineHost.roots.Remove(cc);
				cc.transform.parentT = t;
				t.children.Add(cc.transform);
			}
			return go;
		}

		// As the engine's serializer does for a new script: serialized arrays, lists and [Serializable] classes are never null.
		internal static void InitSerialized(Component c)
		{
			for(Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach(FieldInfo f in t.GetFields(Fields))
				{
					Type ft = f.FieldType;
					if(f.IsLiteral || f.IsInitOnly || f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if(ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if(ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Create(ft));
					else if(ft.IsClass && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false)) f.SetValue(c, Create(ft));
				}
		}

		static object Create(Type type)
		{
			try { return Activator.CreateInstance(type, true); }
			catch(MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
		}

		// Engine stand-in types copy every field; the game's types what the engine serializes (public or [SerializeField]).
		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
		{
			for(Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				bool all = t.Assembly == typeof(Object).Assembly;
				foreach(FieldInfo f in t.GetFields(Fields))
				{
					if(f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if(!all && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || typeof(Delegate).IsAssignableFrom(f.FieldType))) continue;
					object v = f.GetValue(from);
					bool ok;
					object c = Value(v, map, depth, all, out ok);
					if(ok) f.SetValue(to, c);
				}
			}
		}

		static object Value(object v, Dictionary<Object, Object> map, int depth, bool all, out bool ok)
		{
			ok = true;
			if(v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Delegate) return v;
			Object o = v as Object;
			if(!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			if(depth > 10) return v;
			Type type = v.GetType();
			if(type.IsArray)
			{
				Array a = (Array)v, n = Array.CreateInstance(type.GetElementType(), a.Length);
				for(int i = 0; i < a.Length; i++) n.SetValue(Value(a.GetValue(i), map, depth + 1, all, out ok), i);
				ok = true;
				return n;
			}
			// A list is copied whatever its element type, whereas Unity's serializer leaves out a
			// list whose elements it cannot serialize, so that field would keep the clone's own
			// default.
			if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)v, n = (IList)Activator.CreateInstance(type);
				foreach(object e in l) n.Add(Value(e, map, depth + 1, all, out ok));
				ok = true;
				return n;
			}
			// A struct is copied whole even when it lacks [Serializable], whereas Unity's
			// serializer skips a custom struct field without it, so that field would stay default
			// in the clone.
			if(type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false))
			{
				object n = type.IsValueType ? memberwise.Invoke(v, null) : Create(type);
				CopyFields(v, n, type, map, depth + 1);
				return n;
			}
			ok = all;
			return v;
		}
	}
}
