/*
 * Wraps the attached particle system. Play is skipped in low-quality mode when disableOnLowQuality
 * is set, and the first play, or every play if clearOnEveryPlay is set, runs a tiny restarting
 * simulation step before playing.
 */
using UnityEngine;

public class ParticleFix : MonoBehaviour {
	private const float smallInterval = 0.005f;

	public bool playOnAwake;
	public bool clearOnEveryPlay;
	public bool disableOnLowQuality;

	private bool firstPlay = true;

	private void Awake()
	{
		if(particleSystem != null && playOnAwake) {
			Play();
		}
	}

	public void Play(bool withChildren = true)
	{
		if(disableOnLowQuality && GameData.lowQualityMode == GameData.OnOff.On) return;

		if(particleSystem != null) {
			if(firstPlay || clearOnEveryPlay) {
				// Simulates 0.005 seconds with children and restart enabled, which resets the
				// system before it plays.
				particleSystem.Simulate(smallInterval,true,true);
			}
			particleSystem.Play(withChildren);
			firstPlay = false;
		}
	}

	public void Stop(bool withChildren = true)
	{
		if(particleSystem != null) {
			particleSystem.Stop();
		}
	}

	public bool IsPlaying()
	{
		if(particleSystem != null) {
			return particleSystem.isPlaying;
		}
		return false;
	}
}
