/*
 * Plays one-shot sound effects by using a sound type's number as the index into a clip array. The
 * static call works only after Awake has set the shared instance and Start has cached the audio
 * source.
 */
using UnityEngine;

public enum SoundType {
	BUTTON=0,
	BUTTONPLUS=1,
	BUTTONCANCEL=2,
	LOCKEDSELECT=3,
	SELECT=4,
	GOLDPURCHASED=5,
	NOTENOUGHGOLD=6,
	POPUP=7,
	COINGAINED=8,
	SALESLIDE=9,
	PURCHASED=10,
	CANTPURCHASE=11,
	LOSE=12,
	WIN=13,
	COUNTDOWN=14,
	HIT=15,
	EXPLOSION=16,
	COIN=17

}

public class SoundsManager : MonoBehaviour {
	AudioSource aud;
	public AudioClip[] sounds = new AudioClip[20];
	public static SoundsManager instance {get;private set;}
	void Awake () {
		instance = this;
	}
	// Use this for initialization
	void Start () {
		aud = audio;
	}
	public static void PlaySound(SoundType type, float vol = 1f) {
		instance.aud.PlayOneShot(instance.sounds[(int)type],vol);
	}
	public void PlaySound(int type) {
		aud.PlayOneShot(sounds[type]);
	}

}
