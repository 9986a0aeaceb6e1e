using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

using System;

/// <summary>
/// Serializable so the Inspector can edit the list; Video is compared against the video path with
/// its last four characters removed.
/// </summary>
[System.Serializable]
public class AudioGroupManagersDict
{
	public string Video;
	public AudioGroupManager AudioGroup;

	public AudioGroupManagersDict(string Video, AudioGroupManager AudioGroup){
		this.Video = Video;
		this.AudioGroup = AudioGroup;
	}
}

public class VideoPlayerSceneMananger : MonoBehaviour
{
	// Each video gets an entry that names the audio group to play in sync with it
	[SerializeField]
	public List<AudioGroupManagersDict> AudioGroups = new List<AudioGroupManagersDict>();

    private MediaPlayerCtrl MediaPlayer;  // The Unity Video Player
    private AudioSource MediaPlayerAudioSource; // The Audio Source for the video player

    private ManagedFile TargetVideo;      // The currently playing video's metadata, native video path, and VR display mode
    
    public GameObject Sphere;             // The different versions of the video sphere that actually
    public GameObject SphereL;            // shows the video
    public GameObject SphereR;
    public GameObject SphereLFlipped;
    public GameObject SphereRFlipped;

    public GameObject PauseMenuHolder;    // The holder object for the 3D pause menu, only rotated on the Y in 3D mode to position it near the user

    public GameObject PauseMenu2D;        // The 2D pause menu
    public GameObject PauseMenu2DDrag;    // ^ allows 2D pause menu to be dragged
    public GameObject PauseMenu2DCover;   // ^ covers the pause menu when it is transitioning in/out and provides a transparent overlay for mouse clicks
    public GameObject PauseMenu2DButtonBack;      // Special button that transitions to the menu scene
    public GameObject PauseMenu2DButtonRestart;   // Special button that restarts the video
    public GameObject PauseMenu2DButtonContinue;  // Special button that continues viweing the video
    public GameObject NavPopup;           // Video controls over video first launch 2D NavPopup
    public GameObject Cover;              // Black overlay for transitioning out of 2D menu to is not invalidated by the video transition shader
    public GameObject CoverIn;            // Higher order black overlay than Cover, transitions to clear and goes away
    public GameObject Loading;            // Loading animation
    public GameObject LoadingProgress;    // ^
    public GameObject LoadingProgressText;// ^

    public GameObject PauseMenu3D;        // The 3D pause menu
    public GameObject PauseMenu3DCover;   // ^ covers the pause menu when it is transitioning in/out and provides a transparent overlay for mouse clicks
    public GameObject Loading3D;          // Loading animation
    public GameObject LoadingProgress3D;  // ^
    public GameObject LoadingProgressText3D;// ^

    private Button Restart3D;             // Special button that restarts the video
    private Button Continue3D;            // Special button that continues viweing the video
    private Button Back3D;                // Special button that transitions to the menu scene
    private Button Restart2D;             // Special button that restarts the video
    private Button Continue2D;            // Special button that continues viweing the video
    private Button Back2D;                // Special button that transitions to the menu scene

    private const float maxDeltaTime = 0.03f;             // Prevents level load from shooing through entire Loading+VideoIn in two frames
    private const int initialPauseCompleteLimit = 5;      // To prevent video from starting before updates are done, and to auto pause on video load
    private int initialPauseComplete = 0;                 // ^

	private const float VideoInitErrorLimit = 5f;         // Time after which to give up on starting the video and log an error
	private bool paused;                                  // true if pause menu is open, system uses this to process user input for pausing/playing/UI transitions
	private bool unpausedInCurrentUpdate = false;         // to prevent single frame clicks from re-opening the pause screen immediatly after closing

	private float StartTime = 0;                          // used by the error log to check if the video is starting
	private bool isAppPaused = false;                     // For GearVR, tells if they have put on a play for identifying if display 3d mode is how the player is viewing video
	private bool VideoInitComplete = false;               // for logging video errors

	private float AUDIOSYNC_THRESHHOLD = 150f;            // Threashold for difference in video time and audio time before attempting to sync audio source to video

