// Stand-in for the Unity engine (UnityEngine.EventSystems): UIBehaviour, EventSystem and BaseInputModule.
// The host says what lies under the pointer / at the centre of the gaze with EventSystem.PointerTarget.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public bool IsActive() => isActiveAndEnabled;
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();

		/// <summary>Host-facing: the object under the pointer or the gaze; null = nothing.</summary>
		public static GameObject PointerTarget { get; set; }

		/// <summary>The enabled event system (the first one turned on).</summary>
		public static EventSystem current => systems.Count > 0 ? systems[0] : null;

		static EventSystem() { EngineHost.OnReset += () => { systems.Clear(); PointerTarget = null; }; }

		void OnEnable() => systems.Add(this);
		void OnDisable() => systems.Remove(this);

		/// <summary>Fills raycastResults with what lies under the pointer: the host's PointerTarget when it is
		/// active and takes raycasts (a Graphic on it with raycastTarget off lets the ray through).</summary>
		public void RaycastAll(PointerEventData eventDataCurrent, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			GameObject go = PointerTarget;
			if (go == null || !go.activeInHierarchy) return;
			Graphic g = go.GetComponent<Graphic>();
			if (g != null && (!g.raycastTarget || !g.isActiveAndEnabled)) return;
			Vector3 at = go.transform.position;
			Camera cam = Camera.main;
			float distance = cam == null ? 1f : Vector3.Distance(cam.transform.position, at);
			raycastResults.Add(new RaycastResult { gameObject = go, distance = distance });
		}

		// Each frame the input modules on this object process the pointer.
		void Update()
		{
			foreach (BaseInputModule m in GetComponents<BaseInputModule>())
				if (m.enabled) m.Process();
		}
	}

	public abstract class BaseInputModule : UIBehaviour
	{
		protected EventSystem eventSystem => GetComponent<EventSystem>();

		public abstract void Process();
	}
}
