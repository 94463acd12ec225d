/*
 * Runs an electrified pole through a repeating cycle. It waits a random 3 to 5 seconds, then
 * shocks for 1 to 2 seconds with the damage box, light, shock and smoke particles and shock sound
 * on, then turns them off and waits again. Separately, sparks and their sound fire every 0.25 to 2
 * seconds. All timers freeze while the game is paused.
 */
using UnityEngine;

public class Pole : MonoBehaviour {
	public AudioSource sparkAudioSource;
	public AudioSource shockAudioSource;
	public ParticleFix sparkParticles;
	public ParticleFix shockParticles;
	public ParticleFix smokeParticles;
	public BoxCollider damageBox;
	public Light shockLight;

	private bool shocking;

	private float remainingCooldown;
	private float remainingShock;
	private float remainingSparkCooldown;

	private float minCooldown = 3.0f;
	private float maxCooldown = 5.0f;
	private float minShock = 1.0f;
	private float maxShock = 2.0f;
	private float minSparkCooldown = 0.25f;
	private float maxSparkCooldown = 2.0f;

	void Start()
	{
		// The damage box only hurts while the pole is shocking, so it starts disabled.
		damageBox.enabled = false;
		shockLight.enabled = false;
		shocking = false;
		remainingCooldown = Random.Range(minCooldown, maxCooldown);
		remainingSparkCooldown = Random.Range(minSparkCooldown, maxSparkCooldown);
	}

	void Update()
	{
		if(GameData.gameState == GameState.PAUSED) return;

		if(shocking) {
			remainingShock -= Time.deltaTime;
			if(remainingShock <= 0.0f) {
				shocking = false;
				damageBox.enabled = false;
				shockLight.enabled = false;
				shockParticles.Stop();
				smokeParticles.Stop();
				remainingCooldown = Random.Range(minCooldown, maxCooldown);
				if(shockAudioSource != null) {
					shockAudioSource.Pause();
				}
			}
		} else {
			remainingCooldown -= Time.deltaTime;
			if(remainingCooldown <= 0.0f) {
				shocking = true;
				damageBox.enabled = true;
				shockLight.enabled = true;
				shockParticles.Play();
				smokeParticles.Play();
				remainingShock = Random.Range(minShock, maxShock);
				if(shockAudioSource != null) {
					shockAudioSource.Play();
				}
			}
		}

		// The spark timer runs whether or not the pole is shocking.
		remainingSparkCooldown -= Time.deltaTime;
		if(remainingSparkCooldown <= 0.0f) {
			sparkParticles.Play();
			remainingSparkCooldown = Random.Range(minSparkCooldown, maxSparkCooldown);
			if(sparkAudioSource != null) {
				sparkAudioSource.Play();
			}
		}
	}
}