	// Sets up the camera, the player components and the pause menu buttons
    void Start()
    {
        // Start and Init both set up the same components; the null checks keep the OnEnd handler
        // from being added twice when both run.
        CameraManager.EnableCardboardCamera(MainController.VRDisplayMode == MainController.VRDisplayModes.Display3D);
        if (MediaPlayer == null)
        {
            MediaPlayer = GetComponent<MediaPlayerCtrl>();
            MediaPlayer.OnEnd += OnVideoComplete;
        }
        if (MediaPlayerAudioSource == null)
        {
            MediaPlayerAudioSource = GetComponent<AudioSource>();
            // Video audio starts muted and is only raised to 1 in StartVideoAndUI, so nothing is
            // heard during the loading phase.
            MediaPlayerAudioSource.volume = 0;
        }

        Restart3D = PauseMenu3D.transform.FindChild("Box").FindChild("Restart").GetComponent<Button>();
        Continue3D = PauseMenu3D.transform.FindChild("Box").FindChild("Continue").GetComponent<Button>();
        Back3D = PauseMenu3D.transform.FindChild("Box").FindChild("Back").GetComponent<Button>();
        Restart2D = PauseMenu2D.transform.FindChild("Box").FindChild("Restart").GetComponent<Button>();
        Continue2D = PauseMenu2D.transform.FindChild("Box").FindChild("Continue").GetComponent<Button>();
        Back2D = PauseMenu2D.transform.FindChild("Box").FindChild("Back").GetComponent<Button>();
    }

	// Load the video. Required by MainContller, do not remove.
    public void Init(ManagedFile file)
    {
        Debug.Log("VideoPlayerSceneMananger Init");
        CameraManager.EnableCardboardCamera(MainController.VRDisplayMode == MainController.VRDisplayModes.Display3D);
        if (MediaPlayer == null)
        {
            MediaPlayer = GetComponent<MediaPlayerCtrl>();
            MediaPlayer.OnEnd += OnVideoComplete;
        }
        if (MediaPlayerAudioSource == null)
        {
            MediaPlayerAudioSource = GetComponent<AudioSource>();
            MediaPlayerAudioSource.volume = 0;
        }

        Restart3D = PauseMenu3D.transform.FindChild("Box").FindChild("Restart").GetComponent<Button>();
        Continue3D = PauseMenu3D.transform.FindChild("Box").FindChild("Continue").GetComponent<Button>();
        Back3D = PauseMenu3D.transform.FindChild("Box").FindChild("Back").GetComponent<Button>();
        Restart2D = PauseMenu2D.transform.FindChild("Box").FindChild("Restart").GetComponent<Button>();
        Continue2D = PauseMenu2D.transform.FindChild("Box").FindChild("Continue").GetComponent<Button>();
        Back2D = PauseMenu2D.transform.FindChild("Box").FindChild("Back").GetComponent<Button>();


        TargetVideo = file;

        if (TargetVideo.isBaked)
        {
            MediaPlayer.Load(TargetVideo.path);
        }
        else
        {
            MediaPlayer.Load("file://" + TargetVideo.path);
        }
		
		for(int i=0;i<AudioGroups.Count;i++)
		{
			// Substring assumes the path is at least four characters long, or it throws; with
			// "intro.mp4" the key is "intro". Only the first matching group is played.
			if(AudioGroups[i].Video == TargetVideo.path.Substring(0, TargetVideo.path.Length - 4))
			{
				AudioGroups[i].AudioGroup.gameObject.SetActive(true);
				PlaySyncedAudio(MediaPlayer,AudioGroups[i].AudioGroup.AudioSources.ToArray());
				break;
			}
		}

        // StartInit waits a short moment before choosing spheres and menus, so the video load has
        // started first.
        StartCoroutine(StartInit());


        // Start Data Collection
        Retinad.DataCollector.ContextOverride = TargetVideo.logID;
        Retinad.DataCollector.Active = true;
    }

	// Required, as every scene needs to change the sphere types based on if the video was flipped or not. Also initialized NavButton.
    IEnumerator StartInit()
    {
        Debug.Log("VideoPlayerSceneMananger StartInit");
        yield return new WaitForSeconds(.05f);

        // Stereo turns on the flipped spheres and StereoFlipped turns on the plain ones; each
        // video type needs the opposite sphere pair.
        if (TargetVideo.VideoType == ManagedFile.VideoTypes.Stereo)
        {
            SphereLFlipped.SetActive(true);
            SphereRFlipped.SetActive(true);
        }
        else if (TargetVideo.VideoType == ManagedFile.VideoTypes.StereoFlipped)
        {
            SphereL.SetActive(true);
            SphereR.SetActive(true);
        }
        else
        {
            Sphere.SetActive(true);
        }

        // The 2D controls popup shows only the first time; otherwise the popup is destroyed, which
        // makes VideoPlayerNavOK unusable in this scene.
        if (MainController.VRDisplayMode == MainController.VRDisplayModes.Display2D && !MainController.HasVideoControls2DPopupShown)
        {
            ShowVideoControls2DPopup();
        }
        else
        {
            Destroy(NavPopup);
            yield return StartCoroutine(CheckLoadingIntroRequired());
        }

        yield return null;
    }

