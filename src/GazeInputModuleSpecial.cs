using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// Gaze input of the Cardboard rig: whatever lies at the centre of view gets pointer enter / exit,
/// and is clicked by the trigger or by a gaze that rests on it for DwellTime.
/// </summary>
public class GazeInputModuleSpecial : BaseInputModule {

	/// <summary>
	/// Seconds of scaled time a gaze must rest on a clickable object to click it.
	/// </summary>
	public float DwellTime = 2f;

	/// <summary>
	/// The rig's reticle; found at "Head/Main Camera/ReticleHolder" of the rig when left empty.
	/// </summary>
	public ReticleIconManager Reticle;

	/// <summary>
	/// What lies at the centre of view this frame and how far; read by the crosshair.
	/// </summary>
	public GameObject GazedObject { get; private set; }
	public float GazedDistance { get; private set; }

	private PointerEventData pointerData;
	private List<RaycastResult> results = new List<RaycastResult>();
	private float dwell;
	// Set once the gazed object has been clicked, so one look clicks it only once.
	private bool clicked;

	void Start() {
		if (Reticle == null && transform.parent != null) {
			Transform holder = transform.parent.FindChild("Head/Main Camera/ReticleHolder");
			if (holder != null) Reticle = holder.GetComponent<ReticleIconManager>();
		}
	}

	public override void Process() {
		if (pointerData == null) {
			pointerData = new PointerEventData(eventSystem);
		}
		pointerData.position = new Vector2(Screen.width / 2f, Screen.height / 2f);
		results.Clear();
		eventSystem.RaycastAll(pointerData, results);
		RaycastResult hit = results.Count > 0 ? results[0] : new RaycastResult();
		pointerData.pointerCurrentRaycast = hit;
		GazedObject = hit.gameObject;
		GazedDistance = hit.distance;

		if (GazedObject != pointerData.pointerEnter) {
			if (pointerData.pointerEnter != null) {
				ExecuteEvents.ExecuteHierarchy(pointerData.pointerEnter, pointerData, ExecuteEvents.pointerExitHandler);
			}
			pointerData.pointerEnter = GazedObject;
			if (GazedObject != null) {
				ExecuteEvents.ExecuteHierarchy(GazedObject, pointerData, ExecuteEvents.pointerEnterHandler);
			}
			dwell = 0f;
			clicked = false;
		}

		if (GazedObject != null && Input.GetMouseButtonDown(0)) {
			Click();
		}

		// Only a clickable object (a click handler up its hierarchy) fills the reticle.
		bool dwelling = GazedObject != null && !clicked && ExecuteEvents.GetEventHandler<IPointerClickHandler>(GazedObject) != null;
		if (dwelling) {
			dwell += Time.deltaTime;
			if (dwell >= DwellTime) Click();
		}
		if (Reticle != null) {
			if (dwelling && !clicked) Reticle.SetGazing(dwell / DwellTime);
			else Reticle.SetDefault();
		}
	}

	private void Click() {
		Debug.Log("GazeInputModuleSpecial Click " + GazedObject.name);
		clicked = true;
		pointerData.pointerPress = ExecuteEvents.ExecuteHierarchy(GazedObject, pointerData, ExecuteEvents.pointerDownHandler);
		ExecuteEvents.ExecuteHierarchy(GazedObject, pointerData, ExecuteEvents.pointerUpHandler);
		ExecuteEvents.ExecuteHierarchy(GazedObject, pointerData, ExecuteEvents.pointerClickHandler);
		pointerData.pointerPress = null;
	}

	/// <summary>
	/// Leaves the gazed object when the rig goes back to flat mode, so nothing stays highlighted.
	/// </summary>
	void OnDisable() {
		if (pointerData != null) {
			if (pointerData.pointerEnter != null) {
				ExecuteEvents.ExecuteHierarchy(pointerData.pointerEnter, pointerData, ExecuteEvents.pointerExitHandler);
			}
			pointerData.pointerEnter = null;
		}
		GazedObject = null;
		if (Reticle != null) Reticle.SetDefault();
	}
}
