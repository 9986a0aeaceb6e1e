// Stand-in for the Unity engine (UnityEngine): Transform, the hierarchy with local/world position, rotation, scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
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

		/// <summary>
		/// Scales are multiplied axis by axis and rotation is ignored; Unity derives lossyScale
		/// from the world matrix, so under rotated, non-uniformly scaled parents the values differ.
		/// </summary>
		public Vector3 lossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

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

		public void Rotate(Vector3 eulers) { lr = lr * Quaternion.Euler(eulers); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		/// <summary>
		/// Read-only in this stub; Unity's parent also has a setter, which reparents while keeping
		/// the world position.
		/// </summary>
		public Transform parent { get { return parentT; } }

		public Transform root { get { Transform t = this; while(t.parentT != null) t = t.parentT; return t; } }

		public int childCount { get { return children.Count; } }

		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here; Unity throws a
		/// UnityException for it.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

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

		public void SetAsLastSibling()
		{
			if(parentT == null) { EngineHost.roots.Remove(go); EngineHost.roots.Add(go); }
			else { parentT.children.Remove(this); parentT.children.Add(this); }
		}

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
