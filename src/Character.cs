using UnityEngine;

/// <summary>
/// The player's body. Die ends its life: its animation stops and its gibs fly, burning after fire.
/// </summary>
public class Character : MonoBehaviour {
	public Animation anim;

	protected bool isDead;

	protected virtual void Start() {
	}

	protected virtual void Update() {
	}

	public virtual void Die(DeathState deathType) {
		if (isDead) {
			return;
		}
		isDead = true;
		if (anim != null) {
			anim.Stop();
		}
		bool fire = deathType == DeathState.Burned;
		foreach (Gibs gib in GetComponentsInChildren<Gibs>()) {
			gib.StartGibbing();
			if (fire) {
				Burner b = gib.GetComponent<Burner>();
				if (b != null) {
					b.Ignite();
				}
			}
			gib.AddForce(Vector3.up * 200f);
		}
	}
}
