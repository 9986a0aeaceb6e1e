/*
 * ContinueLoading starts a coroutine that waits IntroMinDuration from that call and then loads
 * "Menu2D" at once. Start shows the version and marks IntroCanvas to survive the scene change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class PreloadSceneManager2D : MonoBehaviour {
    public GameObject IntroCanvas;
    public Text VersionText;
    public float IntroMinDuration = 1.5f;

    float StartTime;

    // Use this for initialization
    void Start () {
        if (VersionText != null) VersionText.text = "Version " + MainConfig.Version;
        // The intro canvas carries over into Menu2D; this script never destroys it.
        DontDestroyOnLoad(IntroCanvas);
    }

    IEnumerator Init() {
        // Set here rather than in Start, so the wait counts from ContinueLoading.
        StartTime = Time.time;
        while (Time.time - StartTime < IntroMinDuration) yield return null;
        SceneTransition.LoadLevelInstant("Menu2D");
    }

    public void ContinueLoading() {
        StartCoroutine(Init());
    }
}
