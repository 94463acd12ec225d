/*
 * Holds the muzzle position and the effect particles for the weapon model shown on the player.
 * Effects stop on Awake and otherwise start or stop as a group, as MeleeWeapon does on trigger
 * down and up.
 */
using UnityEngine;

public class PlayerWeaponModel : Gibs {

	public Transform muzzleTransform;
	public ParticleFix[] effectParticles;

	private bool firstPlay = true;

	protected override void Awake()
	{
		base.Awake();
		StopEffects();
	}

	public void PlayEffects()
	{
		foreach(ParticleFix p in effectParticles) {
			p.Play();
		}

		firstPlay = false;
	}

	public void StopEffects()
	{
		foreach(ParticleFix p in effectParticles) {
			p.Stop();
		}
	}
}
