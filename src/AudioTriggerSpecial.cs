/*
 * Plays the assigned clip once on the given audio source as soon as a pointer presses down,
 * without waiting for release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AudioTriggerSpecial : MonoBehaviour, IPointerDownHandler {

	public AudioSource SoundController;

	public AudioClip Sound;

	// Use this for initialization
	void Start () {
	}

	public void OnPointerDown(PointerEventData eventData) {
		SoundController.PlayOneShot (Sound);
	}
}
