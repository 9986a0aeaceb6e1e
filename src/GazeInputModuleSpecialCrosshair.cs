using UnityEngine;

/// <summary>
/// Places the gaze reticle in front of the camera, at the gazed object or at the default
/// distance, and eases it in over a target.
/// </summary>
[RequireComponent(typeof(GazeInputModuleSpecial))]
public class GazeInputModuleSpecialCrosshair : MonoBehaviour {

	/// <summary>
	/// Set on a Vive: the reticle stays hidden for the rest of the run.
	/// </summary>
	public static bool ReticlePerminentlyDisabled;

	/// <summary>
	/// Passed to ReticleIconManager.SetAlpha: each frame closes 1/AlphaRateDivider of the gap.
	/// </summary>
	public float AlphaRateDivider = 4f;

	private GazeInputModuleSpecial gaze;

	// LateUpdate, so the gaze of this frame (the event system's Update) is already known.
	void LateUpdate() {
		if (gaze == null) {
			gaze = GetComponent<GazeInputModuleSpecial>();
		}
		ReticleIconManager reticle = gaze.Reticle;
		if (reticle == null) return;

		if (ReticlePerminentlyDisabled) {
			reticle.gameObject.SetActive(false);
			return;
		}

		bool onTarget = gaze.GazedObject != null;
		float distance = reticle.FloatToTarget && onTarget ? gaze.GazedDistance * reticle.DistanceToTarget : reticle.DefaultDistance;
		reticle.transform.localPosition = new Vector3(0f, 0f, distance);
		reticle.SetAlpha(onTarget || reticle.AlwaysOn ? 1f : 0f, AlphaRateDivider);
	}
}
