/*
 * Decides whether a piercing level gets through this obstacle: an obstacle of None lets everything
 * through, and otherwise the level must rank above the obstacle's in the order None, Flesh, Wood,
 * Metal.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {
	public Piercing piercing;

	public bool CanPierce(Piercing p)
	{
		switch(piercing) {
		case Piercing.None: return true;
		case Piercing.Flesh: return p != Piercing.None;
		case Piercing.Wood: return p != Piercing.None && p != Piercing.Flesh;
		case Piercing.Metal: return p != Piercing.None && p != Piercing.Flesh && p != Piercing.Wood;
		}
		// Any obstacle level not listed above blocks every projectile.
		return false;
	}
}
