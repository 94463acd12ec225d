using UnityEngine;

/// <summary>
/// Sets a gib burning: plays every listed fire effect.
/// </summary>
public class Burner : MonoBehaviour {
	public ParticleFix[] particles;

	public void Ignite()
	{
		foreach(ParticleFix p in particles) {
			p.Play();
		}
	}
}
