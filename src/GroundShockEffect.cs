using UnityEngine;

/// <summary>
/// A tesla arc's strike: for its time, a Shocker on the ground that electrocutes what stands in
/// that cell.
/// </summary>
public class GroundShockEffect : MonoBehaviour {
	public ParticleFix shockParticles;

	public static void Create(Vector3 position, float time) {
		GameObject g = PrefabFactory.Instance.CreateGroundShockEffect();
		g.transform.position = position;
		GroundShockEffect e = g.GetComponent<GroundShockEffect>();
		if (e.shockParticles != null) {
			e.shockParticles.Play();
		}
		Destroy(g, time);
	}
}
