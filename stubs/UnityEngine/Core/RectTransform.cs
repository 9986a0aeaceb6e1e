// Stand-in for the Unity engine (UnityEngine): RectTransform, a Transform laid out as a rectangle in its parent's rect.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		Vector2 aMin = new Vector2(0.5f, 0.5f), aMax = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f);
		Vector2 pos, size = new Vector2(100f, 100f);

		// Local position = the anchor reference point in the parent's rect + anchoredPosition.
		internal override Vector3 LocalPos
		{
			get { Vector2 r = AnchorRef(); return new Vector3(r.x + pos.x, r.y + pos.y, lp.z); }
			set { Vector2 r = AnchorRef(); pos = new Vector2(value.x - r.x, value.y - r.y); lp.z = value.z; }
		}

		Rect ParentRect()
		{
			RectTransform p = parentT as RectTransform;
			return p == null ? new Rect(0, 0, 0, 0) : p.rect;
		}

		Vector2 AnchorRef()
		{
			Rect pr = ParentRect();
			Vector2 a = new Vector2(Mathf.LerpUnclamped(aMin.x, aMax.x, piv.x), Mathf.LerpUnclamped(aMin.y, aMax.y, piv.y));
			return new Vector2(pr.x + a.x * pr.width, pr.y + a.y * pr.height);
		}

		public Rect rect
		{
			get
			{
				Rect pr = ParentRect();
				float w = pr.width * (aMax.x - aMin.x) + size.x, h = pr.height * (aMax.y - aMin.y) + size.y;
				return new Rect(-piv.x * w, -piv.y * h, w, h);
			}
		}

		public Vector2 anchorMin { get { return aMin; } set { Sized(() => aMin = value); } }
		public Vector2 anchorMax { get { return aMax; } set { Sized(() => aMax = value); } }
		public Vector2 pivot { get { return piv; } set { piv = value; } }
		public Vector2 anchoredPosition { get { return pos; } set { pos = value; } }
		public Vector2 sizeDelta { get { return size; } set { Sized(() => size = value); } }

		public Vector2 offsetMin
		{
			get { return pos - Vector2.Scale(size, piv); }
			set
			{
				Vector2 d = value - offsetMin;
				Sized(() => { size -= d; pos += Vector2.Scale(d, Vector2.one - piv); });
			}
		}

		public Vector2 offsetMax
		{
			get { return pos + Vector2.Scale(size, Vector2.one - piv); }
			set
			{
				Vector2 d = value - offsetMax;
				Sized(() => { size += d; pos += Vector2.Scale(d, piv); });
			}
		}

		// Corners in local space: bottom-left, top-left, top-right, bottom-right.
		public void GetLocalCorners(Vector3[] corners)
		{
			Rect r = rect;
			corners[0] = new Vector3(r.x, r.y, 0);
			corners[1] = new Vector3(r.x, r.y + r.height, 0);
			corners[2] = new Vector3(r.x + r.width, r.y + r.height, 0);
			corners[3] = new Vector3(r.x + r.width, r.y, 0);
		}

		public void GetWorldCorners(Vector3[] corners)
		{
			GetLocalCorners(corners);
			for(int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
		}

		// Runs a change, then sends OnRectTransformDimensionsChange to every object (this and below) whose size changed.
		internal void Sized(Action change)
		{
			List<KeyValuePair<RectTransform, Vector2>> before = new List<KeyValuePair<RectTransform, Vector2>>();
			Sizes(this, before);
			change();
			foreach(KeyValuePair<RectTransform, Vector2> e in before)
			{
				Rect r = e.Key.rect;
				if(r.width != e.Value.x || r.height != e.Value.y) EngineHost.SendAll(e.Key.go, "OnRectTransformDimensionsChange");
			}
		}

		static void Sizes(Transform t, List<KeyValuePair<RectTransform, Vector2>> list)
		{
			RectTransform rt = t as RectTransform;
			if(rt != null) { Rect r = rt.rect; list.Add(new KeyValuePair<RectTransform, Vector2>(rt, new Vector2(r.width, r.height))); }
			foreach(Transform c in t.children) Sizes(c, list);
		}

		internal void CopyRect(RectTransform o)
		{
			aMin = o.aMin; aMax = o.aMax; piv = o.piv; pos = o.pos; size = o.size;
		}
	}
}
