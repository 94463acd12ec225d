using UnityEngine;

/// <summary>
/// Rolls nothing until StartEmitting gives a non-zero speed. After that it rolls a barrel every
/// 2.5–3.5 s, and a negative speed sends barrels left.
/// </summary>
public class BarrelEmitter : MonoBehaviour {
	
	public Object barrelObject;
	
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
			emitBarrel();
			remainingCooldown = Random.Range(minCooldown, maxCooldown);
		}
	}
	
	void emitBarrel() {
		GameObject barrelGO = (GameObject)Object.Instantiate(barrelObject, transform.position, transform.rotation);
		Car barrel = barrelGO.GetComponent<Car>();
		barrel.speed = speed;
		if (audio != null) {
			audio.Play();
		}
	}
}
