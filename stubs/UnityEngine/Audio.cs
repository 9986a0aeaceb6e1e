// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip. Nothing is heard; a playing
// source's time advances with the frames, stops at the clip's end or wraps when looping.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>Host-facing: a clip of the given name and length in seconds.</summary>
		public static AudioClip Create(string name, float lengthSeconds) => new AudioClip { name = name, length = lengthSeconds };
	}

	public sealed class AudioSource : Behaviour
	{
		float t, vol = 1f;
		bool playing, paused;
		// Seconds left of each PlayOneShot sound.
		List<float> shots = new List<float>();

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		public float volume { get => vol; set => vol = Mathf.Clamp01(value); }

		public float time
		{
			get => t;
			set => t = Mathf.Clamp(value, 0f, clip == null ? 0f : clip.length);
		}

		public bool isPlaying => !paused && (playing || shots.Count > 0);

		public void Play()
		{
			if (clip == null) return;
			if (playing) t = 0f;
			playing = true;
			paused = false;
		}

		public void Pause() => paused = true;
		public void UnPause() => paused = false;

		public void Stop()
		{
			playing = paused = false;
			t = 0f;
			shots.Clear();
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null && clip.length > 0f) shots.Add(clip.length);
		}

		void OnEnable()
		{
			if (playOnAwake) Play();
		}

		void OnDisable() => Stop();

		// Audio runs on real time, unaffected by Time.timeScale.
		void Update()
		{
			if (paused) return;
			float dt = Time.unscaledDeltaTime;
			if (playing && clip != null)
			{
				t += dt;
				if (t >= clip.length)
				{
					if (loop && clip.length > 0f) t %= clip.length;
					else { playing = false; t = 0f; }
				}
			}
			for (int i = shots.Count - 1; i >= 0; i--)
				if ((shots[i] -= dt) <= 0f) shots.RemoveAt(i);
		}
	}
}
