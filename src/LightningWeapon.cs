/*
 * Fires a single unspread ray that passes through every enemy on it, damaging each at once. From
 * each struck enemy it schedules a chain of delayed arcs to nearby enemies. The ray and all arcs
 * share one list of struck enemies, so no enemy is damaged twice by one shot. Arc kills are
 * counted when an arc is scheduled, before its damage lands, which lets them reach the SHOCKING
 * threshold in the same call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LightningWeapon : Weapon
{
	public UnityEngine.Object hitObject;
	public UnityEngine.Color tracerStartColor;
	public UnityEngine.Color tracerEndColor;
	public float tracerDuration;
	public float stoppingPower;
	public SoundType shootSoundType;
	public int maxArcs;
	public float maxArcLength;
	public float maxArcArea;
	public float arcDelay;

	/// <summary>
	/// Hits enemies along one ray. Each enemy hit chains delayed arcs to nearby enemies through
	/// arcToNearby. Six or more kills in one shot unlock SHOCKING.
	/// </summary>
	protected override bool attack (Vector3 visualOrigin, Vector3 shotOrigin, Vector3 direction)
	{
		int kills = 0;


		if (ammo > 0) {
			SoundsManager.PlaySound (shootSoundType, 1f);

			List<Enemy> killedEnemies = new List<Enemy> ();
			Vector3 shot = direction;
			
			// If the ray hits no enemy, the bolt is drawn 3.5 units out from the muzzle.
			Vector3 shotTarget = visualOrigin + shot * 3.5f;//Add length of the gun;

			List<RaycastHit> allCollisions = new List<RaycastHit> ();
			int layerMask = 1 << PlayScene.EnemyLayer;
			layerMask |= 1 << PlayScene.WoodLayer;
			layerMask |= 1 << PlayScene.MetalLayer;
			RaycastHit[] collisions = Physics.RaycastAll (shotOrigin, shot, range, layerMask);
			foreach (RaycastHit hit in collisions) {
				allCollisions.Add (hit);
			}
			
			bool splattered = false;
			// Nothing sets splattered here, so the ray continues past every enemy, and the bolt
			// ends at the last enemy struck, which is the farthest along the ray.
			while (allCollisions.Count > 0 && !splattered) {
				RaycastHit closest = allCollisions [0];
				foreach (RaycastHit hit in allCollisions) {
					if (hit.distance < closest.distance) {
						closest = hit;
					}
				}
				
				Enemy e = closest.collider.gameObject.GetComponent<Enemy> ();
				if (e != null && !killedEnemies.Contains (e)) {
					killedEnemies.Add (e);
					
					bool killed = e.Damage (damage, closest.point, shot * 500f * stoppingPower, destructionEffect, true);
					if (killed) {
						GameServiceManager.Instance.RecordKill (weaponType);						
						kills++;
					}

					PlayFleshImpactSound ();
					
					shotTarget = closest.point;
					// killedEnemies already holds the enemy hit by the ray, so the chain can't hit
					// it again, and later ray hits skip the enemies that an arc has hit.
					kills += arcToNearby (shotTarget, killedEnemies, layerMask);
				}
				allCollisions.Remove (closest);
			}
			LightningEffect.Create (visualOrigin, shotTarget, Mathf.Max (tracerDuration, 0.05f), tracerStartColor, tracerEndColor);
		}
		
		if (kills >= 6 && weaponType == WeaponType.Lightning) {
			GameServiceManager.Instance.UnlockAchievement (AchievementType.SHOCKING);
		}
		
		// Ammo is spent on every call, and true means the weapon is empty after this shot.
		return --ammo <= 0;
	}

	private int chainArcs(Vector3 origin, List<Enemy> hitEnemies, int layerMask)
	{
		int kills = 0;
		Collider[] neighbors = Physics.OverlapSphere(origin, maxArcLength, layerMask);

		List<Collider> availableNeighbors = new List<Collider>();
		foreach (Collider n in neighbors) {
			availableNeighbors.Add(n);
		}

		while (availableNeighbors.Count > 0 && hitEnemies.Count < maxArcs) {
			Collider closest = availableNeighbors[0];
			foreach (Collider hit in availableNeighbors) {
				if ((hit.transform.position-origin).sqrMagnitude < (closest.transform.position-origin).sqrMagnitude) {
					closest = hit;
				}
			}
			
			Enemy e = closest.gameObject.GetComponent<Enemy> ();
			if (e != null && !hitEnemies.Contains(e)) {
				hitEnemies.Add (e);
				
				bool killed = e.Damage (damage, closest.transform.position, (closest.transform.position-origin).normalized * 500f * stoppingPower, destructionEffect, true);
				if (killed) {
					GameServiceManager.Instance.RecordKill (weaponType);
					kills++;
				}

				PlayFleshImpactSound ();

				LightningEffect.Create(origin,closest.transform.position,Mathf.Max(tracerDuration,0.05f),tracerStartColor,tracerEndColor);

				return kills + (hitEnemies.Count < maxArcs ? chainArcs(closest.transform.position,hitEnemies,layerMask) : 0);
			}

			availableNeighbors.Remove(closest);
		}

		return 0;
	}

	/// <summary>
	/// Gathers every collider within maxArcArea of the first origin, then repeatedly takes the one
	/// nearest the current origin. Each new enemy becomes the next origin, so the arc hops from
	/// enemy to enemy inside that first sphere. Returns the kills it predicted.
	/// </summary>
	private int arcToNearby(Vector3 origin, List<Enemy> hitEnemies, int layerMask)
	{
		int kills = 0;
		Collider[] neighbors = Physics.OverlapSphere(origin, maxArcArea, layerMask);
		
		List<Collider> availableNeighbors = new List<Collider>();
		foreach (Collider n in neighbors) {
			availableNeighbors.Add (n);
		}

		while (availableNeighbors.Count > 0) {
			Collider closest = availableNeighbors[0];
			foreach (Collider hit in availableNeighbors) {
				if ((hit.transform.position - origin).sqrMagnitude < (closest.transform.position - origin).sqrMagnitude) {
					closest = hit;
				}
			}
			
			Enemy e = closest.gameObject.GetComponent<Enemy> ();
			if (e != null && !hitEnemies.Contains(e)) {
				// Damage is delayed, so the kill is predicted now from current health, and an
				// enemy whose health equals damage counts as killed.
				bool killed = e.Health() <= damage;
				if (killed) {
					GameServiceManager.Instance.RecordKill (weaponType);
					kills++;
				}

				// The delay grows with the number of enemies already struck. With arcDelay 0.1 and
				// one enemy hit by the ray, the first arc lands at 0.1 s and the next at 0.2 s.
				// The target is the enemy's current position raised 0.2 units.
				StartCoroutine(WaitThenDamage(origin, e.transform.position + Vector3.up*0.2f, e, arcDelay*hitEnemies.Count));
				// Moving origin makes the next nearest-neighbor search start from this enemy.
				origin = closest.transform.position;

				hitEnemies.Add(e);
			}
			
			availableNeighbors.Remove(closest);
		}

		return kills;
	}

	/// <summary>
	/// Lands one scheduled arc: damage pushing away from the previous link, an impact sound, and a
	/// bolt from that link to the stored position.
	/// </summary>
	private IEnumerator WaitThenDamage(Vector3 origin, Vector3 position, Enemy enemy, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		enemy.Damage(damage, position, (position-origin).normalized * 500f * stoppingPower, destructionEffect, true);
		PlayFleshImpactSound();
		LightningEffect.Create(origin, position, Mathf.Max(tracerDuration,0.05f),tracerStartColor,tracerEndColor);
	}
}
