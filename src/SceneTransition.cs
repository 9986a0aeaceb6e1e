/*
 * Keeps one persistent SceneTransition that covers the screen with a canvas image and a cube
 * around the camera head, fades that cover to and from a colour, and loads scenes while it is
 * opaque. Static entry points check the shared isFading flag and then start a coroutine on the
 * single instance. The load coroutines raise alpha from 0 to 1 with unscaled frame time, pause,
 * and load the scene. In Cardboard mode they pass through a Blank scene first. Then they lower
 * alpha back to 0, except for menu loads, which split into a Start call that loads and a Finish
 * call that fades in. ActiveZones objects are hidden while the cover is up and re-shown at the end
 * of most fade-ins, and a later scene's duplicate instance hands its ActiveZones to the persistent
 * one before destroying itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class SceneTransition : MonoBehaviour
{
	/// <summary>
	/// Must contain a child named "Cover" with an Image component, since Init looks the cover up by
	/// that exact name.
	/// </summary>
	public GameObject CoverPrefab;
	public GameObject CoverCubePrefab;
	/// <summary>
	/// Created in Init and kept across scene loads; every fade coroutine toggles and recolours
	/// these objects.
	/// </summary>
	private GameObject CoverCube;
	private GameObject CoverCanvas;
	private GameObject Cover;
	private Image CoverImage;

	/// <summary>
	/// Set by the first instance to run Start, and every static method goes through it, so none of
	/// them may be called before that Start has run.
	/// </summary>
	private static SceneTransition instance = null;
	private static SceneTransition Instance
	{
		get
		{
			return instance;
		}
	}

	private GameObject audioOut;
	private GameObject audioIn;

	/// <summary>
	/// Set when a guarded transition starts and cleared at the end of its coroutine; the public
	/// loaders return early while it is set, so two transitions cannot overlap.
	/// </summary>
	private bool isFading;
	public static bool Fading
	{
		get
		{
			return Instance.isFading;
		}
	}

	private Vector3 localVec;
	private string targetLevel = string.Empty;

	/// <summary>
	/// Seconds spent on the Blank scene before and after the Cardboard camera and orientation
	/// change, so the Cardboard path adds 1 s in total.
	/// </summary>
	private float blankScreenDuration = 0.5f;

	public GameObject[] ActiveZones;

	void Start()
	{
		if(instance == null)
		{
			instance = this.gameObject.GetComponent<SceneTransition>();
			DontDestroyOnLoad(this.gameObject);

			Instance.Init();
		}
		else
		{
			Debug.Log("SceneTransition Start Destroy SceneTransitionObject");

			// The newer scene's zone list replaces the persistent one, so the next transition
			// toggles this scene's objects.
			instance.ActiveZones = ActiveZones;

			// Not initialised: its Update must not run in the frame before it is gone.
			enabled = false;
			Destroy(this.gameObject);
		}

		// World origin, used by Update when no camera head is found.
		localVec = Vector3.zero;
	}

	void Update()
	{
		// While shown, the cover cube is moved onto the current camera head every frame so the
		// view stays inside it as the head moves; with no head it sits at the origin.
		if(CoverCube.activeSelf)
		{
			GameObject currentCameraHead = CameraManager.GetCurrentCameraHead();

			if(currentCameraHead)
			{
				CoverCube.transform.position = currentCameraHead.transform.position;	
			}
			else
			{
				CoverCube.transform.position = localVec;
			}
		}
	}

	public void Init()
	{
		Debug.Log("SceneTransition Init");

        CoverCanvas = GameObject.Instantiate(CoverPrefab);
        // Both cover objects survive scene loads, which keeps the screen covered across the
        // LoadScene call in the middle of a transition.
        DontDestroyOnLoad(CoverCanvas);

        Cover = CoverCanvas.transform.FindChild("Cover").gameObject;
        CoverImage = Cover.GetComponent<Image>();

		CoverCanvas.SetActive(false);
        Cover.SetActive(false);

		CoverCube = GameObject.Instantiate(CoverCubePrefab);
        DontDestroyOnLoad(CoverCube);

        CoverCube.SetActive(false);
	}

	/// <summary>
	/// Fades to opaque black and leaves the cover up; it neither checks nor sets isFading and loads
	/// nothing, so FadeFromBlack is what removes the cover again.
	/// </summary>
	public static void FadeToBlack(float aFadeTime)
	{
		Instance.StartCoroutine(Instance.StartFadeToBlack(aFadeTime));
	}

	/// <summary>
	/// Fades from opaque black to clear, then hides the cover and re-enables ActiveZones; isFading
	/// is not touched.
	/// </summary>
	public static void FadeFromBlack(float aFadeTime)
	{
		Instance.StartCoroutine(Instance.StartFadeFromBlack(aFadeTime));
	}

	/// <summary>
	/// Shows the cover at full opacity in aColor, waits aFadePause, then fades it out; no scene is
	/// loaded.
	/// </summary>
	public static void SceneFadeIn(float aFadeInTime, float aFadePause, Color aColor)
	{
		if(Fading)
		{
			return;
		}

		Instance.StartFadeIn(aFadeInTime, aFadePause, aColor, null);
	}

    /// <summary>
    /// Loads at once, with no cover and no Fading check, then asks Unity to free assets that
    /// nothing references any more.
    /// </summary>
    public static void LoadLevelInstant(string aLevelName)
    {
		Instance.targetLevel = aLevelName;

		CustomUnityAnalytics.LogSceneEnter(aLevelName, false);

        SceneManager.LoadScene(Instance.targetLevel);
        Resources.UnloadUnusedAssets();
    }

	/// <summary>
	/// First half of a menu load: it covers the screen, loads Menu2D and ends with the cover still
	/// opaque and isFading cleared, so LoadLevelMenu2DFinish must follow to fade it out and
	/// re-enable ActiveZones.
	/// </summary>
	public static void LoadLevelMenu2DStart(float aFadeOutTime, float aFadeInTime, float aFadePause, Color aColor)
	{	
		if(Fading)
		{
			return;
		}

		CustomUnityAnalytics.LogSceneEnter("Menu2D", false);

		// Set before the coroutine starts, so a second call in the same frame already sees Fading
		// and returns.
		Instance.isFading = true;
		Instance.StartCoroutine(Instance.FadeToMenu2DStart(aFadeOutTime, aFadeInTime, aFadePause, aColor));
	}

	/// <summary>
	/// Not guarded by Fading; it fades from full alpha whatever the cover showed before.
	/// </summary>
	public static void LoadLevelMenu2DFinish(float aFadeInTime, Color aColor)
	{		
		Instance.StartCoroutine(Instance.FadeToMenu2DFinish(aFadeInTime, aColor));
	}

	public static void LoadLevelMenu3DStart(float aFadeOutTime, float aFadeInTime, float aFadePause, Color aColor)
	{	
		if(Fading)
		{
			return;
		}

		CustomUnityAnalytics.LogSceneEnter("Menu3D", false);

		Instance.isFading = true;
		Instance.StartCoroutine(Instance.FadeToMenu3DStart(aFadeOutTime, aFadeInTime, aFadePause, aColor));
	}

	public static void LoadLevelMenu3DFinish(float aFadeInTime, Color aColor)
	{		
		Instance.StartCoroutine(Instance.FadeToMenu3DFinish(aFadeInTime, aColor));
	}

	/// <summary>
	/// A non-null TargetVideo leads to the VideoPlayer scene, which is handed the video, and a null
	/// one loads aLevelName through Fade; analytics records logID, not the level name.
	/// </summary>
	public static void LoadLevelVideoPlayer(string aLevelName, float aFadeOutTime, float aFadeInTime, float aFadePause, Color aColor, ManagedFile TargetVideo, string logID)
    {
		if(Fading)
		{
			return;
		}

		CustomUnityAnalytics.LogSceneEnter(logID, true);

		Instance.targetLevel = aLevelName;
		Instance.StartFade(aFadeOutTime, aFadeInTime, aFadePause, aColor, TargetVideo);
     }

    /// <summary>
    /// Runs on the persistent object, so focus changes are logged whichever scene is loaded.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if(focus)
        {
            CustomUnityAnalytics.LogResume();
        }
        else
        {
            CustomUnityAnalytics.LogPause();
        }
    }

    void OnApplicationQuit()
    {
        CustomUnityAnalytics.LogQuit();
    }
		
	private void StartFadeIn(float aFadeInTime, float aFadePause, Color aColor, ManagedFile TargetVideo)
	{
		isFading = true;
		StartCoroutine(FadeIn(aFadeInTime, aFadePause, aColor));
	}

	/// <summary>
	/// isFading is set synchronously here, before the coroutine's first frame runs.
	/// </summary>
	private void StartFade(float aFadeOutTime, float aFadeInTime, float aFadePause, Color aColor, ManagedFile TargetVideo)
	{
		isFading = true;

		if(TargetVideo != null)
		{
			StartCoroutine(FadeToVideo(aFadeOutTime, aFadeInTime, aFadePause, aColor, TargetVideo));
		}
		else
		{
			StartCoroutine(Fade(aFadeOutTime, aFadeInTime, aFadePause, aColor));
		}
	}

	/// <summary>
	/// Unscaled time keeps fades running while timeScale is 0, and the pauses wait for real
	/// time. The lower bound guarantees t always
	/// moves. The upper bound stops one long frame, such as the one after a scene load, from
	/// skipping most of the fade. Example: 0.5 s at 60 fps is about 0.0167 per frame, so about 30
	/// frames.
	/// </summary>
	float unscaledClampedDT()
	{
	    return Mathf.Clamp(  Time.unscaledDeltaTime, 0.00001f, Time.maximumDeltaTime );
	}
	
	/// <summary>
	/// A zero aFadeInTime makes the step infinite, and Clamp01 turns the result into 0, so the fade
	/// ends after one frame.
	/// </summary>
	private IEnumerator FadeIn(float aFadeInTime, float aFadePause, Color aColor)
	{
		CoverCube.SetActive(true);
		CoverCanvas.SetActive(true);
        Cover.SetActive(true);

		float t = 1f;
		aColor.a = 1f;

		setColorInchildren(CoverCube, aColor);

		CoverImage.color = aColor;

        yield return new WaitForSecondsRealtime(aFadePause);

		while(t > 0f)
        {
            // Yielding before each step lets the full-alpha colour set above show for at least one
            // frame.
            yield return null;

			// Example: aFadeInTime 2 s at 30 fps gives a step of about 0.0333 / 2 = 0.0167, so t
			// reaches 0 after about 60 frames.
			t = Mathf.Clamp01(t - unscaledClampedDT() / aFadeInTime);
			aColor.a = t;

			setColorInchildren(CoverCube, aColor);

			CoverImage.color = aColor;
		}

		CoverCube.SetActive(false);		
        Cover.SetActive(false);		
		CoverCanvas.SetActive(false);

		isFading = false;

		if(ActiveZones != null)
		{
			for(int i = 0; i < ActiveZones.Length; i++)
			{
				ActiveZones[i].SetActive(true);
			}
		}
	}

    /// <summary>
    /// Whole transition in one coroutine: t rises from 0 to 1, the screen pauses covered, the scene
    /// loads, then the same t falls back from 1 to 0.
    /// </summary>
    private IEnumerator Fade(float aFadeOutTime, float aFadeInTime, float aFadePause, Color aColor)
	{
		CoverCube.SetActive(true);
		CoverCanvas.SetActive(true);
        Cover.SetActive(true);

		if(ActiveZones != null)
		{
			for(int i = 0; i < ActiveZones.Length; i++)
			{
				ActiveZones[i].SetActive(false);
			}
		}

		float t = 0f;
		aColor.a = t;

		setColorInchildren(CoverCube, aColor);

		CoverImage.color = aColor;

		while(t < 1f)
		{
            yield return null;

			t = Mathf.Clamp01(t + unscaledClampedDT() / aFadeOutTime);
			aColor.a = t;

			setColorInchildren(CoverCube, aColor);

			CoverImage.color = aColor;
		}

		aColor.a = 1f;
		setColorInchildren(CoverCube, aColor);

		CoverImage.color = aColor;

        yield return new WaitForSecondsRealtime(aFadePause);

        // In Cardboard mode the Blank scene is shown first, so the camera and screen orientation
        // change while nothing else is drawn.
        if(MainController.VRPublishMode == MainController.VRPublishModes.Cardboard)
        {
            SceneManager.LoadScene("Blank");

            // LoadScene completes on the next frame, so waiting one frame lets the old scene's
            // assets become unreferenced before UnloadUnusedAssets.
            yield return null;

            Resources.UnloadUnusedAssets();

			yield return new WaitForSeconds(blankScreenDuration);


			// The target name picks the camera setup: Menu2D turns Cardboard off and goes
			// portrait, Menu3D goes landscape, and any other name keeps the current setup.
			if(targetLevel == "Menu2D")
			{
				CameraManager.DisableCardboardCamera();
				Screen.orientation = ScreenOrientation.Portrait;
			}
			else if(targetLevel == "Menu3D")
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}

			yield return new WaitForSeconds(blankScreenDuration);
        }

        SceneManager.LoadScene(targetLevel);

        yield return null;

        Resources.UnloadUnusedAssets();
		
		// The cover is set to full alpha again after the load, so the new scene starts fully
		// covered.
		aColor.a = 1f;
		setColorInchildren(CoverCube, aColor);


		CoverImage.color = aColor;

        yield return new WaitForSecondsRealtime(aFadePause);

		// Starts from the t of 1 left by the fade-out loop.
		while(t > 0f)
		{
            yield return null;

			t = Mathf.Clamp01(t - unscaledClampedDT() / aFadeInTime);
			aColor.a = t;

			setColorInchildren(CoverCube, aColor);

			CoverImage.color = aColor;
		}

		CoverCube.SetActive(false);		
        Cover.SetActive(false);		
		CoverCanvas.SetActive(false);

		isFading = false;

		if(ActiveZones != null)
		{
			for(int i = 0; i < ActiveZones.Length; i++)
			{
				ActiveZones[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Ends with the cover opaque and ActiveZones hidden; only isFading is cleared, and
	/// LoadLevelMenu3DFinish fades the cover out.
	/// </summary>
	private IEnumerator FadeToMenu3DStart(float aFadeOutTime, float aFadeInTime, float aFadePause, Color aColor)
	{
		Debug.Log("SceneTransition FadeToMenu3DStart");

		CoverCube.SetActive(true);
		CoverCanvas.SetActive(true);
        Cover.SetActive(true);

		if(ActiveZones != null)
		{
			for(int i = 0; i < ActiveZones.Length; i++)
			{
				ActiveZones[i].SetActive(false);
			}
		}

		float t = 0f;
		aColor.a = t;

		setColorInchildren(CoverCube, aColor);

		CoverImage.color = aColor;

		while(t < 1f)
		{
            yield return null;

			t = Mathf.Clamp01(t + unscaledClampedDT() / aFadeOutTime);
			aColor.a = t;

			setColorInchildren(CoverCube, aColor);

			CoverImage.color = aColor;
		}

		aColor.a = 1f;
		setColorInchildren(CoverCube, aColor);

		CoverImage.color = aColor;

        yield return new WaitForSecondsRealtime(aFadePause);

		if(MainController.VRPublishMode == MainController.VRPublishModes.Cardboard)
        {
            SceneManager.LoadScene("Blank");

            yield return null;

            Resources.UnloadUnusedAssets();

			yield return new WaitForSeconds(blankScreenDuration);


			// Passes true, whereas FadeToVideo passes whether the display mode is 3D.
			CameraManager.EnableCardboardCamera(true);
			Screen.orientation = ScreenOrientation.LandscapeLeft;

			yield return new WaitForSeconds(blankScreenDuration);
        }

		SceneManager.LoadScene("Menu3D");

		yield return null;

        Resources.UnloadUnusedAssets();


		aColor.a = 1f;
		setColorInchildren(CoverCube, aColor);

		CoverImage.color = aColor;


		isFading = false;
	}
	
	/// <summary>
	/// Does not activate the cover objects itself, so it relies on them still being active from the
	/// Start call; setColorInchildren only reaches the cube's children while the cube is active.
	/// </summary>
	private IEnumerator FadeToMenu3DFinish(float aFadeInTime, Color aColor)
	{    
		Debug.Log("SceneTransition FadeToMenu3DFinish");

		float t = 1f;
		aColor.a = 1f;

		setColorInchildren(CoverCube, aColor);

		CoverImage.color = aColor;

		while(t > 0f)
		{
            yield return null;

			t = Mathf.Clamp01(t - unscaledClampedDT() / aFadeInTime);
			aColor.a = t;

			setColorInchildren(CoverCube, aColor);

			CoverImage.color = aColor;
		}

		CoverCube.SetActive(false);		
        Cover.SetActive(false);		
		CoverCanvas.SetActive(false);

		isFading = false;

		if(ActiveZones != null)
		{
			for(int i = 0; i < ActiveZones.Length; i++)
			{
				ActiveZones[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Same sequence as FadeToMenu3DStart, except that in Cardboard mode it disables the Cardboard
	/// camera and switches to portrait.
	/// </summary>
	private IEnumerator FadeToMenu2DStart(float aFadeOutTime, float aFadeInTime, float aFadePause, Color aColor)
	{
		Debug.Log("SceneTransition FadeToMenu2DStart");

		CoverCube.SetActive(true);
		CoverCanvas.SetActive(true);
        Cover.SetActive(true);

		if(ActiveZones != null)
		{
			for(int i = 0; i < ActiveZones.Length; i++)
			{
				ActiveZones[i].SetActive(false);
			}
		}

		float t = 0f;
		aColor.a = t;

		setColorInchildren(CoverCube, aColor);

		CoverImage.color = aColor;

		while(t < 1f)
		{
            yield return null;

			t = Mathf.Clamp01(t + unscaledClampedDT() / aFadeOutTime);
			aColor.a = t;

			setColorInchildren(CoverCube, aColor);

			CoverImage.color = aColor;
		}

		aColor.a = 1f;
		setColorInchildren(CoverCube, aColor);

		CoverImage.color = aColor;

        yield return new WaitForSecondsRealtime(aFadePause);

		if(MainController.VRPublishMode == MainController.VRPublishModes.Cardboard)
        {
			Debug.Log("SceneTransition FadeToMenu2DStart LoadSceneBlank");

            SceneManager.LoadScene("Blank");

            yield return null;

            Resources.UnloadUnusedAssets();

			yield return new WaitForSeconds(blankScreenDuration);


			CameraManager.DisableCardboardCamera();
			Screen.orientation = ScreenOrientation.Portrait;

			yield return new WaitForSeconds(blankScreenDuration);
        }

		Debug.Log("SceneTransition FadeToMenu2DStart LoadSceneMenu2D");

        SceneManager.LoadScene("Menu2D");

		yield return null;

        Resources.UnloadUnusedAssets();


		aColor.a = 1f;
		setColorInchildren(CoverCube, aColor);

		CoverImage.color = aColor;

		isFading = false;
	}
	    
	private IEnumerator FadeToMenu2DFinish(float aFadeInTime, Color aColor)
	{
		float t = 1f;
		aColor.a = 1f;

		setColorInchildren(CoverCube, aColor);

		CoverImage.color = aColor;

		while(t > 0f)
		{
            yield return null;

			t = Mathf.Clamp01(t - unscaledClampedDT() / aFadeInTime);
			aColor.a = t;

			setColorInchildren(CoverCube, aColor);

			CoverImage.color = aColor;
		}

		CoverCube.SetActive(false);		
        Cover.SetActive(false);		
		CoverCanvas.SetActive(false);

		isFading = false;

		if(ActiveZones != null)
		{
			for(int i = 0; i < ActiveZones.Length; i++)
			{
				ActiveZones[i].SetActive(true);
			}
		}
	}

    private IEnumerator FadeToVideo(float aFadeOutTime, float aFadeInTime, float aFadePause, Color aColor, ManagedFile TargetVideo)
	{	
		CoverCube.SetActive(true);
		CoverCanvas.SetActive(true);
        Cover.SetActive(true);

		if(ActiveZones != null)
		{
			for(int i = 0; i < ActiveZones.Length; i++)
			{
				ActiveZones[i].SetActive(false);
			}
		}

		float t = 0f;
		aColor.a = t;

		setColorInchildren(CoverCube, aColor);

		CoverImage.color = aColor;

		while(t < 1f)
		{
            yield return null;

			t = Mathf.Clamp01(t + unscaledClampedDT() / aFadeOutTime);
			aColor.a = t;

			setColorInchildren(CoverCube, aColor);

			CoverImage.color = aColor;
		}

		aColor.a = 1f;
		setColorInchildren(CoverCube, aColor);

		CoverImage.color = aColor;

        yield return new WaitForSecondsRealtime(aFadePause);

        if(MainController.VRPublishMode == MainController.VRPublishModes.Cardboard)
        {
            SceneManager.LoadScene("Blank");

            yield return null;

            Resources.UnloadUnusedAssets();

			yield return new WaitForSeconds(blankScreenDuration);


			CameraManager.EnableCardboardCamera(MainController.VRDisplayMode == MainController.VRDisplayModes.Display3D);
			Screen.orientation = ScreenOrientation.LandscapeLeft;

			yield return new WaitForSeconds(blankScreenDuration);
        }

        SceneManager.LoadScene("VideoPlayer");

        yield return null;

        Resources.UnloadUnusedAssets();

		// Runs one frame after the load so the VideoPlayer scene's "Scripts" object exists; that
		// object must carry a VideoPlayerSceneMananger.
		VideoPlayerSceneMananger videoPlayerSceneManager = GameObject.Find("Scripts").GetComponent<VideoPlayerSceneMananger>();

		// StartFade only routes here with a non-null video, so on that path Init always runs.
		if(TargetVideo != null)
		{
	        videoPlayerSceneManager.Init(TargetVideo);
		}

		yield return null;

		aColor.a = 1f;
		setColorInchildren(CoverCube, aColor);

		CoverImage.color = aColor;

        yield return new WaitForSecondsRealtime(aFadePause);

		while(t > 0f)
		{
            yield return null;

			t = Mathf.Clamp01(t - unscaledClampedDT() / aFadeInTime);
			aColor.a = t;

			setColorInchildren(CoverCube, aColor);

			CoverImage.color = aColor;
		}

		// ActiveZones hidden at the start of this coroutine are not re-enabled when it ends.
		CoverCube.SetActive(false);		
        Cover.SetActive(false);		
		CoverCanvas.SetActive(false);

		isFading = false;
	}

	/// <summary>
	/// With the pause fixed at 0, the step sequence matches the other fade-ins without any visible
	/// wait.
	/// </summary>
	private IEnumerator StartFadeFromBlack(float aFadeTime)
	{
        float aFadePause = 0f;
		Color aColor = Color.black;

        CoverCube.SetActive(true);
        CoverCanvas.SetActive(true);
        Cover.SetActive(true);

		if(ActiveZones != null)
		{
			for(int i = 0; i < ActiveZones.Length; i++)
			{
				ActiveZones[i].SetActive(false);
			}
		}

        float t = 1f;
		aColor.a = 1f;

		setColorInchildren(CoverCube, aColor);

        CoverImage.color = aColor;

		yield return new WaitForSeconds(aFadePause);

        while (t > 0f)
        {
            yield return null;

            t = Mathf.Clamp01(t - unscaledClampedDT() / aFadeTime);
            aColor.a = t;

			setColorInchildren(CoverCube, aColor);

            CoverImage.color = aColor;
		}

        CoverCube.SetActive(false);
        Cover.SetActive(false);
        CoverCanvas.SetActive(false);

		if(ActiveZones != null)
		{
			for(int i = 0; i < ActiveZones.Length; i++)
			{
				ActiveZones[i].SetActive(true);
			}
		}
	}

    /// <summary>
    /// Ends with the cover active and opaque; isFading is never set, so the Fading guards do not
    /// block other transitions during or after it.
    /// </summary>
    private IEnumerator StartFadeToBlack(float aFadeTime)
	{
        float aFadePause = 0f;
		Color aColor = Color.black;

        CoverCube.SetActive(true);
        CoverCanvas.SetActive(true);
        Cover.SetActive(true);

		if(ActiveZones != null)
		{
			for(int i = 0; i < ActiveZones.Length; i++)
			{
				ActiveZones[i].SetActive(false);
			}
		}

		float t = 0f;
		aColor.a = 0f;

		setColorInchildren(CoverCube, aColor);

        CoverImage.color = aColor;

		yield return new WaitForSeconds(aFadePause);

		while (t < 1f)
		{
            yield return null;

			t = Mathf.Clamp01(t + unscaledClampedDT() / aFadeTime);
			aColor.a = t;

			setColorInchildren(CoverCube, aColor);
			
			CoverImage.color = aColor;
		}
	}

	/// <summary>
	/// Sets Color on every MaterialManager on parent and its active children;
	/// GetComponentsInChildren skips inactive objects by default, which is why callers activate the
	/// cube before recolouring it.
	/// </summary>
	private void setColorInchildren(GameObject parent, Color color)
	{
		MaterialManager[] components = parent.GetComponentsInChildren<MaterialManager>();
		
		for(int i = 0; i < components.Length; i++)
		{
			components[i].Color = color;
		}
	}
}
