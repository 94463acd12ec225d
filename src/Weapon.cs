/*
 * Base class for a held weapon. StartHolding spawns a visual model in the player's hand, and the
 * trigger methods set a flag. While that flag is set, Attack fires through the overridable attack
 * at most once per period. Update advances the cooldown timer unless the game is paused. Discard
 * tears the weapon down and throws its model away as gibs.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
	public WeaponType weaponType;
	public Object playerWeaponObject;
	public float range;
	public int damage;
	public float period;
	public Piercing piercing;
	public DestructionEffect destructionEffect;
	public float ammo;
	/// <summary>
	/// Counts up toward period, is held there by Update, and is reset to zero after each shot.
	/// </summary>
	private float timeSinceAttack;

	protected bool triggerDown;
	protected PlayerWeaponModel playerWeaponModel;
	protected int kills = 0;

	public AudioClip fleshImpactSound;

	public void StartHolding(MainPlayer p) {
		if(playerWeaponObject != null) {
			Transform t = p.HandTransform();
			GameObject g = Instantiate(playerWeaponObject, t.position, t.rotation) as GameObject;
			g.transform.parent = t;
			playerWeaponModel = g.GetComponent<PlayerWeaponModel>();
		}
	}
	
	public void Discard() {
		TearDown();
		if(playerWeaponModel != null) {
			playerWeaponModel.StopEffects();
			playerWeaponModel.StartGibbing();
			playerWeaponModel.AddForce(playerWeaponModel.transform.up * 100.0f
			                                  + playerWeaponModel.transform.right * 40.0f
			                                  + playerWeaponModel.transform.forward * -10.0f);
			playerWeaponModel.AddTorque(playerWeaponModel.transform.right * -500.0f);
		}
	}

	public virtual void IncrementKills() {
		kills++;
	}
	
	public bool IsAttacking() {
		return triggerDown;
	}
	
	public virtual void TriggerDown() {
		triggerDown = true;
	}
	
	public virtual void TriggerUp() {
		triggerDown = false;
	}
	
	public bool Attack(Vector3 offset, Vector3 direction) {
		bool spent = false;
		if(triggerDown == false)
			return spent;
		Vector3 visualOrigin, shotOrigin;
		if(playerWeaponModel != null && playerWeaponModel.muzzleTransform != null) {
			visualOrigin = playerWeaponModel.muzzleTransform.position;
			// Even when a muzzle exists, the shot starts from the player plus offset; only the
			// visual origin moves to the muzzle.
			shotOrigin = MainPlayer.Instance.transform.position + offset;
		}
		else
			visualOrigin = shotOrigin = MainPlayer.Instance.transform.position + offset;
		// With a period of 0.5, a shot fired now needs half a second of unpaused frames before the
		// next one can go.
		if(timeSinceAttack >= period) {
			spent = attack(visualOrigin, shotOrigin, direction);
			timeSinceAttack = 0.0f;
		}
		return spent;
	}

	/// <summary>
	/// Subclasses override this to do the real hit test; the return value tells whether the
	/// ammo is spent.
	/// </summary>
	protected virtual bool attack(Vector3 visualOrigin, Vector3 shotOrigin, Vector3 direction) {
		Debug.Log("Base attack");
		return true;
	}
	
	public virtual void Update() {
		if(GameData.gameState == GameState.PAUSED)
			return;
		// MoveTowards stops exactly at period, so the timer never overshoots it.
		if(timeSinceAttack != period)
			timeSinceAttack = Mathf.MoveTowards(timeSinceAttack, period, Time.deltaTime);
	}

	public virtual bool Advance(float t) {
		return false;
	}

	protected void PlayFleshImpactSound() {
		if(audio != null && fleshImpactSound != null)
			audio.PlayOneShot(fleshImpactSound);
	}

	protected virtual void TearDown() {}
}
