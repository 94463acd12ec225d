using UnityEngine;

/// <summary>
/// A vehicle crossing a road (or a rolling barrel): it moves along x at a signed speed while the
/// game is not paused, and is destroyed once it has left the strip, as a floater is.
/// </summary>
public class Car : MonoBehaviour {
	public float speed;
	public bool burning;

	/// <summary>
	/// The push it gives what it hits: along its way, and a little up.
	/// </summary>
	public Vector3 Force() {
		return Vector3.right * speed * 50f + Vector3.up * 100f;
	}

	public bool IsBurning() {
		return burning;
	}

	void Update() {
		if (GameData.gameState == GameState.PAUSED) {
			return;
		}
		transform.position = transform.position + Vector3.right * speed * Time.deltaTime;
		if (transform.position.x > 15f || transform.position.x < -5f) {
			Destroy(gameObject);
		}
	}
}
