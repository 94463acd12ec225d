/*
 * Melt starts every assigned particle effect, enables every assigned light and sets a flag that
 * IsMelting reports; nothing here clears that flag.
 */
using UnityEngine;

public class Melter : MonoBehaviour {
	public ParticleFix[] particles;
	public Light[] lights;

	private bool isMelting = false;

	public void Melt()
	{
		foreach(ParticleFix p in particles) {
			p.Play();
		}
		foreach(Light l in lights) {
			l.enabled = true;
		}

		isMelting = true;
	}

	public bool IsMelting()
	{
		return isMelting;
	}
}
