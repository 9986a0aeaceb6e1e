using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on the splash canvas kept into Menu2D; fades it out once the menu is ready, then destroys it.
/// </summary>
public class IntroCanvasManager : MonoBehaviour {

	public float FadeDuration = 0.5f;

	private bool isFading;

	/// <summary>
	/// Later calls while the fade runs are ignored, as the menu may ask more than once.
	/// </summary>
	public void FadeOut() {
		if (isFading) return;
		Debug.Log("IntroCanvasManager FadeOut");
		isFading = true;
		StartCoroutine(FadeOutRoutine());
	}

	private IEnumerator FadeOutRoutine() {
		// Unscaled time, so a paused time scale does not hold the splash on screen.
		float t = 0f;
		while (t < FadeDuration) {
			t += Time.unscaledDeltaTime;
			FadeInOutElements.SetAlphaValue(transform, 1f - Mathf.Clamp01(t / FadeDuration));
			yield return null;
		}
		Destroy(gameObject);
	}
}
