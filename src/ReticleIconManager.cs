/*
 * Switches the reticle between its default rings and a gaze-progress fill, and fades the default
 * rings. SetDefault and SetGazing toggle which objects are active. SetAlpha eases currentAlpha
 * toward a target and applies it to the default rings' configured colours, and the value carries
 * over between calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReticleIconManager: MonoBehaviour {

	public bool FloatToTarget = true;
    public bool FloatToActiveZone;

    public bool AlwaysOn;
    public float DefaultDistance = 0.2f;
    public float DistanceToTarget = 0.98f;
    public GameObject DefaultOuter;
    public GameObject DefaultInner;
    public GameObject GazeBG;
    public GameObject GazeFG;
    public Color DefaultOuterColour;
    public Color DefaultInnerColour;
    /// <summary>
    /// Starts at 0, so the default rings are fully transparent until SetAlpha raises it.
    /// </summary>
    private float currentAlpha = 0;

    public void SetDefault() {
        DefaultOuter.SetActive(true);
        DefaultInner.SetActive(true);
        GazeBG.SetActive(false);
        GazeFG.SetActive(false);
    }

    public void SetGazing(float progress) {
        DefaultOuter.SetActive(false);
        DefaultInner.SetActive(false);
        GazeBG.SetActive(true);
        GazeFG.SetActive(true);
        // GazeFG must carry an Image. Unity clamps fillAmount to 0..1, so 0.5 fills half the ring.
        GazeFG.GetComponent<Image>().fillAmount = progress;
    }

    /// <summary>
    /// Eases toward targetAlpha each call: with divider 4, alpha goes 0 to 0.25 for targetAlpha = 1.
    /// A divider of 1 jumps straight there; 0 gives infinity or NaN.
    /// </summary>
    public void SetAlpha(float targetAlpha, float transitionRateDivider) {
        currentAlpha = currentAlpha + (targetAlpha - currentAlpha) / transitionRateDivider;
        // Only the default rings are tinted; the gaze objects keep their own colours.
        DefaultOuter.GetComponent<Image>().color = new Color(DefaultOuterColour.r, DefaultOuterColour.g, DefaultOuterColour.b, DefaultOuterColour.a * currentAlpha);
        DefaultInner.GetComponent<Image>().color = new Color(DefaultInnerColour.r, DefaultInnerColour.g, DefaultInnerColour.b, DefaultInnerColour.a * currentAlpha);
    }
}
