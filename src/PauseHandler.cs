using UnityEngine;

//Senses user out of headset to pause the video for any apps that don't handle this automatically
//Needed for Gear

public class PauseHandler : MonoBehaviour {
    AudioSource[] ActiveAudioSources;
    private bool isPaused;

    void Start() {
        // Captured once at Start; audio sources created later are not paused.
        ActiveAudioSources = FindObjectsOfType<AudioSource>();
    }

    // Update is called once per frame
    void Update() {
        // Only GearVR builds react to the headset proximity sensor.
        if (MainController.VRPublishMode == MainController.VRPublishModes.GearVR) {
            if (OVRPlugin.userPresent) {
                OnCheckResume();
            } else {
                OnCheckPause();
            }
        }
    }

    /// <summary>
    /// isPaused stops the pause from repeating every frame while the headset stays off.
    /// </summary>
    void OnCheckPause() {
        if (!isPaused) {
            isPaused = true;
            for (int i = 0; i < ActiveAudioSources.Length; ++i) {
                if (ActiveAudioSources[i].isPlaying) {
                    ActiveAudioSources[i].Pause();
                }
            }
            Time.timeScale = 0f;
        }
    }

    void OnCheckResume() {
        if (isPaused) {
            isPaused = false;
            for (int i = 0; i < ActiveAudioSources.Length; ++i) {
                ActiveAudioSources[i].UnPause();
            }
            Time.timeScale = 1f;
        }
    }
}
