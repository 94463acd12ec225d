/*
 * Fires hitscan shots, either one randomly spread ray or several evenly fanned pellets. Each ray
 * resolves its hits nearest first against enemies and obstacles and then draws a fading tracer.
 * Each pellet keeps its own list of enemies hit, so it damages an enemy once. A list shared by the
 * whole shot counts each death once for the kill stats and for the two multi-kill achievements.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class InstantWeapon : Weapon
{
	public UnityEngine.Object hitObject;
	public UnityEngine.Color tracerStartColor;
	public UnityEngine.Color tracerEndColor;
	public int concurrentShots;
	//in degrees
	public float spreadAngle;
	public float tracerDuration;
	public float stoppingPower;
	public SoundType shootSoundType;

	protected override bool attack(Vector3 visualOrigin, Vector3 shotOrigin, Vector3 direction)
	{
		float muzzleDistance;
		// Pellet shots start at the muzzle. A single shot keeps its own origin, and muzzleDistance
		// is how far the muzzle sits ahead of it along the aim; hit effects use it to land on the
		// visual line.
		if (concurrentShots > 1) {
			shotOrigin = visualOrigin;
			muzzleDistance = 0.0f;
		} else {
			muzzleDistance = Vector3.Project(visualOrigin-shotOrigin,direction).magnitude;
		}

		List<Enemy> killedEnemies = new List<Enemy>();
		int kills = 0;
		
		if (ammo > 0) {
			SoundsManager.PlaySound(shootSoundType);
			for (int i = 0; i < concurrentShots; i++) {
				List<Enemy> hitEnemies = new List<Enemy>();

				Vector3 shot;
				if (concurrentShots == 1) {
					// Random angle within the cone. For example, with a spread of 10° the result
					// falls between -5° and +5°.
					shot = Quaternion.AngleAxis(UnityEngine.Random.Range(0f,1f)*spreadAngle - spreadAngle*0.5f,Vector3.up)*direction;
				} else {
					// Pellets fan evenly across the spread, so five pellets over 40° fly at -16°,
					// -8°, 0°, 8° and 16°.
					shot = Quaternion.AngleAxis((i + 0.5f)/concurrentShots*spreadAngle - spreadAngle*0.5f,Vector3.up)*direction;
				}
				Vector3 shotTarget = visualOrigin + shot*range;
				
				List<RaycastHit> allCollisions = new List<RaycastHit>();
				int layerMask = 1 << PlayScene.EnemyLayer;
				layerMask |= 1 << PlayScene.WoodLayer;
				layerMask |= 1 << PlayScene.MetalLayer;
				RaycastHit[] collisions = Physics.RaycastAll(shotOrigin,shot,range,layerMask);
				foreach (RaycastHit hit in collisions) {
					allCollisions.Add(hit);
				}
				
				bool splattered = false;
				// Hits are taken nearest first by scanning for the smallest distance and then
				// removing that hit. The loop ends when the list empties or a hit stops the shot.
				while (allCollisions.Count > 0 && !splattered) {
					RaycastHit closest = allCollisions[0];
					foreach (RaycastHit hit in allCollisions) {
						if (hit.distance < closest.distance) {
							closest = hit;
						}
					}

					Enemy e = closest.collider.gameObject.GetComponent<Enemy>();
					if (e!=null && !hitEnemies.Contains(e)) {
						hitEnemies.Add(e);

						bool killed = e.Damage(damage,closest.point,shot*500f*stoppingPower,destructionEffect,true);
						if (killed && !killedEnemies.Contains(e)) {
							killedEnemies.Add(e);
							GameServiceManager.Instance.RecordKill(weaponType);

							kills++;
						}

						PlayFleshImpactSound();

						if (piercing == Piercing.No) {
							// A non-piercing shot stops at the first enemy, so the tracer is cut
							// to that distance.
							shotTarget = visualOrigin + shot*closest.distance;
							splattered = true;
						} 
					} else {
						Obstacle obst = closest.collider.gameObject.GetComponent<Obstacle>();
						if (obst!=null) {
							if (hitObject != null) {
								UnityEngine.Object.Instantiate(hitObject,
								                               visualOrigin + shot*(closest.distance - muzzleDistance),
								                               Quaternion.LookRotation(shot));
							}
							
							if (!obst.CanPierce(piercing)) {
								shotTarget = closest.point;
								shotTarget = visualOrigin + shot*closest.distance;
								splattered = true;
							}
						}
					}

					allCollisions.Remove(closest);
				}
				
				// The tracer lasts at least 0.05 seconds even when tracerDuration is zero.
				LineFader.Create(visualOrigin, shotTarget, Mathf.Max(tracerDuration,0.05f), tracerStartColor, tracerEndColor);
			}
		}

		if (kills >= 2 && weaponType == WeaponType.Shotgun) {
			GameServiceManager.Instance.UnlockAchievement(AchievementType.TWOFER);
		}

		if (kills >= 4 && weaponType == WeaponType.Laser) {
			GameServiceManager.Instance.UnlockAchievement(AchievementType.LINEEMUP);
		}

		// Ammo drops on every call, and the result is true once this shot leaves none, e.g. ammo 1
		// becomes 0 and returns true.
		return --ammo <= 0;
	}
}
