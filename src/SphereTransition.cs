/*
 * Runs timed crossfades between sphere textures. SphereOut shows the old image while SphereIn,
 * carrying the new one, has its colour alpha ramped over about aFadeTime seconds; afterwards
 * SphereBase is shown again with the final texture and the helper spheres are hidden. UICover is
 * active for the whole fade, and Main's EasyTween is toggled at start and end so it returns to
 * where it began. The static entry points start coroutines on the single registered instance, so a
 * SphereTransition must have run Start before any transition is requested.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SphereTransition : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to run Start; later instances leave it unchanged.
	/// </summary>
	private static SphereTransition instance;
	private float aFadeTime = 1.0f;
	
	// Use this for initialization
	void Start () 
	{
		if (instance == null)
		{ 
			instance = this;
		}
	}

	public static void TransitionIn(GameObject SphereBase, GameObject SphereIn, GameObject SphereOut, Texture newTexture, GameObject Main, GameObject UICover, GameObject[] ObjsIn, GameObject[] ObjsOut)
	{
		instance.StartCoroutine(instance.FadeIn(SphereBase, SphereIn, SphereOut, newTexture, Main, UICover, ObjsIn, ObjsOut));
	}

	public static void TransitionOut(GameObject SphereBase, GameObject SphereIn, GameObject SphereOut, Texture originalTexture, GameObject Main, GameObject UICover, GameObject[] ObjsIn, GameObject[] ObjsOut)
	{
		instance.StartCoroutine(instance.FadeOut(SphereBase, SphereIn, SphereOut, originalTexture, Main, UICover, ObjsIn, ObjsOut));
	}

	public static void TransitionDetails(GameObject SphereBase, GameObject SphereIn, GameObject SphereOut, Texture newTexture, GameObject Main, GameObject UICover, GameObject[] ObjsIn, GameObject[] ObjsOut, GameObject DetailsView, ManagedFile TileData)
	{
		instance.StartCoroutine(instance.FadeDetails(SphereBase, SphereIn, SphereOut, newTexture, Main, UICover, ObjsIn, ObjsOut, DetailsView, TileData));
	}

	IEnumerator FadeIn(GameObject SphereBase, GameObject SphereIn, GameObject SphereOut, Texture newTexture, GameObject Main, GameObject UICover, GameObject[] ObjsIn, GameObject[] ObjsOut) 
	{
		EasyTween MainEasyTween = Main.GetComponent<EasyTween>();
		MaterialManager SphereBaseMatMan = SphereBase.GetComponent<MaterialManager>();
		MaterialManager SphereOutMatMan = SphereOut.GetComponent<MaterialManager>();
		MaterialManager SphereInMatMan = SphereIn.GetComponent<MaterialManager>();

        UICover.SetActive(true);
		MainEasyTween.OpenCloseObjectAnimation();

		SphereBase.SetActive(false);
		SphereIn.SetActive(true);
		SphereOut.SetActive(true);

		// The old texture goes to SphereOut before SphereBase is overwritten, so the outgoing
		// image stays visible under the fading sphere.
		SphereOutMatMan.Texture = SphereBaseMatMan.Texture;
		SphereBaseMatMan.Texture = newTexture;
		SphereInMatMan.Texture = newTexture;

		Color aColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		float t = 0.0f;
		aColor.a = t;
		SphereInMatMan.Color = aColor;
		
		
		// Each frame adds dt / aFadeTime; at 60 frames per second with aFadeTime 1, t grows by
		// about 0.0167 and reaches 1 after roughly 60 frames, where Clamp01 stops it exactly and
		// ends the loop.
		while (t < 1.0f) 
		{
			yield return null;

			t = Mathf.Clamp01(t + unscaledClampedDT() / aFadeTime);
			aColor.a = t;
			SphereInMatMan.Color = aColor;
			
		}


		aColor.a = 1.0f;
		SphereInMatMan.Color = aColor;
		
		SphereBase.SetActive(true);
		SphereIn.SetActive(false);
		SphereOut.SetActive(false);

        // Object lists are switched only after the fade, while UICover is still active.
        for(int i = 0; i < ObjsIn.Length; ++i )
        {
			ObjsIn[i].SetActive(true);
		}
        for(int i = 0; i < ObjsOut.Length; ++i)
        {
			ObjsOut[i].SetActive(false);
		}

        MainEasyTween.OpenCloseObjectAnimation();
        UICover.SetActive(false);
	}

	IEnumerator FadeDetails(GameObject SphereBase, GameObject SphereIn, GameObject SphereOut, Texture newTexture, GameObject Main, GameObject UICover, GameObject[] ObjsIn, GameObject[] ObjsOut, GameObject DetailsView, ManagedFile TileData) 
	{
		EasyTween MainEasyTween = Main.GetComponent<EasyTween>();
		MaterialManager SphereBaseMatMan = SphereBase.GetComponent<MaterialManager>();
		MaterialManager SphereOutMatMan = SphereOut.GetComponent<MaterialManager>();
		MaterialManager SphereInMatMan = SphereIn.GetComponent<MaterialManager>();

        UICover.SetActive(true);
		MainEasyTween.OpenCloseObjectAnimation();

		SphereBase.SetActive(false);
		SphereIn.SetActive(true);
		SphereOut.SetActive(true);

		SphereOutMatMan.Texture = SphereBaseMatMan.Texture;
		SphereBaseMatMan.Texture = newTexture;
		SphereInMatMan.Texture = newTexture;

		Color aColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		float t = 0.0f;
		aColor.a = t;
		SphereInMatMan.Color = aColor;
		
		while (t < 1.0f) 
		{
			yield return null;

			t = Mathf.Clamp01(t + unscaledClampedDT() / aFadeTime);
			aColor.a = t;
			SphereInMatMan.Color = aColor;
		}

		aColor.a = 1.0f;
		SphereInMatMan.Color = aColor;
		
		// The details view is filled with the tile data after the fade completes and before the
		// helper spheres hide.
		DetailsView.GetComponent<TileDetailsMananger>().Init(TileData);
		
		SphereBase.SetActive(true);
		SphereIn.SetActive(false);
		SphereOut.SetActive(false);

        MainEasyTween.OpenCloseObjectAnimation();
        UICover.SetActive(false);
	}

	IEnumerator FadeOut(GameObject SphereBase, GameObject SphereIn, GameObject SphereOut, Texture originalTexture, GameObject Main, GameObject UICover, GameObject[] ObjsIn, GameObject[] ObjsOut) 
	{
		EasyTween MainEasyTween = Main.GetComponent<EasyTween>();
		MaterialManager SphereBaseMatMan = SphereBase.GetComponent<MaterialManager>();
		MaterialManager SphereOutMatMan = SphereOut.GetComponent<MaterialManager>();
		MaterialManager SphereInMatMan = SphereIn.GetComponent<MaterialManager>();

        UICover.SetActive(true);
		MainEasyTween.OpenCloseObjectAnimation();

		SphereBase.SetActive(false);
		SphereIn.SetActive(true);
		SphereOut.SetActive(true);
        
		// SphereIn keeps the texture it already carries and fades from opaque to clear, revealing
		// the original texture on SphereOut beneath it.
		SphereBaseMatMan.Texture = originalTexture;
		SphereOutMatMan.Texture = originalTexture;

		Color aColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		float t = 1.0f;
		aColor.a = t;
		SphereInMatMan.Color = aColor;
		
		
		// Mirror of the fade-in: t falls by dt / aFadeTime per frame and Clamp01 stops it at
		// exactly 0.
		while (t > 0.0f) 
		{
			yield return null;

			t = Mathf.Clamp01(t - unscaledClampedDT() / aFadeTime);
			aColor.a = t;
			SphereInMatMan.Color = aColor;
		}
		aColor.a = 0.0f;
		SphereInMatMan.Color = aColor;
		
		SphereBase.SetActive(true);
		SphereIn.SetActive(false);
		SphereOut.SetActive(false);

        foreach (GameObject go in ObjsIn)
        {
            go.SetActive(true);
        }
        foreach (GameObject go in ObjsOut)
        {
            go.SetActive(false);
        }

        MainEasyTween.OpenCloseObjectAnimation();
        UICover.SetActive(false);
	}
	
	/// <summary>
	/// Ignores Time.timeScale so fades still run at a zero time scale; the lower bound keeps t
	/// moving every frame, and Time.maximumDeltaTime caps how far one long frame can advance the
	/// fade.
	/// </summary>
	float unscaledClampedDT () 
	{
		return Mathf.Clamp(Time.unscaledDeltaTime, 0.00001f, Time.maximumDeltaTime);
	}
}
