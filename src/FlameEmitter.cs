/*
 * Spawns Flame objects at its own position and rotation every 2.5 to 3.5 seconds of unpaused time,
 * and passes on the speed given to StartEmitting. Before that call, or with speed 0, it stays
 * idle. Each flame plays the attached AudioSource if there is one.
 */
using UnityEngine;

public class FlameEmitter : MonoBehaviour {
	
	public Object flameObject;
	
	float speed;
	
	float minCooldown = 2.5f;
	float maxCooldown = 3.5f;
	
	float remainingCooldown;
	
	public void StartEmitting(float speed) {
		this.speed = speed;
	}
	
	void Start () {
		remainingCooldown = Random.Range(minCooldown, maxCooldown);
	}
	
	void Update () {
		if (GameData.gameState == GameState.PAUSED) {
			return;
		}
		
		if (speed == 0f) {
			return;
		}
		
		remainingCooldown -= Time.deltaTime;
		if (remainingCooldown <= 0f) {
			emitFlame();
			remainingCooldown = Random.Range(minCooldown, maxCooldown);
		}
	}
	
	void emitFlame() {
		GameObject flameGO = (GameObject)Object.Instantiate(flameObject, transform.position, transform.rotation);
		Flame flame = flameGO.GetComponent<Flame>();
		flame.SetSpeed(speed);
		if (audio != null) {
			audio.Play();
		}
	}
}
