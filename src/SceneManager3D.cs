/*
 * Runs a VR menu scene: it brings up the 360 sphere objects, builds the tile list through the
 * TileListManager3D on the same GameObject, then plays either a one-time loading bar or the
 * disclaimer check before the tile menu appears. Selecting a tile moves between the tile grid and
 * a details panel through SphereTransition calls, picking the tile's loaded 360 image or a default
 * texture. Download, storage, cancel, remove and connection dialogs share one PopupCover, which is
 * opened when a dialog shows and closed when it is dismissed. Update returns to the 2D menu on
 * Cardboard and pauses or resumes on GearVR. StartScene must run before the detail and paging
 * methods, because it is the only place tileListManager3D is assigned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class SceneManager3D : MonoBehaviour
{
	public AudioSource MenuMusic;

	public EasyTween PopupCover;
	public GameObject Main;
	public GameObject Disclaimer;
	public GameObject SphereMono;
	public GameObject SphereMonoIn;
	public GameObject SphereMonoOut;
	public GameObject Paging;
	public GameObject Tiles;
	public GameObject Details;
	public GameObject UICover;
	public GameObject Loading3D;
	public GameObject LoadingProgress3D;
	public GameObject LoadingProgressText3D;
	public GameObject RemovePopup;
	public GameObject WifiPopup;
	public GameObject CarrierDownloadDisabledPopup;
	public GameObject StoragePopup;
	public GameObject CancelPopup;
	public GameObject ConnectionPopup;	
	public GameObject NoConnectionPopup;
	public GameObject CoverCube;

	private TileListManager3D tileListManager3D;

	public Texture BackgroundTexture;
	public Texture DefaultDetailTexture;

	/// <summary>
	/// Caps how far one frame can advance the loading bar in PlayLoadingAnim. A 0.1 s frame hitch
	/// adds only 0.03 s, so the bar never jumps and takes at least 4.1 s to fill.
	/// </summary>
	private float maxDeltaTime = 0.03f;

	private bool isPaused;
	public DynamicLayoutManager DisclaimerDLE;

	public float AudioFadeoutDuration = 1.0f; // Used for fading audio
    public bool IsDetailViewVisible;
	
	/// <summary>
	/// Set only by the first instance whose Start runs; later instances leave it unchanged.
	/// IsShowingDetails and HideDetailsGVR read it, so they depend on that Start having run.
	/// </summary>
	private static SceneManager3D Instance;

	void Start () 
	{
		if (Instance == null) 
		{
			Instance = this;
		} 
		CameraManager.EnableCardboardCamera(true);
		// StartInit waits 0.05 s before it activates the three sphere objects.
		StartCoroutine(StartInit());
	}

	private IEnumerator StartInit()
	{
		yield return new WaitForSeconds(0.05f);
		SphereMono.SetActive(true);
		SphereMonoIn.SetActive(true);
		SphereMonoOut.SetActive(true);
	}

	public void StartScene()
	{
		StartCoroutine(StartSceneRoutine());
	}
	
	IEnumerator StartSceneRoutine()
	{
	    Debug.Log("SceneManager3D StartScene");

		// The only assignment of tileListManager3D. ShowDetails, HideDetails, NextDetails,
		// PrevDetails and the paging methods all read it.
		tileListManager3D = gameObject.GetComponent<TileListManager3D>();

		// Waits for tile creation to finish before TotalPages is read below.
		yield return tileListManager3D.CreateTiles();

		// Main starts fully transparent and is shown later by CheckDisclaimer, DisclaimerOK or
		// PlayLoadingAnim.
		FadeInOutElements.SetAlphaValue(Main.transform, 0.0f);

		// With one page, Paging stays hidden. ShowDetails and HideDetails make the same check so
		// they never hide or show Paging.
		if (tileListManager3D.TotalPages == 1)
		{
			Paging.SetActive(false);
		}

		CameraManager.EnableCardboardCamera(true);

			// The loading branch returns at once and PlayLoadingAnim does its own disclaimer check
			// after the bar fills. The other branch waits for CheckDisclaimer before the
			// transition below finishes.
			if (MainController.IsLoadingIntroRequired)
			{
				StartLoadingAnim();
			}
			else
			{
				yield return CheckDisclaimer();
			}

		SceneTransition.LoadLevelMenu3DFinish(0.6f, Color.black);
	}

	//DETAILS
	public void ShowDetails()
	{
		IsDetailViewVisible = true;
	    // The details panel is filled with the selected tile before the transition starts.
	    CustomUnityAnalytics.LogSceneEnter("Details " + tileListManager3D.SelectedTile.logID);
        Details.GetComponent<TileDetailsMananger>().Init(tileListManager3D.SelectedTile);
		tileListManager3D.SelectedTile.HasViewedDetails = true;

		// Uses the tile's 360 image when it has loaded, otherwise DefaultDetailTexture. The two
		// GameObject arrays swap roles between this method and HideDetails: Details is listed
		// first here and Tiles first there.
		if (tileListManager3D.SelectedTile.still360Image.LoadedTexture2D != null)
		{
			if (tileListManager3D.TotalPages == 1)
			{
				SphereTransition.TransitionIn(
				    SphereMono, SphereMonoIn, SphereMonoOut, 
				    tileListManager3D.SelectedTile.still360Image.LoadedTexture2D, 
				    Main, UICover, 
					new GameObject[] {Details},
					new GameObject[] {Tiles});
			}
			else
			{
				SphereTransition.TransitionIn(
				    SphereMono, SphereMonoIn, SphereMonoOut, 
				    tileListManager3D.SelectedTile.still360Image.LoadedTexture2D, 
				    Main, UICover, 
				    new GameObject[] {Details},
				    new GameObject[] {Tiles, Paging});
			}
		}
		else
		{
			if (tileListManager3D.TotalPages == 1)
			{
				SphereTransition.TransitionIn(
					SphereMono, SphereMonoIn, SphereMonoOut,
					DefaultDetailTexture, 
					Main, UICover, 
					new GameObject[] {Details},
					new GameObject[] {Tiles});
			}
			else
			{
				SphereTransition.TransitionIn(
					SphereMono, SphereMonoIn, SphereMonoOut,
					DefaultDetailTexture, 
					Main, UICover, 
					new GameObject[] {Details},
					new GameObject[] {Tiles, Paging});
			}

		}


	}
    /// <summary>
    /// Static accessors route through Instance, so they use whichever SceneManager3D registered
    /// first.
    /// </summary>
    public static bool IsShowingDetails()
    {
        return Instance.IsDetailViewVisible;
    }
    public static void HideDetailsGVR()
    {
        Instance.HideDetails();
    }
		
	public void HideDetails()
	{
		IsDetailViewVisible = false;
		// Refreshes tile status after leaving details, for example after HasViewedDetails was set
		// in ShowDetails.
		tileListManager3D.UpdateTilesStatus();
	    CustomUnityAnalytics.LogSceneEnter("Menu3D");

		// Both branches of this texture check pass the same arguments, BackgroundTexture included,
		// so only TotalPages changes the call.
		if (tileListManager3D.SelectedTile.still360Image.LoadedTexture2D != null)
		{
			if (tileListManager3D.TotalPages == 1)
			{
				SphereTransition.TransitionOut(
					SphereMono, SphereMonoIn, SphereMonoOut,
					BackgroundTexture, 
					Main, UICover, 
					new GameObject[] {Tiles},
					new GameObject[] {Details});
			}
			else
			{
				SphereTransition.TransitionOut(
					SphereMono, SphereMonoIn, SphereMonoOut,
					BackgroundTexture, 
					Main, UICover, 
					new GameObject[] {Tiles, Paging},
					new GameObject[] {Details});
			}

		}
		else
		{
			if (tileListManager3D.TotalPages == 1)
			{
				SphereTransition.TransitionOut(
					SphereMono, SphereMonoIn, SphereMonoOut,
					BackgroundTexture, 
					Main, UICover, 
					new GameObject[] {Tiles},
					new GameObject[] {Details});
			}
			else
			{
				SphereTransition.TransitionOut(
					SphereMono, SphereMonoIn, SphereMonoOut,
					BackgroundTexture, 
					Main, UICover, 
					new GameObject[] {Tiles, Paging},
					new GameObject[] {Details});
			}

		}


	}

	public void NextDetails()
	{

		// Switches the selection and marks the tile viewed before refreshing tile status, so the
		// refresh sees the new state.
		ManagedFile nextTile = tileListManager3D.GetNextTile();

		tileListManager3D.SelectedTile = nextTile;

		tileListManager3D.SelectedTile.HasViewedDetails = true;

		tileListManager3D.UpdateTilesStatus();

	    CustomUnityAnalytics.LogSceneEnter("Details " + tileListManager3D.SelectedTile.logID);


		// This uses IsValid to choose the texture, where ShowDetails tests LoadedTexture2D against
		// null.
		if (nextTile.still360Image.IsValid)
		{
			// Details appears in both arrays, and the panel and new tile are passed along. This
			// differs from ShowDetails, which calls Init on the panel itself before transitioning.
			SphereTransition.TransitionDetails(
				SphereMono, SphereMonoIn, SphereMonoOut,
				nextTile.still360Image.LoadedTexture2D, 
				Main, UICover, 
				new GameObject[] {Details},
				new GameObject[] {Details},
				Details, nextTile);
		}
		else
		{
			SphereTransition.TransitionDetails(
				SphereMono, SphereMonoIn, SphereMonoOut,
				DefaultDetailTexture, 
				Main, UICover, 
				new GameObject[] {Details},
				new GameObject[] {Details},
				Details, nextTile);
		}

	}

	public void PrevDetails()
	{

		ManagedFile prevTile = tileListManager3D.GetPrevTile();

		tileListManager3D.SelectedTile = prevTile;

	    CustomUnityAnalytics.LogSceneEnter("Details " + tileListManager3D.SelectedTile.logID);

	    // Records that the tile was viewed under the PlayerPrefs key "File-" + id + "-Details"
	    // with value 1. It does not set HasViewedDetails as NextDetails does.
	    PlayerPrefs.SetInt("File-" + tileListManager3D.SelectedTile.id + "-Details", 1);

		tileListManager3D.UpdateTilesStatus();

		if (prevTile.still360Image.IsValid)
		{


			SphereTransition.TransitionDetails(
				SphereMono, SphereMonoIn, SphereMonoOut,
				prevTile.still360Image.LoadedTexture2D, 
				Main, UICover, 
				new GameObject[] {Details},
				new GameObject[] {Details},
				Details, prevTile);
		}
		else
		{
			SphereTransition.TransitionDetails(
				SphereMono, SphereMonoIn, SphereMonoOut,
				DefaultDetailTexture, 
				Main, UICover, 
				new GameObject[] {Details},
				new GameObject[] {Details},
				Details, prevTile);
		}
	}
	//END

	public void NextPage()
	{
		// Paging is delegated entirely to the tile list manager.
		tileListManager3D.NextPage();
	}

	public void PrevPage()
	{
		tileListManager3D.PrevPage();
	}
	//Paging END 

	//DISCLAIMER
	private IEnumerator CheckDisclaimer()
	{

		// The disclaimer appears only when it is enabled and not yet agreed. Otherwise Main is
		// shown directly.
		if (!MainController.HasDisclaimerBeenAgreed && MainController.ShowDisclaimer)
		{
			// Waits for the layout to be built from the 3D disclaimer content before the panel is
			// activated and animated.
			yield return DisclaimerDLE.Init(MainController.Disclaimer3D, this);
			Disclaimer.SetActive(true);
			Disclaimer.GetComponent<EasyTween>().OpenCloseObjectAnimation();
			// PopupCover is opened only if it is not already open, so a cover left open by another
			// dialog is not toggled shut.
			if (PopupCover != null && !PopupCover.IsObjectOpened())
			{
				PopupCover.OpenCloseObjectAnimation();
			}
			// Each dialog has an outer EasyTween and a child named "Box" with its own EasyTween;
			// both are animated together here and in every popup method below.
			Disclaimer.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
		}
		else
		{
			Main.SetActive(true);
			Main.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		}
		// Runs in both branches, so the UI cover is removed whether the disclaimer or Main is
		// shown.
		UICover.SetActive(false);
		yield return null;
	}

	public void DisclaimerOK()
	{
		// Once this flag is set, CheckDisclaimer and PlayLoadingAnim go straight to Main on later
		// runs.
		MainController.HasDisclaimerBeenAgreed = true;
		Disclaimer.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		Disclaimer.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
		if (PopupCover != null && PopupCover.IsObjectOpened())
		{
			PopupCover.OpenCloseObjectAnimation();
		}

		Main.SetActive(true);
		Main.GetComponent<EasyTween>().OpenCloseObjectAnimation();



		// With DebugPopups, each dialog's handlers open the next dialog in turn: Wifi or carrier,
		// then storage, cancel, remove, connection, no connection, and back to storage. This lets
		// every popup be stepped through. Forcing DisableDownloadOverCell makes the carrier
		// variant appear here.
		if (MainController.DebugPopups)
		{
			MainController.DisableDownloadOverCell = true;
			ShowWifiPopup();
		}
	}
	//DISCLAIMER END

	//DOWNLOAD
	//INTERNET
	public void ShowWifiPopup()
	{
		if (PopupCover != null && !PopupCover.IsObjectOpened())
		{
			PopupCover.OpenCloseObjectAnimation();
		}

		// The flag chooses which dialog opens. DownloadWifiCancel tests the same flag to close the
		// matching dialog, so it must not change while the dialog is up.
		if (!MainController.DisableDownloadOverCell) 
		{
			WifiPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
			WifiPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation ();
		} 
		else 
		{
			CarrierDownloadDisabledPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
			CarrierDownloadDisabledPopup.transform.FindChild ("Box").GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		}
	}

	public void DownloadWifiConfirm()
	{
		// Dismiss handlers close PopupCover only when it is open, mirroring the open check in the
		// Show methods.
		if (PopupCover != null && PopupCover.IsObjectOpened())
		{
			PopupCover.OpenCloseObjectAnimation();
		}

		WifiPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		WifiPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation ();

		// Confirms cellular download before the storage check, in that order.
		DownloadFileManager.ConfirmDownloadOverCarier();
		DownloadFileManager.DownloadFileCheckStorage();

		if (MainController.DebugPopups)
		{
			ShowStoragePopup();
		}


	}

	public void DownloadWifiCancel()
	{
		if (PopupCover != null && PopupCover.IsObjectOpened())
		{
			PopupCover.OpenCloseObjectAnimation();
		}

		if (!MainController.DisableDownloadOverCell)
		{
			WifiPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation ();
			WifiPopup.transform.FindChild ("Box").GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		} 
		else 
		{
			CarrierDownloadDisabledPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
			CarrierDownloadDisabledPopup.transform.FindChild ("Box").GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
			// CancelAction is called only when dismissing the carrier-disabled dialog; closing the
			// Wifi dialog calls no DownloadFileManager method.
			DownloadFileManager.CancelAction ();
		}

		if (MainController.DebugPopups)
		{
			ShowStoragePopup();
		}
	}
	//INTERNET END
	//STORAGE
	public void ShowStoragePopup()
	{
		if (PopupCover != null && !PopupCover.IsObjectOpened())
		{
			PopupCover.OpenCloseObjectAnimation();
		}

		StoragePopup.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		StoragePopup.transform.FindChild ("Box").GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
	}

	public void DownloadStorageConfirm()
	{
		if (PopupCover != null && PopupCover.IsObjectOpened())
		{
			PopupCover.OpenCloseObjectAnimation();
		}

		StoragePopup.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		StoragePopup.transform.FindChild ("Box").GetComponent<EasyTween> ().OpenCloseObjectAnimation ();

		// The download starts only after the storage dialog is confirmed.
		DownloadFileManager.DownloadFile();

		if (MainController.DebugPopups)
		{
			ShowCancelDownloadPopup();
		}

	}

	public void DownloadStorageCancel()
	{
		if (PopupCover != null && PopupCover.IsObjectOpened())
		{
			PopupCover.OpenCloseObjectAnimation();
		}


		StoragePopup.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		StoragePopup.transform.FindChild ("Box").GetComponent<EasyTween> ().OpenCloseObjectAnimation ();

		DownloadFileManager.CancelAction();

		if (MainController.DebugPopups)
		{
			ShowCancelDownloadPopup();
		}


	}
	//STORAGE END

	//CANCEL
	public void ShowCancelDownloadPopup()
	{
		if (PopupCover != null && !PopupCover.IsObjectOpened())
		{
			PopupCover.OpenCloseObjectAnimation();
		}

		CancelPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		CancelPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();

		
	}

	public void CancelDownloadConfirm()
	{
		if (PopupCover != null && PopupCover.IsObjectOpened())
		{
			PopupCover.OpenCloseObjectAnimation();
		}

		CancelPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		CancelPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();

		// Confirming the cancel dialog stops the download, while dismissing it calls CancelAction
		// instead.
		DownloadFileManager.CancelDownload();

		if (MainController.DebugPopups)
		{
			ShowRemoveFilePopup();
		}
	}

	public void CancelDownloadCancel()
	{
		if (PopupCover != null && PopupCover.IsObjectOpened())
		{
			PopupCover.OpenCloseObjectAnimation();
		}


		CancelPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		CancelPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();

		DownloadFileManager.CancelAction();

		if (MainController.DebugPopups)
		{
			ShowRemoveFilePopup();
		}


	}
	//CANCEL END

	//REMOVE
	public void ShowRemoveFilePopup()
	{
		if (PopupCover != null && !PopupCover.IsObjectOpened())
		{
			PopupCover.OpenCloseObjectAnimation();
		}


		RemovePopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		RemovePopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();

	}

	public void RemoveFileConfirm()
	{
		if (PopupCover != null && PopupCover.IsObjectOpened())
		{
			PopupCover.OpenCloseObjectAnimation();
		}

		RemovePopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		RemovePopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();

		// Confirming removes the file, while RemoveFileCancel calls CancelAction.
		DownloadFileManager.RemoveFile();

		if (MainController.DebugPopups)
		{
			ShowConnectionPopup();
		}
	}

	public void RemoveFileCancel()
	{
		if (PopupCover != null && PopupCover.IsObjectOpened())
		{
			PopupCover.OpenCloseObjectAnimation();
		}
		
		RemovePopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		RemovePopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();

		DownloadFileManager.CancelAction();

		if (MainController.DebugPopups)
		{
			ShowConnectionPopup();
		}
	}
	//REMOVE END

	//CREDITS
	public void ShowCredits()
	{
	}

	public void HideCredits()
	{
	}
	//CREDITS END

	//CONNECTION
	public void HandleConnectionError()
	{
		// Connection errors are reported only by opening the connection dialog.
		ShowConnectionPopup();
	}

	public void ShowConnectionPopup()
	{
		if (PopupCover != null && !PopupCover.IsObjectOpened())
		{
			PopupCover.OpenCloseObjectAnimation();
		}

		ConnectionPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		ConnectionPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
	}

	public void HideConnectionPopup()
	{
		if (PopupCover != null && PopupCover.IsObjectOpened())
		{
			PopupCover.OpenCloseObjectAnimation();
		}

		ConnectionPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		ConnectionPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();

		if (MainController.DebugPopups)
		{
			ShowNoConnection();
		}
	}

	public void ShowNoConnection()
	{
		if (PopupCover != null && !PopupCover.IsObjectOpened())
		{
			PopupCover.OpenCloseObjectAnimation();
		}

		NoConnectionPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		NoConnectionPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();

		if (MainController.DebugPopups)
		{
			ShowStoragePopup();
		}

	}

	public void HideNoConnection()
	{
		if (PopupCover != null && PopupCover.IsObjectOpened())
		{
			PopupCover.OpenCloseObjectAnimation();
		}

		NoConnectionPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		NoConnectionPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();

		if (MainController.DebugPopups)
		{
			ShowStoragePopup();
		}

	}
	//CONNECTION END
	//PopUps END

	//OPEN VIDEO
	public void PlayVideo()
	{
		StartCoroutine (PlayVideoRoutine ());
	}

	private IEnumerator PlayVideoRoutine()
	{

		// Starts Main's tween as the scene is left.
		Main.GetComponent<EasyTween>().OpenCloseObjectAnimation();

		// Fade out the audio and continue routine
		if (MenuMusic != null)
		{
			// The fade runs as its own coroutine while this routine waits for
			// AudioFadeoutDuration. When MenuMusic is null there is no wait before loading.
			StartCoroutine(FadeOutSound(MenuMusic));
			yield return new WaitForSeconds(AudioFadeoutDuration);
		}
		
		Debug.Log("SceneManager3D PlayVideoRoutine " + MainController.SelectedVideo.path);
		// Loads the video player with the currently selected video and its log ID.
		SceneTransition.LoadLevelVideoPlayer("Blank", 0.5f, 1f, 0.5f, Color.black, MainController.SelectedVideo, MainController.SelectedVideo.logID);

	}
	//OPEN VIDEO END
	//AUDIO
	private IEnumerator FadeOutSound(AudioSource Snd)
	{
		// Volume falls linearly from its value at the start of the fade. With volume 0.8, a
		// duration of 1 and a 0.02 s frame, t becomes 0.98 and the volume 0.784; after about one
		// second t reaches 0, and Clamp01 keeps the result at 0 once t goes negative.
		float t = 1f;
		
		float vol = Snd.volume;
		while (vol > 0)
		{
			t -= Time.deltaTime / AudioFadeoutDuration;
			Snd.volume = Mathf.Clamp01(t * vol);
			yield return null;
		}
	}
	//AUDIO END

	//Update
	void Update()
	{
		if (MainController.VRPublishMode == MainController.VRPublishModes.Cardboard) 
		{
			// On Cardboard, Escape, the viewer's back button or turning the device to portrait
			// clears the cache and returns to the 2D menu.
			if (Input.GetKeyDown (KeyCode.Escape) || Cardboard.SDK.BackButtonPressed || Input.deviceOrientation == 	DeviceOrientation.Portrait)
				{
					MemoryManager.ClearCache();
				SceneTransition.LoadLevelMenu2DStart(0.6f, 0.6f, 0.2f, Color.black);
				}
		}

		if (MainController.VRPublishMode == MainController.VRPublishModes.GearVR) 
		{
			// On GearVR the scene pauses while no user is detected in the headset and resumes when
			// one is.
			if (OVRPlugin.userPresent)
			{
				OnCheckResume ();
			} 
			else 
			{
				OnCheckPause();
			}
		}
	}

	void OnCheckPause()
	{
		// The isPaused guard makes pausing happen once per removal even though Update calls this
		// every frame.
		if (!isPaused)
		{
			isPaused = true;
			if (MenuMusic != null)
			{
				MenuMusic.Pause();
			}
			// A time scale of 0 stops scaled time, so WaitForSeconds calls such as those in
			// StartInit and PlayVideoRoutine do not advance while paused.
			Time.timeScale = 0.0F;


		}
	}

	void OnCheckResume()
	{
		if (isPaused)
		{
			isPaused = false;
			if (MenuMusic != null)
			{
				MenuMusic.UnPause();
			}
			Time.timeScale = 1;
		}
	}
	
	void StartLoadingAnim()
	{
		// Clearing the flag makes a later StartScene go through CheckDisclaimer instead of
		// replaying this animation.
		MainController.IsLoadingIntroRequired = false;
		Loading3D.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		StartCoroutine("PlayLoadingAnim");
	}

	private IEnumerator PlayLoadingAnim()
	{
		GameObject tLoadingProgress = LoadingProgress3D;
		GameObject tLoading = Loading3D;
		float t = 0.0f;

		// The bar advances in unscaled time capped at maxDeltaTime per frame, so it takes at least
		// about 137 frames (4.1 / 0.03). fillAmount goes from 0 up to 1.
		while (t < 4.1f)
		{
			yield return null;
			t += Mathf.Clamp(Time.unscaledDeltaTime, 0f, maxDeltaTime);
			tLoadingProgress.GetComponent<Image>().fillAmount = t / 4.1f;
		}
		
		// Holds the full bar for 0.6 s before the loading panel's tween closes it.
		yield return new WaitForSeconds(0.6f);
		tLoading.GetComponent<EasyTween>().OpenCloseObjectAnimation();

		
		// Same condition as CheckDisclaimer, evaluated only after the loading bar has finished.
		if (!MainController.HasDisclaimerBeenAgreed && MainController.ShowDisclaimer)
		{
			// Unlike CheckDisclaimer, it leaves PopupCover untouched.
			yield return DisclaimerDLE.Init(MainController.Disclaimer3D, this);
			Disclaimer.SetActive(true);
			Disclaimer.GetComponent<EasyTween>().OpenCloseObjectAnimation();
			Disclaimer.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
		}
		else
		{
			Main.SetActive(true);
			Main.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		}
		// Removes the UI cover in both branches, as CheckDisclaimer does.
		UICover.SetActive(false);
	}

}
