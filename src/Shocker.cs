using UnityEngine;

/// <summary>
/// An electric hazard's live part (a pole's damage box, a ground shock): what touches it is
/// electrocuted.
/// </summary>
public class Shocker : MonoBehaviour {
	public float force = 150f;

	/// <summary>
	/// The push it gives what it shocks: straight up.
	/// </summary>
	public Vector3 Force() {
		return Vector3.up * force;
	}
}
