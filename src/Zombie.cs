/*
 * Zombie enemy with three health points that loses one arm per hit before exploding. Create places
 * a zombie on a slice cell and claims that cell. CreateScoreZombie does the same, marks the zombie
 * as a leaderboard zombie and gives it a floating tag, and its gibs last twice as long. Damage,
 * explode and the sound overrides respond to the destruction effect used.
 */
using UnityEngine;

public class Zombie : Enemy {
	private const float scoreGibsTTLMultiplier = 2.0f;

	public float moveSoundProbability = 1.0f;

	public AudioClip[] moveSoundClips;
	public AudioClip hopSound;
	public AudioClip shockSound;
	public AudioClip shootDeathSound;
	public AudioClip thudSound;

	public Gibs leftArm;
	public Gibs rightArm;

	public Transform headTransform;

	/// <summary>
	/// Score zombies come from leaderboard entries, and friend zombies are those whose entry is not
	/// the player's own score.
	/// </summary>
	private bool isScoreZombie;
	private bool isFriendZombie;

	public Transform HeadTransform() {
		return headTransform;
	}

	public static Zombie Create(Slice slice, int x, MainPlayer player = null) {
		GameObject z = PrefabFactory.Instance.CreateZombie();
		Zombie zombie = z.GetComponent<Zombie>();
		// The zombie stands at column x, on the slice's surface height, with the slice index as
		// its z.
		zombie.transform.position = new Vector3(x, slice.SurfaceHeight(), slice.Index());
		zombie.groundPosition = zombie.transform.position;
		zombie.groundTarget = zombie.groundPosition;
		zombie.slice = slice;
		zombie.targetSlice = slice;
		slice.AddEnemy(zombie);
		slice.Claim(x);
		zombie.curClaim = x;
		return zombie;
	}

	public static Zombie CreateScoreZombie(Slice slice, int x, GameServiceManager.TopScore ts) {
		GameObject z = PrefabFactory.Instance.CreateZombie();
		Zombie zombie = z.GetComponent<Zombie>();
		zombie.transform.position = new Vector3(x, slice.SurfaceHeight(), slice.Index());
		zombie.groundPosition = zombie.transform.position;
		zombie.groundTarget = zombie.groundPosition;
		zombie.slice = slice;
		zombie.targetSlice = slice;
		slice.AddEnemy(zombie);
		slice.Claim(x);
		zombie.curClaim = x;
		zombie.isScoreZombie = true;
		if(ts != GameServiceManager.Instance.PlayerScore())
			zombie.isFriendZombie = true;
		ZombieScoreTag.Create(zombie, ts);
		return zombie;
	}

	private void Awake() {
		health = 3;
		speed = 4.0f;
		aggroRange = 3.5f;
		hopHeightMul = 0.25f;
		coolDownTime = 1.0f;
		turnSpeed = 8.0f;
		// Half the time the arms are swapped, so which arm falls off first varies from one zombie
		// to the next.
		if(Random.Range(0, 2) == 0) {
			Gibs temp = leftArm;
			leftArm = rightArm;
			rightArm = temp;
		}
		if(anim != null)
			anim.Stop();
	}
	
