using UnityEngine;

/// <summary>
/// The warning glow on the ground where a tesla arc is about to strike.
/// </summary>
public class GlowEffect : MonoBehaviour {
	public static void Create(Vector3 position, float time) {
		GameObject g = PrefabFactory.Instance.CreateGlowEffect();
		g.transform.position = position;
		Destroy(g, time);
	}
}
