/*
 * Plays the assigned clip once on the given audio source each time the Button on this object is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioTrigger : MonoBehaviour {

	public AudioSource SoundController;

	public AudioClip Sound;

	// Use this for initialization
	void Start () {
		// Requires a Button component on the same GameObject.
		GetComponent<Button>().onClick.AddListener(() => {
			PlaySound(); 
		});
	}

	void PlaySound() {
		SoundController.PlayOneShot(Sound);
	}
}
