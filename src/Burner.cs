using UnityEngine;

/// <summary>
/// Sets a gib burning: plays every listed fire effect and turns on every listed light.
/// </summary>
public class Burner : MonoBehaviour {
	public ParticleFix[] particles;
	public Light[] lights;

	public void Ignite()
	{
		foreach(ParticleFix p in particles) {
			p.Play();
		}
		foreach(Light l in lights) {
			l.enabled = true;
		}
	}
}
