using UnityEngine;

/// <summary>
/// A launched shot that flies forward at its speed for timeToLive seconds. The RPG's rocket
/// explodes into its explosion prefab on contact; the crossbow bolt overrides the contact handling.
/// </summary>
public class Projectile : MonoBehaviour {
	public float timeToLive = 3f;
	public int damage = 3;
	public float speed = 10f;
	public Object explosionObject;

	private bool exploded;

	protected virtual void Start() {
		Destroy(gameObject, timeToLive);
	}

	protected virtual void Update() {
		if (GameData.gameState == GameState.PAUSED) {
			return;
		}
		transform.position += transform.forward * speed * Time.deltaTime;
	}

	protected virtual void OnTriggerEnter() {
		explode();
	}

	protected virtual void OnCollisionEnter(Collision c) {
		explode();
	}

	private void explode() {
		if (exploded) {
			return;
		}
		exploded = true;
		if (explosionObject != null) {
			Instantiate(explosionObject, transform.position, Quaternion.identity);
		}
		Destroy(gameObject);
	}
}
