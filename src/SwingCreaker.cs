/*
 * Plays a creak clip on collisions, stepping through the clips in order from a random start and
 * skipping while a sound is still playing.
 */
using UnityEngine;

public class SwingCreaker : MonoBehaviour {
	public AudioClip[] creakSounds;

	private int creakSoundIndex;

	private void Awake() {
		creakSoundIndex = Random.Range(0, creakSounds.Length);
	}
	
	private void OnCollisionEnter(Collision c) {
		if(audio != null && !audio.isPlaying && creakSounds.Length > 0) {
			audio.PlayOneShot(creakSounds[creakSoundIndex]);
			creakSoundIndex = (creakSoundIndex + 1) % creakSounds.Length;
		}
	}
}
