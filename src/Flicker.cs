/*
 * Switches a light on and off. It waits a random time between minCooldown and maxCooldown, lights
 * it for flickerDuration, then turns it off and draws a new wait. Both timers freeze while the
 * game is paused.
 */
using UnityEngine;

public class Flicker : MonoBehaviour {
	
	public Light flickerLight;
	
	public float minCooldown;
	public float maxCooldown;
	public float flickerDuration;
	
	private float remainingCooldown;
	private float remainingFlicker;
	
	private bool flickering;

	void Start () {
		flickerLight.enabled = false;
		flickering = false;
		remainingCooldown = Random.Range(minCooldown, maxCooldown);
	}
	
	void Update () {
		if (GameData.gameState == GameState.PAUSED) {
			return;
		}
		if (!flickering) {
			remainingCooldown -= Time.deltaTime;
			if (remainingCooldown <= 0f) {
				flickerLight.enabled = true;
				flickering = true;
				remainingFlicker = flickerDuration;
			}
		}
		else {
			remainingFlicker -= Time.deltaTime;
			if (remainingFlicker <= 0f) {
				flickerLight.enabled = false;
				flickering = false;
				remainingCooldown = Random.Range(minCooldown, maxCooldown);
			}
		}
	}
}
