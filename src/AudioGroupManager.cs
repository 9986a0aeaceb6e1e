/*
 * Holds an inspector-assigned list of audio sources and has no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioGroupManager : MonoBehaviour {

	public List<AudioSource> AudioSources;

}