	public override bool Damage(int damage, Vector3 position, Vector3 force, DestructionEffect effect, bool isWeapon = false) {
		// An already dead zombie reports itself killed without taking more damage.
		if(health <= 0)
			return true;
		health -= damage;
		if(health <= 0) {
			explode(force, effect, isWeapon);
			return true;
		}
		// From full health 3, one damage leaves 2 and drops leftArm, a second leaves 1 and drops
		// rightArm, and a third explodes the zombie. A damage of 2 from full goes straight to 1
		// and drops only rightArm, leaving leftArm attached.
		if(health <= 1) {
			if(isScoreZombie)
				rightArm.ttl *= scoreGibsTTLMultiplier;
			rightArm.StartGibbing();
			// Fire ignites the gib if it has a Burner, and Laser melts it and lifts it without
			// gravity. Any other effect just applies the force.
			if(effect == DestructionEffect.Fire) {
				Burner b = rightArm.gameObject.GetComponent<Burner>();
				if(b != null)
					b.Ignite();
				rightArm.AddForce(force);
			}
			else if(effect == DestructionEffect.Laser) {
				Melter m = rightArm.gameObject.GetComponent<Melter>();
				if(m != null)
					m.Melt();
				rightArm.ZeroGravity();
				rightArm.AddForce(Vector3.up * 12.0f);
			}
			else
				rightArm.AddForce(force);
		}
		else if(health <= 2) {
			if(isScoreZombie)
				leftArm.ttl *= scoreGibsTTLMultiplier;
			leftArm.StartGibbing();
			if(effect == DestructionEffect.Fire) {
				Burner b = leftArm.gameObject.GetComponent<Burner>();
				if(b != null)
					b.Ignite();
				leftArm.AddForce(force);
			}
			else if(effect == DestructionEffect.Laser) {
				Melter m = leftArm.gameObject.GetComponent<Melter>();
				if(m != null)
					m.Melt();
				leftArm.ZeroGravity();
				leftArm.AddForce(Vector3.up * 12.0f);
			}
			else
				leftArm.AddForce(force);
		}
		return false;
	}

	protected override void explode(Vector3 force, DestructionEffect effect, bool isWeapon = false) {
		// Electricity spawns the shock effect instead of scattering gibs.
		if(effect == DestructionEffect.Electricity) {
			ZombieShockEffect.Create(transform);
			PlayShockSound();
		}
		else {
			Gibs[] gibs = gameObject.GetComponentsInChildren<Gibs>();
			foreach(Gibs gib in gibs) {
				if(isScoreZombie)
					gib.ttl *= scoreGibsTTLMultiplier;
				gib.StartGibbing();
				if(effect == DestructionEffect.Fire) {
					Burner b = gib.gameObject.GetComponent<Burner>();
					if(b != null)
						b.Ignite();
					gib.AddForce(force);
				}
				else if(effect == DestructionEffect.Laser) {
					Melter m = gib.gameObject.GetComponent<Melter>();
					if(m != null)
						m.Melt();
					gib.ZeroGravity();
					gib.AddForce(Vector3.up * 12.0f);
				}
				else
					gib.AddForce(force);
			}
		}
		// These achievements count only for weapon kills: one for a friend's zombie, the other for
		// a zombie whose curFloater is set.
		if(isWeapon && isFriendZombie)
			GameServiceManager.Instance.UnlockAchievement(AchievementType.FRIENDKILL);
		if(isWeapon && curFloater != null)
			GameServiceManager.Instance.UnlockAchievement(AchievementType.MANOVERBOARD);
		base.explode(force, effect, isWeapon);
	}
	
	/// <summary>
	/// Score zombies use a fixed activation range of 3.
	/// </summary>
	protected override int ActivationRange() {
		if(isScoreZombie)
			return 3;
		return base.ActivationRange();
	}
	
	protected override void Attack() {
		// Do nothing
	}

	protected override void PlayMoveSound() {
		if(GameData.gameState == GameState.MENUS)
			return;
		if(audio != null && hopSound != null)
			audio.PlayOneShot(hopSound);
		// The hop sound plays whenever it is set. An extra move clip plays with probability
		// moveSoundProbability, so 0.3 gives about a third of hops.
		if(Random.Range(0.0f, 1.0f) < moveSoundProbability && audio != null && moveSoundClips.Length > 0)
			audio.PlayOneShot(moveSoundClips[Random.Range(0, moveSoundClips.Length)]);
	}

	/// <summary>
	/// These death sounds play at a point half a unit above the zombie through PlayClipAtPoint, so
	/// they can finish after the zombie is gone.
	/// </summary>
	protected override void PlayShockSound() {
		if(shockSound != null)
			AudioSource.PlayClipAtPoint(shockSound, transform.position + Vector3.up * 0.5f);
	}

	protected override void PlayShootDeathSound() {
		if(shootDeathSound != null)
			AudioSource.PlayClipAtPoint(shootDeathSound, transform.position + Vector3.up * 0.5f);
	}

	protected override void PlayThudSound() {
		if(thudSound != null)
			AudioSource.PlayClipAtPoint(thudSound, transform.position + Vector3.up * 0.5f);
	}
}
