// Stand-in for the Unity engine (UnityEngine): Transform, the hierarchy with local/world position, rotation, scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;

		// RectTransform keeps its position as anchoredPosition; this is where it hooks in.
		internal virtual Vector3 LocalPos { get { return lp; } set { lp = value; } }

		public Vector3 localPosition { get { return LocalPos; } set { LocalPos = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 position
		{
			get { return parentT == null ? LocalPos : parentT.TransformPoint(LocalPos); }
			set { LocalPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? lr : parentT.rotation * lr; }
			set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = LocalPos + lr * Vector3.Scale(ls, p);
			return parentT == null ? v : parentT.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = parentT == null ? p : parentT.InverseTransformPoint(p);
			return Unscale(Quaternion.Inverse(lr) * (v - LocalPos), ls);
		}


		static Vector3 Unscale(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) { Turn(Quaternion.Euler(eulers), relativeTo); }
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) { Turn(Quaternion.Euler(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) { Turn(Quaternion.AngleAxis(angle, axis), relativeTo); }

		void Turn(Quaternion q, Space relativeTo)
		{
			if(relativeTo == Space.Self) lr = lr * q;
			else rotation = q * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if(d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
		}

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }

		public Transform root { get { Transform t = this; while(t.parentT != null) t = t.parentT; return t; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		public bool IsChildOf(Transform p)
		{
			for(Transform t = this; t != null; t = t.parentT) if(t == p) return true;
			return false;
		}

		// A child by name or "a/b" path (inactive ones too).
		public Transform Find(string name)
		{
			Transform t = this;
			foreach(string part in name.Split('/'))
			{
				Transform next = null;
				foreach(Transform c in t.children) if(c.go.name == part) { next = c; break; }
				if(next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if(p == parentT) return;
			if(p != null && p.IsChildOf(this)) { Debug.LogError("Transform SetParent: a parent cannot be its own child"); return; }
			RectTransform rt = this as RectTransform;
			if(rt != null) rt.Sized(() => Reparent(p, worldPositionStays));
			else Reparent(p, worldPositionStays);
			EngineHost.Refresh(go);
		}

		void Reparent(Transform p, bool stays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if(parentT == null) EngineHost.roots.Remove(go); else parentT.children.Remove(this);
			parentT = p;
			if(p == null) EngineHost.roots.Add(go); else p.children.Add(this);
			if(!stays) return;
			position = pos;
			rotation = rot;
			ls = p == null ? scale : Unscale(scale, p.lossyScale);
		}

		internal IList Siblings() { return parentT == null ? (IList)EngineHost.roots : parentT.children; }

		public int GetSiblingIndex() { return Siblings().IndexOf(parentT == null ? (object)go : this); }

		public void SetSiblingIndex(int index)
		{
			IList s = Siblings();
			object me = parentT == null ? (object)go : this;
			s.Remove(me);
			s.Insert(Mathf.Clamp(index, 0, s.Count), me);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		// Puts another transform (a RectTransform) in this one's place: same values, parent, children.
		internal void ReplaceWith(Transform t)
		{
			t.lr = lr; t.ls = ls;
			t.parentT = parentT;
			t.LocalPos = LocalPos;
			if(parentT != null) parentT.children[parentT.children.IndexOf(this)] = t;
			foreach(Transform c in children) { c.parentT = t; t.children.Add(c); }
			t.go = go; t.seq = seq;
			go.components[0] = t;
			destroyed = true;
		}
	}
}
