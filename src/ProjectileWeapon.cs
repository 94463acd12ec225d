using UnityEngine;

/// <summary>
/// A weapon that launches a projectile (the RPG's rocket, the crossbow's bolt) from the muzzle in
/// the aimed direction, one a shot. Returns true when the ammo runs out.
/// </summary>
public class ProjectileWeapon : Weapon {
	public Object projectileObject;
	public SoundType shootSoundType;

	protected override bool attack(Vector3 visualOrigin, Vector3 shotOrigin, Vector3 direction) {
		if (ammo > 0) {
			SoundsManager.PlaySound(shootSoundType);
			Instantiate(projectileObject, visualOrigin, Quaternion.LookRotation(direction));
		}
		return --ammo <= 0;
	}
}
