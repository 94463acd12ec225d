/*
 * A flame projectile that moves along x at the speed set by its emitter and stops while paused.
 * Once it leaves x 0..9 it stops its particles and is destroyed two seconds later.
 */
using UnityEngine;

public class Flame : MonoBehaviour {
	
	public ParticleFix particles;
	
	float speed;
	bool dying;
	
	public void SetSpeed(float speed) {
		this.speed = speed;
	}
	
	void Update () {
		if (GameData.gameState == GameState.PAUSED) {
			return;
		}
		
		if (dying) {
			return;
		}
		transform.position = transform.position + Vector3.right * speed * Time.deltaTime;
		if (transform.position.x < 0f || transform.position.x > 9f) {
			dying = true;
			StopParticles();
			Destroy(gameObject, 2f);
		}
	}
	
	public void StopParticles() {
		if (particles != null) {
			particles.Stop(true);
		}
	}
}
