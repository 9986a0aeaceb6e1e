/*
 * Runs the preload scene. Start records the start time, shows the version and fades in from black.
 * Init is called from elsewhere and either opens the no-connection popup or starts the coroutine
 * that loads the 3D menu once IntroMinDuration has passed since Start. HideNoConnection closes the
 * popup and continues along the same loading path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class PreloadSceneManager : MonoBehaviour {
    public GameObject NoConnectionPopup;
    public Text VersionText;
    public Texture ViveTexture;
    public float IntroMinDuration = 1.5f;
    float StartTime;

    void Start () {
        StartTime = Time.time;
        if (VersionText != null) VersionText.text = "Version " + MainConfig.Version;
        SceneTransition.SceneFadeIn(1f, 0f, Color.black);
    }

    public void Init() {
        // Reachability is tested only on GearVR with the flag and popup present. Any state other
        // than local area network, mobile data included, opens the popup.
        if(MainController.ShowNoConnection && MainController.Platform == MainController.Platforms.GearVR && NoConnectionPopup != null) { 
            if (Application.internetReachability == NetworkReachability.NotReachable || Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork) {
                ShowNoConnection();
            } else {
                StartCoroutine(LoadMenu3DAfterIntro());
            }
        } else {
            StartCoroutine(LoadMenu3DAfterIntro());
        }
    }

    public void ShowNoConnection() {
        // Toggles the popup and its "Box" child together; HideNoConnection calls the same toggle
        // to close them.
        NoConnectionPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        NoConnectionPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    public void HideNoConnection() {
        NoConnectionPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        NoConnectionPopup.transform.FindChild("Box").GetComponent<EasyTween>().OpenCloseObjectAnimation();
        StartCoroutine (LoadMenu3DAfterIntro()); //Shortify the Intro
    }

    /// <summary>
    /// Measured from Start, so if Init comes 2 s in with IntroMinDuration 1.5 the loop never yields
    /// and the load starts right away.
    /// </summary>
    IEnumerator LoadMenu3DAfterIntro() {
        while (Time.time - StartTime < IntroMinDuration) yield return null;
        SceneTransition.LoadLevelMenu3DStart(1f, 1f, 0.5f, Color.black);
    }
}
