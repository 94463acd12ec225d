/*
 * Drives a grid-hopping enemy across the map's rows (Slice objects, addressed by z) and across
 * floating logs (Floater) on water rows. Each unpaused Update alternates a cooldown with one hop.
 * First pickTarget chooses a neighbouring cell and reserves it. The enemy then slides
 * groundPosition to groundTarget along a parabolic arc. On landing it releases its old claim,
 * adopts the new one and moves its slice membership. Trigger hits from cars, shockers, explosions
 * and flames destroy it. While it is attached to the player it does not move, and StopAttacking
 * then forces a hop to a free neighbouring cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy : MonoBehaviour {

	/// <summary>
	/// Number of slices past the player's slice within which pickTarget still moves the enemy;
	/// subclasses may override ActivationRange.
	/// </summary>
	const int defaultActivationRange = 7;
	
	private MainPlayer player;

	public Object splashEffectPrefab;
	public AudioClip splashSound;
	public AudioClip carHitSound;
	
	/// <summary>
	/// Set by subclasses; OnTriggerEnter always deals the whole remaining value, so any hazard
	/// kills in one hit.
	/// </summary>
	[HideInInspector]
	protected int health;
	
	protected float speed;
	[HideInInspector]
	protected float turnSpeed;
	
	/// <summary>
	/// Largest x distance at which an enemy on the player's slice steps sideways toward the player
	/// instead of going Back.
	/// </summary>
	protected float aggroRange;
	
	protected Vector3 groundPosition;
	protected Vector3 groundTarget;
	
	/// <summary>
	/// slice is the row the enemy belongs to and targetSlice the row of the hop in progress; they
	/// become equal again on landing, and Update destroys the enemy if either is null.
	/// </summary>
	protected Slice slice;
	protected Slice targetSlice;
	
	/// <summary>
	/// Pause between hops; the first pause is a random fraction of it (see startCoolDown).
	/// </summary>
	protected float coolDownTime;
	private bool coolingDown;
	private float coolDownRemaining;
	
	private bool isTurning;
	private Vector3 turnDirection;
	
	protected float hopHeightMul = 1f;
	
	/// <summary>
	/// Cell index held on slice and the one reserved on targetSlice for the hop in flight; both
	/// become -1 after HopOffPlayer releases them.
	/// </summary>
	protected int curClaim;
	protected int nextClaim;
	
	/// <summary>
	/// Directions whose target cell could not be claimed; pickTarget skips them until a hop is set
	/// up or no direction is chosen, either of which clears the list.
	/// </summary>
	List<Direction> failedDirections;
	
	bool isAttacking;

    bool isBouncing;
    /// <summary>
    /// Squash applied on landing and eased back to restScale at unbounceSpeed per second; Start
    /// multiplies both by the object's own scale.
    /// </summary>
    Vector3 bounceScale = new Vector3(1.1f ,0.8f, 1.1f);
    Vector3 restScale = new Vector3(1f, 1f, 1f);
    float unbounceSpeed = 2f;

	public bool isPlayer;
	
	public Animation anim;

    bool forceHop;
	
	public Floater curFloater;
	public Floater nextFloater;
	public int nextFloaterClaim;
	public int curFloaterClaim;
	
	/// <summary>
	/// Set by pickTarget for hops onto or off a log; the claim itself is made on the next movement
	/// frame of Update.
	/// </summary>
	bool jumpToLog;
	bool jumpOffLog;
	
	/// <summary>
	/// False until the first pickTarget, so only the first cooldown is randomized.
	/// </summary>
	bool hasPickedTarget;
	
	public int Health() {
		return health;
	}
	
	/// <summary>
	/// Hazards are checked in the order car, shocker, explosion, flame; the first match deals
	/// damage equal to current health and ends the search. A burning car passes on a fire effect;
	/// only explosions count as weapon kills and are credited with the kill.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		Car car = other.gameObject.GetComponent<Car>();
		if (car != null) {
			Damage(health, transform.position, car.Force(), (car.IsBurning() ? DestructionEffect.Fire : DestructionEffect.None));
			if (car is RegularCar || car.GetComponent<RollingBarrel>() != null) {
				PlayThudSound();
			}
			else if (carHitSound != null) {
				AudioSource.PlayClipAtPoint(carHitSound, transform.position + 0.5f * Vector3.up);
			}
			return;
		}
		Shocker shocker = other.gameObject.GetComponent<Shocker>();
		if (shocker != null) {
			Damage(health, transform.position, shocker.Force(), DestructionEffect.Electricity);
			return;
		}
		Explosion explosion = other.gameObject.GetComponent<Explosion>();
		if (explosion != null) {
			Damage(health, transform.position, explosion.Force(transform.position), DestructionEffect.Fire, true);
			explosion.IncrementKills();
			return;
		}
		Flame flame = other.gameObject.GetComponent<Flame>();
		if (flame != null) {
			Damage(health, transform.position, Vector3.zero, DestructionEffect.Fire);
			return;
		}
	}

	/// <summary>
	/// Returns true when the enemy is dead after the call, including when it was already dead, in
	/// which case nothing else happens. Example: health 3 and damage 1 leave 2 and return false;
	/// damage 3 reaches 0, calls explode and returns true.
	/// </summary>
	public virtual bool Damage(int damage, Vector3 position, Vector3 force, DestructionEffect effect, bool isWeapon = false) {
		if (health <= 0) {
			return true;
		}
		health -= damage;
		if (health <= 0) {
			explode(force, effect, isWeapon);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Attaches a crossbow bolt to the child Gibs whose rigidbody centre of mass is nearest the
	/// bolt, comparing squared distances; with no Gibs children the bolt is left unchanged.
	/// </summary>
	public void Stick(CrossbowBolt bolt) {
		Gibs nearest = null;
		foreach (Gibs gib in GetComponentsInChildren<Gibs>()) {
			if (nearest == null || (bolt.transform.position - gib.rigidbody.worldCenterOfMass).sqrMagnitude < (bolt.transform.position - nearest.rigidbody.worldCenterOfMass).sqrMagnitude) {
				nearest = gib;
			}
		}
		
		if (nearest != null) {
			
			// Turns the bolt 10 to 40 percent of the way toward pointing away from the gib centre,
			// plus a small random yaw.
			bolt.transform.rotation = Quaternion.Euler(0f, Random.Range(-5f, 5f), 0f) * Quaternion.Slerp(bolt.transform.rotation, Quaternion.LookRotation(bolt.transform.position - nearest.rigidbody.worldCenterOfMass), Random.Range(0.1f, 0.4f));
			// Moves the bolt 80 percent of the way to the gib centre, then parents it while
			// keeping its world pose so it follows the gib.
			bolt.transform.position = Vector3.Lerp(nearest.rigidbody.worldCenterOfMass, bolt.transform.position, 0.2f);
			bolt.transform.SetParent(nearest.transform, true);
			
		}
	}

	void Start () {
		player = MainPlayer.Instance;


        // Player-flagged enemies start ready to pick a target. Others start cooling with zero time
        // left, so their first Update only ends the cooldown and plays the move sound.
        if (isPlayer) {
			coolDownRemaining = 0f;
			coolingDown = false;
		}
        else
        {
			coolDownRemaining = 0f;
			coolingDown = true;
		}
		
		failedDirections = new List<Direction>();

        bounceScale = Vector3.Scale(transform.localScale, bounceScale);
        restScale = Vector3.Scale(transform.localScale, restScale);
	}
	
	/// <summary>
	/// Floater calls this each frame to carry a bound enemy. While jumping off a log the target is
	/// a cell on fixed ground, so it is not shifted.
	/// </summary>
	public void Shift(Vector3 delta) {
		groundPosition += delta;
		if (!jumpOffLog) {
			groundTarget += delta;
		}
		transform.position += delta;
	}

	void Update () {
		// A null slice, including one Unity has destroyed, removes the enemy; OnDestroy then frees
		// whatever it still holds.
		if (slice == null || targetSlice == null) {
			Destroy(gameObject);
			return;
		}
		
		if (GameData.gameState == GameState.PAUSED) {
			return;
		}
		// While attacking, movement is suspended: the subclass Attack runs and any landing squash
		// relaxes.
		if (isAttacking) {
			Attack();
            transform.localScale = Vector3.MoveTowards(transform.localScale, restScale, Time.deltaTime * unbounceSpeed);
            return;
		}
		
		float height = 0f;
		if (isTurning) {
			// Rotates by at most turnSpeed radians per second toward turnDirection; the turn ends
			// once forward matches it.
			Vector3 newDirection = Vector3.RotateTowards(transform.forward, turnDirection, turnSpeed * Time.deltaTime, 0.0f);
            transform.rotation = Quaternion.LookRotation(newDirection);
			if (transform.forward == turnDirection) {
				isTurning = false;
			}
		}
		// forceHop, set by HopOffPlayer, cuts the cooldown short; in both cases the hop itself
		// starts on a later frame.
		if (coolingDown || forceHop) {
            if (forceHop)
            {
				coolDownRemaining = 0f;
                coolingDown = false;
                forceHop = false;
				PlayMoveSound();
            }
            else
            {
                coolDownRemaining -= Time.deltaTime;
                if (coolDownRemaining <= 0f)
                {
                    coolingDown = false;
					PlayMoveSound();
                }
            }
		}
        else {
			// A hop is in flight while groundPosition differs from groundTarget; once they match,
			// the next target is picked.
			if (!(groundPosition == groundTarget)) {
				// Claims the floater cell under the target x and retargets the hop to that cell's
				// centre. With no floater, or with the cell taken, the hop still goes to the water
				// cell, where the landing check below applies.
				if (jumpToLog) {
					Floater floater = targetSlice.FloaterAt(groundTarget.x);
					if (floater != null) {
						int ind = floater.IndexAt(groundTarget.x);
						if (floater.Claim(ind)) {
							if (curFloater != null) {
								curFloater.UnbindEnemy(this);
							}
							groundTarget = floater.PositionAt(ind);
							nextFloater = floater;
							nextFloater.BindEnemy(this);
							nextFloaterClaim = ind;
						}
					}
					jumpToLog = false;
				}
				bool goBack = false;
				// Leaving a log needs the land cell at the enemy's rounded x. If that cell is
				// taken the enemy stays on the log this frame and retries next frame, because
				// jumpOffLog stays set.
				if (jumpOffLog) {
					int ind = (int)Mathf.Round(groundPosition.x);
					if (targetSlice.Claim(ind)) {
						nextClaim = ind;
						groundTarget = new Vector3(ind, targetSlice.SurfaceHeight(), targetSlice.Index());
						if (curFloater != null) {
							curFloater.UnbindEnemy(this);
						}
						jumpOffLog = false;
					}
					else {
						goBack = true;
					}
				}
				if (!goBack) {
					groundPosition = Vector3.MoveTowards(groundPosition, groundTarget, Time.deltaTime * speed);
					if (groundPosition == groundTarget) {
						// On landing the previous claim is released, on the floater or on the old
						// slice, and the reserved claim becomes current.
						if (curFloater != null) {
							curFloater.Unclaim(curFloaterClaim);
							curFloater = null;
						}
						else {
							slice.Unclaim(curClaim);
						}
						if (nextFloater != null) {
							curFloater = nextFloater;
							curFloater.Bump();
							curFloaterClaim = nextFloaterClaim;
							nextFloater = null;
						}
						else {
							curClaim = nextClaim;
						}
						if (targetSlice != slice) {
							slice.RemoveEnemy(this);
							targetSlice.AddEnemy(this);
							slice = targetSlice;
						}

                        transform.localScale = bounceScale;
                        isBouncing = true;


						// If slice.DeathAt is true for the landing x and no floater is underneath,
						// the enemy takes fatal damage pushed down and along the slice's force; a
						// splash plays when a prefab is set.
						if (slice.DeathAt((int)groundPosition.x) && curFloater == null) {
							Damage(health, transform.position, Vector3.down * 50f + slice.Force(), DestructionEffect.None);
							if (splashEffectPrefab != null) {
								Instantiate(splashEffectPrefab, groundPosition, Quaternion.identity);
								if (splashSound != null) {
									AudioSource.PlayClipAtPoint(splashSound, transform.position + 0.5f * Vector3.up);
								}
							}
						}
					}
					else {
						// While in flight, height follows getHopHeight's arc.
						height = getHopHeight();
					}
				}
			}
			else {
				pickTarget();
			}
		}

        if (isBouncing)
        {
            transform.localScale = Vector3.MoveTowards(transform.localScale, restScale, Time.deltaTime * unbounceSpeed);
            if (transform.localScale == restScale)
            {
                isBouncing = false;
            }
        }

        transform.position = groundPosition + Vector3.up * height;

		//break out if the enemy is wayy off screen
		if (transform.position.x < -1f || transform.position.x >= 10f) {
			explode(Vector3.zero, DestructionEffect.None);
		}
	}
	
	
	/// <summary>
	/// Attaches the enemy to the player. It disables its collider so trigger hazards no longer
	/// reach it, faces the player on the ground plane and stands 0.25 units short of the player's
	/// ground target. Calls made while already attacking do nothing.
	/// </summary>
	public void StartAttacking() {
		if (isAttacking) {
			return;
		}
		if (anim != null) {
			anim.Play();
		}
		isAttacking = true;
		collider.enabled = false;
		Vector3 diff = player.transform.position - transform.position;
		transform.forward = new Vector3(diff.x, 0f, diff.z).normalized;
		Vector3 playerPos = player.GroundTarget();
		transform.position = new Vector3(playerPos.x, groundPosition.y, playerPos.z) - transform.forward * 0.25f;
		
		// Binding to the player's floater makes the log carry the enemy through Shift; otherwise
		// any floater bindings are dropped.
		Floater floater = player.Floater();
		if (floater != null) {
			floater.BindEnemy(this);
		}
		else {
			if (curFloater != null) {
				curFloater.UnbindEnemy(this);
			}
			if (nextFloater != null) {
				nextFloater.UnbindEnemy(this);
			}
			if (player.ShouldDrown()) {
				explode(Vector3.zero, DestructionEffect.None);
			}
		}
	}
	/// <summary>
	/// Lets the eat animation play out once instead of looping; without that clip the animation
	/// stops at once. The collider and a zero cooldown are restored before HopOffPlayer sets up the
	/// forced hop.
	/// </summary>
	public void StopAttacking() {
		if (anim != null) {
			AnimationState eatAnimState = anim["EatAnimation"];
			if (eatAnimState != null) {
				eatAnimState.wrapMode = WrapMode.Once;
			}
			else {
				anim.Stop();
			}
		}
		isAttacking = false;
		collider.enabled = true;
		coolDownRemaining = 0f;
		coolingDown = false;
		HopOffPlayer();
	}

    /// <summary>
    /// Releases both claims, then tries Back, Right and Left from the player's cell in random
    /// order, dropping each whose cell cannot be claimed. Forward is tried last, and if that also
    /// fails the enemy explodes. The chosen cell becomes groundTarget with a turn toward it.
    /// </summary>
    public void HopOffPlayer()
    {
		forceHop = true;
		
		if (slice != null) {
			slice.Unclaim(curClaim);
			curClaim = -1;
		}
		if (targetSlice != null) {
			targetSlice.Unclaim(nextClaim);
			nextClaim = -1;
		}
		
		Slice landingSlice;
		// The player's cell has x truncated and z rounded. Example: a player at x 3.6, z 5.4 gives
		// cell (3, 5), and Back targets (3, 4) on the slice at z 4.
		Vector3 playerPos = new Vector3((int)player.GroundPosition().x, groundPosition.y, (int)Mathf.Round(player.GroundPosition().z));
		Vector3 target;
		
		List<Direction> directionsToTry = new List<Direction>();
		directionsToTry.Add (Direction.Back);
		directionsToTry.Add (Direction.Right);
		directionsToTry.Add (Direction.Left);
		
		while (directionsToTry.Count > 0) {
			Direction direction = directionsToTry[Random.Range(0, directionsToTry.Count)];
			Vector3 turnDir = Vector3.zero;
			target = playerPos;
			switch (direction) {
			case Direction.Back:
				target += Vector3.back;
				turnDir = Vector3.back;
				break;
			case Direction.Right:
				target += Vector3.right;
				turnDir = Vector3.right;
				break;
			case Direction.Left:
				target += Vector3.left;
				turnDir = Vector3.left;
				break;
			}
			landingSlice = MapGenerator.Instance.SliceAt(target.z);
			if (landingSlice.Claim((int)target.x)) {
				nextClaim = (int)target.x;
				targetSlice = landingSlice;
				groundTarget = target;
				turnDirection = turnDir;
				isTurning = true;
				return;
			}
			else {
				directionsToTry.Remove(direction);
			}
		}
		target = playerPos + Vector3.forward;
		landingSlice = MapGenerator.Instance.SliceAt(target.z);
		if (landingSlice.Claim((int)target.x)) {
			nextClaim = (int)target.x;
			targetSlice = landingSlice;
			groundTarget = target;
			turnDirection = Vector3.forward;
			isTurning = true;
			return;
		}
		else {
			explode(Vector3.zero, DestructionEffect.None);
		}
	}

    protected virtual void Attack() { }


    protected virtual int ActivationRange()
    {
        return defaultActivationRange;
    }

	/// <summary>
	/// Chooses one step (Back, Left or Right) and sets up the hop. It does nothing before the
	/// player starts, when the enemy is more than ActivationRange slices past the player's slice,
	/// or while attacking.
	/// </summary>
	void pickTarget() {
		if (!player.HasStartedPlaying()) {
			return;
		}
		if (slice.Index() > player.SliceIndex() + ActivationRange()) {
			return;
		}
		
		if (isAttacking) {
			return;
		}

		Vector3 direction = Vector3.zero;
		Direction enumDir = Direction.None;
		//if we're on a log, prefer going towards the player
		if (curFloater != null) {
			direction = Vector3.back;
			enumDir = Direction.Back;
		}
		//if we're on the same platform as the player, chase them!!
		else if (slice.Index() == player.SliceIndex() && !player.IsDead()) {
			Vector3 playerPos = player.transform.position;
			float xDiffToPlayer = playerPos.x - groundPosition.x;
			
			// Example: with aggroRange 3 and the player 2 units to the left (xDiff -2), the enemy
			// steps Left. Within 0.5 units on either side no direction is chosen, and beyond
			// aggroRange it steps Back.
			if (Mathf.Abs(xDiffToPlayer) < aggroRange) {
				if (xDiffToPlayer < -0.5f && !failedDirections.Contains(Direction.Left)) {
					direction = Vector3.left;
					enumDir = Direction.Left;
				}
				else if (xDiffToPlayer > 0.5f && !failedDirections.Contains(Direction.Right)) {
					direction = Vector3.right;
					enumDir = Direction.Right;
				}
			}
			else if (!failedDirections.Contains(Direction.Back)){
				direction = Vector3.back;
				enumDir = Direction.Back;
			}
		}
		//if the player is ahead of us, go back towards them!
		else if (slice.Index() < player.SliceIndex()) {
			if (!failedDirections.Contains(Direction.Back)){
				direction = Vector3.back;
				enumDir = Direction.Back;
			}
			else if (!failedDirections.Contains(Direction.Left)) {
				direction = Vector3.left;
				enumDir = Direction.Left;
			}
			else if (!failedDirections.Contains(Direction.Right)) {
				direction = Vector3.right;
				enumDir = Direction.Right;
			}
		}
		//otherwise, mosey about
		else {
			// Integer Random.Range excludes the upper bound, so values 1 to 3 (three in four) try
			// Back, then Left, then Right. The value 0 steps sideways toward the player's x, or
			// else Back.
			int lateralOrForwards = Random.Range(0, 4);
			if (lateralOrForwards != 0) {
				
				if (!failedDirections.Contains(Direction.Back)){
					direction = Vector3.back;
					enumDir = Direction.Back;
				}
				else if (!failedDirections.Contains(Direction.Left)) {
					direction = Vector3.left;
					enumDir = Direction.Left;
				}
				else if (!failedDirections.Contains(Direction.Right)) {
					direction = Vector3.right;
					enumDir = Direction.Right;
				}
				
			}
			else {
				float xDiffToPlayer = player.transform.position.x - groundPosition.x;
				if (xDiffToPlayer < -0.5f && !failedDirections.Contains(Direction.Left)) {
					direction = Vector3.left;
					enumDir = Direction.Left;
				}
				else if (xDiffToPlayer > 0.5f && !failedDirections.Contains(Direction.Right)) {
					direction = Vector3.right;
					enumDir = Direction.Right;
				}
				else if (!failedDirections.Contains(Direction.Back)){
					direction = Vector3.back;
					enumDir = Direction.Back;
				}
			}
		}

		Vector3 target = groundPosition + direction;
		
		Slice sliceAtTarget = MapGenerator.Instance.SliceAt(target.z);
		if (sliceAtTarget != null) {
			
			// No claim is made for a water row here; the floater cell is claimed when the hop
			// starts.
			Water water = sliceAtTarget.GetComponent<Water>();
			if (water != null) {
				targetSlice = water;
				groundTarget = new Vector3(target.x, target.y, (int)Mathf.Round(target.z));
				jumpToLog = true;
				failedDirections.Clear();
				turnDirection = Vector3.back;
				isTurning = true;
			}
			else if (curFloater != null) {
				jumpOffLog = true;
				failedDirections.Clear();
				targetSlice = sliceAtTarget;
				groundTarget = new Vector3((int)Mathf.Round(target.x), target.y, (int)Mathf.Round(target.z));
				turnDirection = Vector3.back;
				isTurning = true;
			}
			else {
				// On ground the rounded cell must be claimed first; success clears
				// failedDirections and starts a turn only if the direction changed.
				if (sliceAtTarget.Claim((int)Mathf.Round(target.x))) {
					failedDirections.Clear();
					nextClaim = (int)Mathf.Round(target.x);
					target.y = sliceAtTarget.SurfaceHeight();
					targetSlice = sliceAtTarget;
						groundTarget = new Vector3((int)Mathf.Round(target.x), target.y, (int)Mathf.Round(target.z));
						if (direction != turnDirection) {
							turnDirection = direction;
							isTurning = true;
						}
				}
				else {
					// A failed claim records the direction so the next pick tries another; when no
					// direction was chosen, clearing the list makes every direction eligible
					// again.
					if (enumDir == Direction.None) {
						failedDirections.Clear();
					}
					else {
						failedDirections.Add(enumDir);
					}
				}
			}
		}
		
		// A forced hop starts no cooldown, and a forced pick that finds no direction destroys the
		// enemy.
		if (!forceHop) {
			startCoolDown();
		}
        else
        {
            if (enumDir == Direction.None)
            {
                explode(Vector3.zero, DestructionEffect.None);
            }
        }
		hasPickedTarget = true;
	}
	
	/// <summary>
	/// Height from the horizontal distance d still to cover: 1 - (2d - 1)^2 peaks at d = 0.5 and is
	/// 0 at d = 0 and 1. It is then scaled by hopHeightMul and clamped to 0..1. Example: d = 0.25
	/// gives 0.75.
	/// </summary>
	float getHopHeight() {
		float groundDistance = new Vector3(groundPosition.x - groundTarget.x, 0f, groundPosition.z - groundTarget.z).magnitude;
		
        return Mathf.Min(1f, Mathf.Max(0f, (1f - Mathf.Pow(2f * groundDistance - 1f, 2)) * hopHeightMul));
	}
	
	void startCoolDown() {
		coolingDown = true;
		if (hasPickedTarget) {
			coolDownRemaining = coolDownTime;
		}
		else {
			//stagger the first move for each platform to make a bit less overwhelming
			coolDownRemaining = Random.Range(0f, coolDownTime);
		}
	}
	
	/// <summary>
	/// Frees every cell claim and floater binding the enemy holds, so other movers can take those
	/// cells and floaters stop shifting it.
	/// </summary>
	protected virtual void OnDestroy() {
		if (slice != null) {
			slice.Unclaim(curClaim);
		}
		if (targetSlice != null) {
			targetSlice.Unclaim(nextClaim);
		}
		if (curFloater != null) {
			curFloater.Unclaim(curFloaterClaim);
			curFloater.UnbindEnemy(this);
		}
		if (nextFloater != null) {
			nextFloater.Unclaim(nextFloaterClaim);
			nextFloater.UnbindEnemy(this);
		}
	}

    /// <summary>
    /// Does nothing while attacking. Otherwise it plays the weapon death sound for weapon kills and
    /// destroys the object, which runs OnDestroy.
    /// </summary>
    protected virtual void explode(Vector3 force, DestructionEffect effect, bool isWeapon = false)
    {
        if (isAttacking) {
            return;
        }
        if (isWeapon) {
            PlayShootDeathSound();
        }
		Destroy(gameObject);
	}

    protected virtual void PlayMoveSound() { }
	protected virtual void PlayShockSound() { }
	protected virtual void PlayShootDeathSound() { }	
	protected virtual void PlayThudSound() { }
}
