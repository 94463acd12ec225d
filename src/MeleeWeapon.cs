/*
 * Implements a close-range weapon whose ammo drains over time and also with each attack. Each
 * attack sphere-casts along the aim direction against the enemy layer and damages each distinct
 * enemy it finds, nearest first, then subtracts attackBurnRate. Advance subtracts idleBurnRate
 * scaled by the elapsed time. The first Advance call starts the idle and attack audio, and later
 * calls fade the attack sound's volume and pitch toward targets set by the trigger state. TearDown
 * stops and destroys both audio sources before calling the base class.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeleeWeapon : Weapon {
	private const float attackAudioSpeed = 2.0f;

	public Object hitObject;
	public float radius;
	public float stoppingPower = 0.0f;
	public float idleBurnRate;
	public float attackBurnRate;
	public AudioSource idleAudioSource;
	public AudioSource attackingAudioSource;

	private float attackAudioIntensity;
	private float offAttackPitch;
	private float onAttackPitch;
	private bool isInitialized = false;

	public override void IncrementKills()
	{
		kills++;
		GameServiceManager.Instance.RecordKill(weaponType);
		// The achievement fires only when the counter equals exactly 8, so it triggers once, as
		// this weapon's kill count passes that value.
		if(kills == 8) {
			GameServiceManager.Instance.UnlockAchievement(AchievementType.CLEARCUTTER);
		}
	}

	protected override bool attack(Vector3 visualOrigin, Vector3 shotOrigin, Vector3 direction)
	{
		if(ammo > 0) {
			List<Enemy> hitSoFar = new List<Enemy>();

			// Create a list of hits
			RaycastHit[] hits;
			List<RaycastHit> hitList = new List<RaycastHit>();
			int enemyMask = 1 << PlayScene.EnemyLayer;
			// SphereCastAll gives hits in no guaranteed order, so they are copied into a list and
			// consumed below by repeatedly picking the nearest remaining one.
			hits = Physics.SphereCastAll(shotOrigin, radius, direction, range, enemyMask);

			foreach(RaycastHit hit in hits) {
				hitList.Add(hit);
			}

			// Iterate over hits using a nearest neighbor strategy
			while(hitList.Count > 0) {
				RaycastHit nearestHit = hitList[0];
				foreach(RaycastHit hit in hitList) {
					if(hit.distance < nearestHit.distance) {
						nearestHit = hit;
					}
				}

				// Do whatever with the hit here
				Enemy enemy = nearestHit.collider.gameObject.GetComponent<Enemy>();
				// An enemy with several colliders can appear more than once in the cast, and
				// hitSoFar makes sure it is damaged only once per attack.
				if(enemy != null && hitSoFar.Contains(enemy) == false) {
					hitSoFar.Add (enemy);

					// Knockback scales with stoppingPower, so at its default of 0 the force vector
					// is zero.
					bool killedEnemy = enemy.Damage(damage, nearestHit.point, direction * 500.0f * stoppingPower, destructionEffect, true);

					if(killedEnemy) {
						IncrementKills();
					}

					PlayFleshImpactSound();
				}

				// Remove nearestHit from hitList
				hitList.Remove(nearestHit);

			}
		}

		// The burn applies even when ammo was already empty, so a depleted weapon keeps reporting
		// true.
		ammo -= attackBurnRate;
		if(ammo <= 0.0f && audio != null) {
			audio.volume = 0.0f;
		}
		return ammo <= 0.0f;
	}

	public override void TriggerDown()
	{
		base.TriggerDown();

		if(playerWeaponModel != null) {
			playerWeaponModel.PlayEffects();
		}
	}

	public override void TriggerUp()
	{
		base.TriggerUp();

		if(playerWeaponModel != null) {
			playerWeaponModel.StopEffects();
		}
	}

	public override bool Advance(float t)
	{
		if(!isInitialized) {
			Init ();
		}

		if(attackingAudioSource != null) {
			// With attackAudioSpeed at 2, the volume moves from 0 to 1 in half a second.
			attackingAudioSource.volume = Mathf.MoveTowards(attackingAudioSource.volume, triggerDown ? 1.0f : 0.0f, Time.deltaTime * attackAudioSpeed);
			attackingAudioSource.pitch = Mathf.MoveTowards(attackingAudioSource.pitch, triggerDown ? onAttackPitch : offAttackPitch, Time.deltaTime * attackAudioSpeed);
		}

		ammo -= idleBurnRate * t;
		return ammo <= 0.0f;
	}

	private void Init()
	{
		if(idleAudioSource != null) {
			idleAudioSource.Play();
		}

		if(attackingAudioSource != null) {
			onAttackPitch = attackingAudioSource.pitch;
			// The source's configured pitch becomes the attacking pitch and the idle pitch is a
			// quarter of it, so 1.2 becomes 0.3.
			offAttackPitch = attackingAudioSource.pitch / 4.0f;
			attackingAudioSource.volume = 0.0f;
			attackingAudioSource.pitch = offAttackPitch;
			attackingAudioSource.Play();
		}

		isInitialized = true;
	}

	protected override void TearDown()
	{
		// We need to change some audio stuff here
		Debug.Log("chainsaw teardown");
		if(idleAudioSource != null) {
			idleAudioSource.Stop();
			idleAudioSource.volume = 0.0f;
			Destroy(idleAudioSource);
			Debug.Log("stopped idle");
		}

		if(attackingAudioSource != null) {
			attackingAudioSource.Stop();
			attackingAudioSource.volume = 0.0f;
			Destroy(attackingAudioSource);
			Debug.Log("stopped attack");
		}

		base.TearDown();
	}
}
