/*
 * Runs the 2D menu scene. StartScene's coroutine builds the tiles and info layouts, then takes the
 * user through a disclaimer and a first-run headset question, and only after that sets
 * isTransitionInComplete. Most public methods are popup button handlers: each one opens or closes
 * a popup and its "Box" child with the same toggling animation call, then passes the choice to
 * DownloadFileManager or MainController. Each frame, Update reads Escape and the device
 * orientation. While a video is waiting, turning to landscape left starts it; otherwise a change
 * to landscape left offers VR, and any other change hides that offer. Flags shared with other
 * scenes are static MainController fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Object = UnityEngine.Object;

/// <summary>
/// Fetches SettingsManager and TileListManager from its own GameObject, and opens or closes every
/// popup through both the popup's EasyTween and the EasyTween on its child named "Box".
/// </summary>
public class SceneManager2D : MonoBehaviour {

    public GameObject Disclaimer;
    public GameObject CardboardPopup;
    public GameObject RemovePopup;
    public GameObject WifiPopup;
    public GameObject StoragePopup;
    public GameObject CancelPopup;
    public GameObject ConnectionPopup;
    public GameObject SwitchToVRPopup;
    public GameObject RotateToStartPopup;
    public GameObject QuitPopup;
    /// <summary>
    /// Each layout is filled with MainController text during setup; DisclaimerDLE's GameObject is
    /// destroyed once the disclaimer is agreed.
    /// </summary>
    public DynamicLayoutManager AboutDLE;
    public DynamicLayoutManager CreditsDLE;
    public DynamicLayoutManager LegalsDLE;
    public DynamicLayoutManager DisclaimerDLE;

    /// <summary>
    /// Stays false until the disclaimer and headset questions are settled; until then Update
    /// ignores orientation changes.
    /// </summary>
    private bool isTransitionInComplete;
    private SettingsManager settingsMananger;
    private TileListManager tileListManager;
    /// <summary>
    /// Last orientation Update acted on, so only a change triggers the VR check, not an orientation
    /// that is simply held.
    /// </summary>
    private DeviceOrientation deviceOrientation;
    /// <summary>
    /// videoWaitingToStart is true while the rotate popup waits for landscape; videoStarted, once
    /// set, stops all orientation handling in Update.
    /// </summary>
    private bool videoWaitingToStart;
    private bool videoStarted;
    /// <summary>
    /// Read by Update to choose what Escape closes; nothing in this class assigns it.
    /// </summary>
    public CurrentBackActions CurrentBackAction;
    /// <summary>
    /// The intro canvas if it is still in the scene, or null when the menu opened without it.
    /// </summary>
    private GameObject SpashScreen;

    public enum CurrentBackActions : int {
        None,
        CloseCategory,
        CloseTile,
        CloseSettingsMenu,
        CloseSettingsSubMenu
    }

    void Start() {
        SpashScreen = GameObject.Find("IntroCanvas");
        CameraManager.DisableCardboardCamera();
    }

    /// <summary>
    /// Setup runs as a coroutine so each step can yield until the one before has finished.
    /// </summary>
    public void StartScene() {
        StartCoroutine(StartSceneRoutine());
    }

    private IEnumerator StartSceneRoutine() {
        Debug.Log("SceneManager2D StartScene");
        CameraManager.DisableCardboardCamera();

        // Waits one frame before searching for IntroCanvas again.
        yield return null;

        SpashScreen = GameObject.Find("IntroCanvas");
        // When the splash exists, its fade-out reveals the menu; otherwise the scene transition is
        // finished at the end of setup instead.
        bool transitionFromSplash = SpashScreen != null;

        TouchScreenKeyboard.hideInput = true;
        Screen.orientation = ScreenOrientation.Portrait;
        // Saving the current orientation here means the first Update does not treat it as a
        // change.
        deviceOrientation = Input.deviceOrientation;

        settingsMananger = GetComponent<SettingsManager>();
        settingsMananger.UpdateVRDisplayButton(ButtonKnobMananger.ButtonSpeed.Instant);

        tileListManager = GetComponent<TileListManager>();
        // Order matters: tiles, then About, Credits and Legals, then the disclaimer, each awaited
        // before the next.
        yield return tileListManager.CreateTiles();

        yield return AboutDLE.Init(MainController.About, this);
        yield return CreditsDLE.Init(MainController.Credits, this);
        yield return LegalsDLE.Init(MainController.Legals, this);
        yield return CheckDisclaimer();

        if (!transitionFromSplash) {
            SceneTransition.LoadLevelMenu2DFinish(0.6f, Color.black);
        }
    }

    /// <summary>
    /// Shows the disclaimer only if it is enabled and not yet agreed; in that case CheckCardboard
    /// waits for DisclaimerOK instead of running here.
    /// </summary>
    private IEnumerator CheckDisclaimer() {
        if (!MainController.HasDisclaimerBeenAgreed && MainController.ShowDisclaimer) {
            Disclaimer.SetActive(true);
            yield return null;
            yield return DisclaimerDLE.Init(MainController.Disclaimer, this);
            Disclaimer.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            Disclaimer.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
            if (SpashScreen != null) {
                // The splash fades only once the disclaimer popup is opening, so the menu never
                // shows bare.
                SpashScreen.GetComponent<IntroCanvasManager>().FadeOut();
            }
        } else {
            CheckCardboard();
        }
    }

    /// <summary>
    /// Disclaimer button: records agreement, closes the popup, frees its layout, then resumes the
    /// same check CheckDisclaimer would have run.
    /// </summary>
    public void DisclaimerOK() {
        MainController.HasDisclaimerBeenAgreed = true;
        Disclaimer.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        Disclaimer.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
        Object.Destroy(DisclaimerDLE.gameObject);

        CheckCardboard();
    }

    /// <summary>
    /// First run on iPad: forced to 2D and ready at once. First run with the mode still Unknown:
    /// the headset popup opens and readiness waits for CardboardYes or CardboardNo. First run with
    /// a known mode: ready at once. Any later run: splash and headset popup are destroyed and the
    /// scene is ready.
    /// </summary>
    private void CheckCardboard() {

        if (MainController.IsFirstRun) {
            MainController.IsFirstRun = false;
            if (MainController.IsIpad) {
                MainController.VRDisplayMode = MainController.VRDisplayModes.Display2D;
                isTransitionInComplete = true;
                if (SpashScreen != null) {
                    SpashScreen.GetComponent<IntroCanvasManager>().FadeOut();
                }
                // Returns early because the splash has already been faded just above.
                return;
            } else if (MainController.VRDisplayMode == MainController.VRDisplayModes.Unknown) {
                CardboardPopup.SetActive(true);
                CardboardPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                CardboardPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
            } else {
                isTransitionInComplete = true;
            }

            if (SpashScreen != null) {
                SpashScreen.GetComponent<IntroCanvasManager>().FadeOut();
            }
        } else {
            if (SpashScreen != null) {
                Destroy(SpashScreen);
            }
            Destroy(CardboardPopup);
            isTransitionInComplete = true;
        }
    }

    /// <summary>
    /// CardboardYes and CardboardNo differ only in the mode they store; both refresh the settings
    /// button, close the popup and set the ready flag, so orientation changes count from then on.
    /// </summary>
    public void CardboardYes() {
        isTransitionInComplete = true;
        MainController.VRDisplayMode = MainController.VRDisplayModes.Display3D;
        settingsMananger.UpdateVRDisplayButton(ButtonKnobMananger.ButtonSpeed.Instant);
        CardboardPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        CardboardPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    public void CardboardNo() {
        isTransitionInComplete = true;
        MainController.VRDisplayMode = MainController.VRDisplayModes.Display2D;
        settingsMananger.UpdateVRDisplayButton(ButtonKnobMananger.ButtonSpeed.Instant);
        CardboardPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        CardboardPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    /// <summary>
    /// Clears the cache and requests the loading intro before starting the transition to the 3D
    /// menu.
    /// </summary>
    public void Load3DUI() {
        MemoryManager.ClearCache();
        MainController.IsLoadingIntroRequired = true;
        SceneTransition.LoadLevelMenu3DStart(0.5f, 1.0f, 0.5f, Color.black);
    }

    /// <summary>
    /// Does nothing in 2D mode. In 3D mode, the popup shows until SwitchToVROK has been pressed
    /// once; after that it goes straight to the 3D menu.
    /// </summary>
    public void CheckSwitchToVR() {
        if (MainController.VRDisplayMode == MainController.VRDisplayModes.Display3D) {
            if (!MainController.HasSwitchToVRPopupShown) {
                SwitchToVR();
            } else {
                Load3DUI();
            }
        }
    }

    /// <summary>
    /// Checks IsObjectOpened before toggling, so repeated calls on each orientation change cannot
    /// close a popup that is already open.
    /// </summary>
    public void SwitchToVR() {
        if (!SwitchToVRPopup.GetComponent<EasyTween>().IsObjectOpened()) {
            SwitchToVRPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }

        if (!SwitchToVRPopup.transform.FindChild("Box").GetComponent<EasyTween>().IsObjectOpened()) {
            SwitchToVRPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }
    }

    public void SwitchToVROK() {
        MainController.HasSwitchToVRPopupShown = true;
        HideSwitchToVR();
        Load3DUI();
    }

    /// <summary>
    /// Mirror of SwitchToVR: toggles only parts that are open, so it is harmless when the popup is
    /// already hidden.
    /// </summary>
    public void HideSwitchToVR() {
        if (SwitchToVRPopup.GetComponent<EasyTween>().IsObjectOpened()) {
            SwitchToVRPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }

        if (SwitchToVRPopup.transform.FindChild("Box").GetComponent<EasyTween>().IsObjectOpened()) {
            SwitchToVRPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }
    }

    public void ShowWifiPopup() {
        WifiPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        WifiPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    /// <summary>
    /// Records consent to download over a carrier connection, then calls the storage check.
    /// </summary>
    public void DownloadWifiConfirm() {
        WifiPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        WifiPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
        DownloadFileManager.ConfirmDownloadOverCarier();
        DownloadFileManager.DownloadFileCheckStorage();
    }

    /// <summary>
    /// Each Cancel handler closes its popup and calls DownloadFileManager.CancelAction, leaving the
    /// download state to that class.
    /// </summary>
    public void DownloadWifiCancel() {
        WifiPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        WifiPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
        DownloadFileManager.CancelAction();
    }

    public void ShowStoragePopup() {
        StoragePopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        StoragePopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    public void DownloadStorageConfirm() {
        StoragePopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        StoragePopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
        DownloadFileManager.DownloadFile();
    }

    /// <summary>
    /// Dismisses the storage popup without downloading.
    /// </summary>
    public void DownloadStorageCancel() {
        StoragePopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        StoragePopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
        DownloadFileManager.CancelAction();
    }

    public void ShowCancelDownloadPopup() {
        CancelPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        CancelPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    /// <summary>
    /// Confirm cancels the running download, while CancelDownloadCancel below only dismisses the
    /// popup.
    /// </summary>
    public void CancelDownloadConfirm() {
        CancelPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        CancelPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
        DownloadFileManager.CancelDownload();
    }
    public void CancelDownloadCancel() {
        CancelPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        CancelPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
        DownloadFileManager.CancelAction();
    }

    public void ShowRemoveFilePopup() {
        RemovePopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        RemovePopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    /// <summary>
    /// Closes the popup and then removes the file.
    /// </summary>
    public void RemoveFileConfirm() {
        RemovePopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        RemovePopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
        DownloadFileManager.RemoveFile();
    }

    public void RemoveFileCancel() {
        RemovePopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        RemovePopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
        DownloadFileManager.CancelAction();
    }

    /// <summary>
    /// Show and Hide run the same toggling calls, so they stay in step only if called alternately;
    /// two error reports in a row would close the popup again.
    /// </summary>
    public void HandleConnectionError() {
        ShowConnectionPopup();
    }
    public void ShowConnectionPopup() {
        ConnectionPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        ConnectionPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }
    public void HideConnectionPopup() {
        ConnectionPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        ConnectionPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    /// <summary>
    /// Closes the settings menu and any open tile.
    /// </summary>
    public void LogoButtonPress() {
        settingsMananger.CloseSettingsMenu();
        tileListManager.CloseCurrentTile();
    }

    /// <summary>
    /// Toggles the quit popup; Escape calls it when nothing else is open.
    /// </summary>
    public void QuitPopupToggle() {
        QuitPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        QuitPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    public void QuitPopupConfirm() {
        Application.Quit();
    }

    /// <summary>
    /// Arms the video start: Update plays the video once the device reports landscape left. The
    /// HideButton lets the user back out instead.
    /// </summary>
    public void PlayVideo() {
        videoWaitingToStart = true;
        RotateToStartPopup.transform.FindChild("HideButton").gameObject.SetActive(true);
        if (!RotateToStartPopup.GetComponent<EasyTween>().IsObjectOpened()) {
            RotateToStartPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }

        if (!RotateToStartPopup.transform.FindChild("Box").GetComponent<EasyTween>().IsObjectOpened()) {
            RotateToStartPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }
    }

    public void RotateToStartTransitionComplete() {
    }

    /// <summary>
    /// Clearing videoWaitingToStart stops Update from starting the video on rotation.
    /// </summary>
    public void HideRotatePopUp() {
        videoWaitingToStart = false;
        RotateToStartPopup.transform.FindChild("HideButton").gameObject.SetActive(false);

        if (RotateToStartPopup.GetComponent<EasyTween>().IsObjectOpened()) {
            RotateToStartPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }

        var popupBox = RotateToStartPopup.transform.FindChild("Box").GetComponent<EasyTween>();
        if(popupBox) popupBox.OpenCloseObjectAnimation();
    }

    /// <summary>
    /// Setting videoStarted stops Update from handling rotation again while the video player scene
    /// loads.
    /// </summary>
    public void PlayVideoStart() {

        if (MainController.VRDisplayMode == MainController.VRDisplayModes.Display3D) {
            MemoryManager.ClearCache();
            MainController.IsLoadingIntroRequired = true;
        }

        videoStarted = true;
        // The selected video and its logID go to the video player transition.
        Debug.Log(MainController.SelectedVideo.path);

        RotateToStartPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        RotateToStartPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
        SceneTransition.LoadLevelVideoPlayer("Blank", 0.5f, 1.0f, 0.5f, Color.black, MainController.SelectedVideo, MainController.SelectedVideo.logID);
    }

    void Update() {

        // The back key closes the innermost open layer first: settings menu, then its sub page,
        // then an open tile. With nothing open, and no rotate popup, it toggles the quit popup.
        if (Input.GetKeyDown(KeyCode.Escape)) {

            if (CurrentBackAction == CurrentBackActions.CloseSettingsMenu) {
                settingsMananger.CloseSettingsMenu();
            } else if (CurrentBackAction == CurrentBackActions.CloseSettingsSubMenu) {
                settingsMananger.CloseMenuDetailPage();
            } else if (tileListManager.IsTileOpen()) {
                tileListManager.CloseCurrentTile();
            } else if (!videoWaitingToStart) {
                QuitPopupToggle();
            }
        }

        // While the rotate popup is up, Escape closes it here as well as running the back action
        // above, so one press can close the popup and an open tile.
        if (videoWaitingToStart && !videoStarted) {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                videoWaitingToStart = false;
                RotateToStartPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                RotateToStartPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
            } else if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft || Input.GetKeyDown(KeyCode.LeftControl)) {
                PlayVideoStart();
            }
        } else if (isTransitionInComplete && deviceOrientation != Input.deviceOrientation && !videoStarted) {
            if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft) {
                CheckSwitchToVR();
            } else {
                HideSwitchToVR();
            }

            deviceOrientation = Input.deviceOrientation;
        }

        // RightControl runs the VR check directly, whatever the orientation or ready flag.
        if (Input.GetKeyDown(KeyCode.RightControl)) {
            CheckSwitchToVR();
        }

    }
}