	// Catches the escape/gearvr input and manages the clicking to pause
    void Update()
    {
		// Platform-specific back button handling
        if (MainController.VRPublishMode == MainController.VRPublishModes.Cardboard)
        {
            // On Cardboard, turning the phone to portrait also leaves to the 2D menu, as Escape
            // and the back button do.
            if (Input.GetKeyDown(KeyCode.Escape) || Cardboard.SDK.BackButtonPressed || Input.deviceOrientation == DeviceOrientation.Portrait)
            {
                MemoryManager.ClearCache();
                SceneTransition.LoadLevelMenu2DStart(.6f, .6f, .2f, Color.black);
            }
        }

        if(MainController.VRPublishMode != MainController.VRPublishModes.Cardboard)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SceneTransition.LoadLevelMenu3DStart(.6f, .6f, .2f, Color.black);
            }
        }

        // Skips the click check for one frame after unpausing, so the same click that chose
        // Continue or Restart does not reopen the pause menu.
        if (unpausedInCurrentUpdate)
        {
            unpausedInCurrentUpdate = false;
        }
        else if (MainController.VRDisplayMode != MainController.VRDisplayModes.Display2D && Input.GetMouseButtonDown(0) && !paused)
        {
            PauseVideo();
        }

        // The player's state is brought to match paused every frame, so code elsewhere sets paused
        // rather than calling Play or Pause.
        if (paused)
        {
            if (MediaPlayer.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                MediaPlayer.Pause();
            }
        }
        else if (!isAppPaused)
        {
            if (MediaPlayer.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY ||
                MediaPlayer.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED ||
                MediaPlayer.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED)
            {
                MediaPlayer.Play();
            }
        }

        CheckVideoInitErrors();

        // The first initialPauseCompleteLimit frames play the video; the next frame sets paused,
        // which stops it until StartVideoAndUI clears it. The counter then goes past the limit, so
        // this runs only once. CheckLoadingIntroRequired sets it to limit + 5 to skip this forced
        // pause.
        if (initialPauseComplete < initialPauseCompleteLimit)
        {
            initialPauseComplete++;
        }
        else if (initialPauseComplete == initialPauseCompleteLimit)
        {
            paused = true;
            initialPauseComplete++;
        }

        // Check pause for Gear VR
        if (MainController.VRPublishMode == MainController.VRPublishModes.GearVR)
        {
            // On GearVR, taking the headset off freezes time and the video; putting it back on
            // undoes only what OnCheckPause did.
            if (OVRPlugin.userPresent)
            {
                OnCheckResume();
            }
            else
            {
                OnCheckPause();
            }
        }
    }

    private void OnCheckPause()
    {
        // isAppPaused makes this run once per removal; a video already paused by the menu is left
        // alone.
        if (!isAppPaused)
        {
            isAppPaused = true;
            if (!paused)
            {
                MediaPlayer.Pause();
            }
            // timeScale 0 also stops WaitForSeconds and scaled-time animations until resume.
            Time.timeScale = 0;
 
        }
    }

	// LIFECYLE
    private void OnCheckResume()
    {
        if (isAppPaused)
        {
            isAppPaused = false;
            // Plays only when the pause menu is closed, so a video paused by the user stays
            // paused.
            if (!paused)
            {
                MediaPlayer.Play();
            }
            Time.timeScale = 1;
        }
    }

    #region LOADING START VIDEO AND RESTART
	// What this class uses to determan when to start the Loading Circle
    void StartLoadingAnim()
    {
        Debug.Log("VideoPlayerSceneMananger StartLoadingAnim");
        // Cleared first so that later starts in this session skip the loading animation.
        MainController.IsLoadingIntroRequired = false;
        if (MainController.VRDisplayMode == MainController.VRDisplayModes.Display2D)
        {
            Loading.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }
        else
        {
            Loading3D.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }
        StartCoroutine(PlayLoadingAnim());
    }

	// Controlls the Loading Circle and the immidiant start of the video
    IEnumerator PlayLoadingAnim()
    {
        Debug.Log("VideoPlayerSceneMananger PlayLoadingAnim");
        GameObject tLoadingProgress;
        GameObject tLoading;
        if (MainController.VRDisplayMode == MainController.VRDisplayModes.Display2D)
        {
            tLoadingProgress = LoadingProgress;
            tLoading = Loading;
        }
        else
        {
            tLoadingProgress = LoadingProgress3D;
            tLoading = Loading3D;
        }

        float t = 0;
        // The fill runs for 4.1 seconds of unscaled time. Each frame adds at most maxDeltaTime
        // (0.03 s), so a long first frame after the scene loads cannot finish it early; at least
        // 137 frames are needed.
        while (t < 4.1f)
        {
            yield return null;
            t += Mathf.Clamp(Time.unscaledDeltaTime, 0, maxDeltaTime);

            tLoadingProgress.GetComponent<Image>().fillAmount = t / 4.1f;
        }

        tLoading.SetActive(false);

        StartVideoAndUI();
    }

    void ShowVideoControls2DPopup()
	{
        Debug.Log("VideoPlayerSceneMananger ShowVideoControls2DPopup");
        // Display instructions on how to use video controls, and the play button making the video actually start and setting up UI elements for the first play
		NavPopup.SetActive (true);
		NavPopup.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		NavPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
		CoverIn.SetActive(true);
		CoverIn.GetComponent<EasyTween>().OpenCloseObjectAnimation();
	}

	// Controls the actual start of the video, and sets up ui elements
    void StartVideoAndUI()
    {
        Debug.Log("VideoPlayerSceneMananger StartVideoAndUI");
        // Allow the pause menu dragging now
        if (MainController.VRDisplayMode == MainController.VRDisplayModes.Display2D)
        {
            PauseMenu2DDrag.GetComponent<SceneDragManager>().Interactable = true;
            PauseMenu2D.SetActive(true);
            PauseMenu2DDrag.SetActive(true);
            PauseMenu2DCover.SetActive(false);
            PauseMenu2DButtonBack.SetActive(false);
            PauseMenu2DButtonRestart.SetActive(false);
            PauseMenu2DButtonContinue.SetActive(false);
        }

        // Play the audio. In cardboard with spatial audio, it has been observed the audio can get lost (MediaPlayerCtrl fault?), and this is a
        // simple workaround that works well
        MediaPlayerAudioSource.volume = 1;

        // Clearing paused lets Update call Play; unpausedInCurrentUpdate keeps this frame's click
        // from pausing again.
        paused = false;
        unpausedInCurrentUpdate = true;
    }

    public void VideoPlayerNavOK()
    {
        MainController.HasVideoControls2DPopupShown = true;
        NavPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        NavPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
        StartCoroutine(CheckLoadingIntroRequired());
    }

    // Checks to see if the loading animation should play before the video starts
    IEnumerator CheckLoadingIntroRequired()
    {
        if (MainController.IsLoadingIntroRequired)
        {
            // Waits for the initial frame counter so the forced pause in Update has happened
            // before the animation starts.
            while (initialPauseComplete < initialPauseCompleteLimit)
            {
                yield return null;
            }
            StartLoadingAnim();
        }
        else
        {
            // Pushing the counter past the limit stops Update from forcing a pause after the video
            // has been started directly.
            initialPauseComplete = initialPauseCompleteLimit + 5;
            StartVideoAndUI();
        }
    }
    #endregion

    #region PAUSE MENUS
    public void CheckPauseVideo()
    {
        if (!paused)
        {
            PauseVideo();
        }
    }

	// Pauses the video and enables the pause menu, and checked buttons and interactions
    public void PauseVideo()
    {
        // Analytics stop while the menu is open; ContinueVideo and RestartVideo turn them back on.
        Retinad.DataCollector.Active = false;

        paused = true;
        if (MainController.VRDisplayMode == MainController.VRDisplayModes.Display2D)
        {
            PauseMenu2DButtonBack.SetActive(true);
            PauseMenu2DButtonRestart.SetActive(true);
            PauseMenu2DButtonContinue.SetActive(true);

            PauseMenu2DCover.SetActive(true);
            PauseMenu2DDrag.GetComponent<SceneDragManager>().Interactable = false;
            PauseMenu2D.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            PauseMenu2D.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
            Restart2D.interactable = true;
            Continue2D.interactable = true;
            Back2D.interactable = true;
        }
        else
        {
            // Rotate the 3D pause menu to x/z rotation to where the user is looking
            Vector3 targetDir = Vector3.zero - PauseMenuHolder.transform.position;
            float angle = Mathf.Atan2(targetDir.z, targetDir.x) * Mathf.Rad2Deg;
            // Changes the atan2 angle (measured from +X, counterclockwise) into a compass-style
            // yaw (from +Z, clockwise), the same kind as eulerAngles.y. For example, -90 becomes
            // 180.
            angle = (450 - (angle + 180)) % 360;
            float yawDelta = Camera.main.transform.eulerAngles.y - angle;
            PauseMenuHolder.transform.RotateAround(Vector3.zero, Vector3.up, yawDelta);

            PauseMenu3D.SetActive(true);
            PauseMenu3D.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            PauseMenu3D.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
            Restart3D.interactable = true;
            Continue3D.interactable = true;
            Back3D.interactable = true;
            PauseMenu3DCover.SetActive(true);
        }
    }

    /// <summary>
    /// Called when the menu finishes opening; removing the cover makes the buttons clickable.
    /// </summary>
    public void PauseVideoTransitionInComplete()
    {
        if (MainController.VRDisplayMode == MainController.VRDisplayModes.Display2D)
        {
            PauseMenu2DCover.SetActive(false);
        }
        else
        {
            PauseMenu3DCover.SetActive(false);
        }
    }

	// Reset video to 0:00 and allow player to restart and control it again
    public void RestartVideo()
    {
        // Runs before the seek, so the restart is logged as a new viewing context.
        StartCoroutine(ResetRetinad());
        if (MainController.VRDisplayMode == MainController.VRDisplayModes.Display2D)
        {
            PauseMenu2DCover.SetActive(true);
            PauseMenu2DDrag.GetComponent<SceneDragManager>().Interactable = true;
            PauseMenu2D.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            PauseMenu2D.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
            Restart2D.interactable = false;
            Continue2D.interactable = false;
            Back2D.interactable = false;
        }
        else
        {
            PauseMenu3DCover.SetActive(true);
            PauseMenu3D.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            PauseMenu3D.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
            Restart3D.interactable = false;
            Continue3D.interactable = false;
            Back3D.interactable = false;
        }
        // Seek comes before clearing paused; Play is called directly as well as from Update's
        // state check.
        MediaPlayer.SeekTo(0);

        paused = false;
        unpausedInCurrentUpdate = true;
        MediaPlayer.Play();
    }

    IEnumerator ResetRetinad()
    {
        Retinad.DataCollector.Active = true;
        // Clearing and then setting back the context a short time later gives the data collector a
        // break, so it treats the replay as a separate session.
        Retinad.DataCollector.ContextOverride = String.Empty;
        yield return new WaitForSeconds(.3f);
        Retinad.DataCollector.ContextOverride = TargetVideo.logID;
    }
    
    /// <summary>
    /// The 2D buttons are hidden only after the close animation ends, so they stay visible while it
    /// runs.
    /// </summary>
    public void PauseVideoTransitionOutComplete()
    {
        if (MainController.VRDisplayMode == MainController.VRDisplayModes.Display2D)
        {
            PauseMenu2DCover.SetActive(false);
            PauseMenu2DButtonBack.SetActive(false);
            PauseMenu2DButtonRestart.SetActive(false);
            PauseMenu2DButtonContinue.SetActive(false);
        }
    }

	// Resumes the video and then hides the pause menu
    public void ContinueVideo()
    {
        Retinad.DataCollector.Active = true;
        if (MainController.VRDisplayMode == MainController.VRDisplayModes.Display2D)
        {
            PauseMenu2DCover.SetActive(true);
            PauseMenu2DDrag.GetComponent<SceneDragManager>().Interactable = true;
            PauseMenu2D.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            PauseMenu2D.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
            Restart2D.interactable = false;
            Continue2D.interactable = false;
            Back2D.interactable = false;
        }
        else
        {
            PauseMenu3DCover.SetActive(true);
            PauseMenu3D.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            PauseMenu3D.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
            Restart3D.interactable = false;
            Continue3D.interactable = false;
            Back3D.interactable = false;
        }

        paused = false;
        unpausedInCurrentUpdate = true;
        MediaPlayer.Play();
    }
    #endregion

	// Closes the player, and opens the main menu scene either in 2D or 3D mode
    public void GoBackToMenu()
    {
        Debug.Log("VideoPlayerSceneMananger GoBackToMenu");
        Retinad.DataCollector.Active = false;
        Retinad.DataCollector.ContextOverride = String.Empty;

        // Seek position is in milliseconds; analytics get seconds, e.g. 12500 becomes 12.5.
        CustomUnityAnalytics.PlayHeadTime = (MediaPlayer.GetSeekPosition() / 1000f);

        if (MediaPlayer.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
        {
            MediaPlayer.Pause();
        }

        if (MainController.VRDisplayMode == MainController.VRDisplayModes.Display2D)
        {
            Cover.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            SceneTransition.LoadLevelMenu2DStart(.6f, .6f, .2f, Color.black);
        }
        else
        {
            Cover.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            SceneTransition.LoadLevelMenu3DStart(.6f, .6f, .2f, Color.black);
        }
    }
	
	// Used to auto exit at video end
    public void OnVideoComplete()
    {
        Debug.Log("VideoPlayerSceneMananger OnVideoComplete");
        GoBackToMenu();
    }

	// Logs a video error if the video has not shown a frame within VideoInitErrorLimit seconds of playing
    private void CheckVideoInitErrors()
    {
        if (!VideoInitComplete && MediaPlayer.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
        {
            // StartTime == 0 means not started; it is set on the first PLAYING frame.
            if (StartTime == 0)
            {
                StartTime = Time.time;
            }

            // Needs a real size and a position past 0 before the video counts as started.
            // Otherwise an error is logged once after 5 s. Both outcomes stop further checks.
            if (MediaPlayer.GetVideoHeight() > 0 && MediaPlayer.GetVideoWidth() > 0 && MediaPlayer.GetSeekPosition() > 0)
            {
                VideoInitComplete = true;
            }
            else if (Time.time - StartTime > VideoInitErrorLimit)
            {
                CustomUnityAnalytics.LogVideoError();
                VideoInitComplete = true;
            }
        }
    }

	#region SYNCED AUDIO SOURCES
	// Synchronizes the audio with the video
	public void PlaySyncedAudio(MediaPlayerCtrl Video, AudioSource[] Audio)
	{

		for(int i=0;i<Audio.Length;i++)
		{
			PlaySyncedAudio(Video,Audio[i]);
		}
	}
	public void PlaySyncedAudio(MediaPlayerCtrl Video, AudioSource Audio)
	{
		StartCoroutine(PlaySyncedAudioRoutine(Video,Audio));
	}

	// Video Must be NOT NULL BEFORE CALLING
	// Starts the audio part way in to sync with the video, then ensures they say synced
	IEnumerator PlaySyncedAudioRoutine(MediaPlayerCtrl Video, AudioSource Audio)
	{
		Debug.Log("VideoPlayerSceneMananger PlaySyncedAudioRoutine Audio Sync "+Audio.name);
		// Waits until the video is at least 100 ms in, so the player's reported position can be
		// trusted before the audio is aligned.
		while(Video != null && Video.GetSeekPosition() < 100)
		{
			yield return null;
		}
		Debug.Log("VideoPlayerSceneMananger PlaySyncedAudioRoutine Audio Sync Started "+Audio.name);
		Audio.Play();
		// Time is set after Play, so Play cannot override the start offset; ms are turned into
		// seconds.
		Audio.time = Video.GetSeekPosition() / 1000f;
		// The loop ends when the video leaves the PLAYING and PAUSED states, such as STOPPED or
		// END; the audio is then left as it is.
		while((Video != null && Video.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
           || (Video != null && Video.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED))
		{
			// Video Pause
			if(Video.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
			{
				if(Audio.isPlaying)
				{
					Audio.Pause();
				}
			}
			else
			{
				// Audio is restarted only while the video position is inside the clip, so a
				// shorter clip stays silent once it ends instead of looping or throwing.
				if(!Audio.isPlaying)
					if(Audio.clip != null)
						if(Video.GetSeekPosition() / 1000f < Audio.clip.length)
					{
						Audio.Play();
						Audio.time = Video.GetSeekPosition() / 1000f;
					}
				
				// Audio Sync Stutter
				if(Mathf.Abs(Audio.time*1000f - Video.GetSeekPosition()) > AUDIOSYNC_THRESHHOLD)
                if (Audio.clip != null)
                    if (Video.GetSeekPosition() / 1000f < Audio.clip.length)
				{
					Audio.time = Video.GetSeekPosition() / 1000f;
					Debug.Log("VideoPlayerSceneMananger PlaySyncedAudioRoutine Audio Sync Correction: "+Audio.name+" "+(Audio.time*1000f - Video.GetSeekPosition()));
				}
			}
			yield return null;
		}
		Debug.Log("VideoPlayerSceneMananger PlaySyncedAudioRoutine Audio Sync Complete "+Audio.name);
	}
	#endregion
}
