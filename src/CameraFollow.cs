using UnityEngine;

/// <summary>
/// On the game camera: keeps its starting offset from the player's row, on the middle of the strip,
/// never looking back past the oldest row still built. For the death zoom it centres on the player.
/// </summary>
public class CameraFollow : MonoBehaviour {
	/// <summary>
	/// Rows the camera sees behind the row it follows.
	/// </summary>
	private const float rowsBehind = 4f;
	private const float stripCentre = 4.5f;

	public float followSpeed = 4f;

	private static CameraFollow cameraFollow;
	private Vector3 offset;
	private float minZ;
	private bool targetingPlayer;

	public static void IncreaseMinZ(int z) {
		if (cameraFollow != null && z > cameraFollow.minZ) {
			cameraFollow.minZ = z;
		}
	}

	public static void TargetPlayer() {
		if (cameraFollow != null) {
			cameraFollow.targetingPlayer = true;
		}
	}

	void Awake() {
		cameraFollow = this;
		offset = transform.position - new Vector3(stripCentre, 0f, 0f);
		minZ = float.MinValue;
	}

	void Update() {
		MainPlayer player = MainPlayer.Instance;
		if (player == null || GameData.gameState == GameState.PAUSED) {
			return;
		}
		Vector3 followed = player.GroundPosition();
		if (!targetingPlayer) {
			followed = new Vector3(stripCentre, 0f, Mathf.Max(followed.z, minZ + rowsBehind));
		}
		// Closes a share of the gap each frame, so the camera eases after each hop.
		transform.position = Vector3.Lerp(transform.position, followed + offset, followSpeed * Time.deltaTime);
	}
}
