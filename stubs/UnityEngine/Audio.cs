// Stand-in for the Unity engine's audio (sources and clips play nothing), so the game's scripts run without Unity.
namespace UnityEngine {
	public class AudioClip : Object {
		public AudioClip(string name) {
			this.name = name;
		}
	}

	/// <summary>Keeps what would play; nothing is heard. PlayOneShot records the last one-shot.</summary>
	public class AudioSource : Behaviour {
		float sourceVolume = 1;
		bool playing;
		public AudioClip clip;
		public float pitch = 1;
		public bool loop;
		public bool playOnAwake = true;
		public AudioClip lastOneShot;
		public int oneShotCount;

		/// <summary>Kept between 0 and 1.</summary>
		public float volume {
			get { return sourceVolume; }
			set { sourceVolume = Mathf.Clamp01(value); }
		}

		/// <summary>Playing needs a clip; clips have no length, so they play until stopped.</summary>
		public bool isPlaying { get { return playing && clip != null; } }

		public void Play() {
			playing = true;
		}

		public void Pause() {
			playing = false;
		}

		public void Stop() {
			playing = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) {
			lastOneShot = clip;
			oneShotCount++;
		}
	}
}
