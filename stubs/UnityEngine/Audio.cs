// Stand-in for Unity's audio: no sound is made; sources keep their clip, volume, pitch and whether
// they are playing, and the listener keeps its volume.
namespace UnityEngine {
	public sealed class AudioClip : Object {
	}

	public sealed class AudioListener : Behaviour {
		public static float volume { get; set; }
	}

	public sealed class AudioSource : Behaviour {
		AudioClip clipField;
		bool playing;

		public AudioClip clip {
			get { return clipField; }
			set { clipField = value; }
		}

		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;

		public bool isPlaying { get { return playing; } }

		public void Play() {
			playing = clipField != null;
		}

		public void Pause() {
			playing = false;
		}

		public void Stop() {
			playing = false;
		}

		public void PlayOneShot(AudioClip clip) {
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) {
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
		}
	}
}
