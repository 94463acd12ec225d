using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InControl;

/// <summary>
/// The player. It starts the map and stands on its start row, wearing the body of the current
/// character; touches (a tap hops forward, a swipe hops its way) and, in a run, the pad's d-pad or
/// stick hop it one cell at a time, never into a blocked cell, and its first hop starts the run.
/// Each new furthest row is the score. It rides logs, holds and fires weapons, times power-ups, and
/// dies when it drowns, is carried off the strip, is hit by a car, shock or flame, or is reached by
/// a zombie without a shield.
/// </summary>
public class MainPlayer : MonoBehaviour {
	/// <summary>Cells a second.</summary>
	private const float hopSpeed = 6f;
	private const float hopHeightMul = 0.5f;
	private const float deathMenuDelay = 1f;
	private const int startColumn = 5;
	private const float stripMin = -0.5f;
	private const float stripMax = 9.5f;

	public GameController gameController;
	public Transform hand;
	public Magnet magnet;
	/// <summary>The on-screen fire control; a touch that starts on it holds the trigger.</summary>
	public RectTransform fireControl;
	/// <summary>Bodies by CharacterType.</summary>
	public Object[] characterBodies;
	public float speedMultiplier = 1.5f;
	public Vector3 weaponOffset = new Vector3(0f, 0.5f, 0f);

	private static MainPlayer instance;
	public static MainPlayer Instance {
		get { return instance; }
	}

	private Character character;
	private Weapon weapon;
	private float weaponFullAmmo;
	private List<Pickup> activePickups = new List<Pickup>();

	private Slice slice;
	private Slice targetSlice;
	private Floater floater;
	private Floater targetFloater;
	private int targetFloaterIndex;
	private Vector3 groundPosition;
	private Vector3 groundTarget;
	private Vector3 facing = Vector3.forward;
	private bool hopping;
	private bool dead;
	private bool startedPlaying;
	private bool firing;
	private int furthest;

	private int swipeFinger = -1;
	private int fireFinger = -1;
	private Vector2 swipeStart;
	private bool swipeDone;

	void Awake() {
		instance = this;
	}

	void Start() {
		int startSlot = MapGenerator.Instance.StartMap();
		slice = targetSlice = MapGenerator.Instance.SliceAtIndex(startSlot);
		groundPosition = groundTarget = new Vector3(startColumn, slice.SurfaceHeight(), slice.Index());
		transform.position = groundPosition;
		furthest = slice.Index();
		GameData.SetScore(0);

		GameObject body = Instantiate(characterBodies[GameData.curCharacter], transform.position, transform.rotation) as GameObject;
		body.transform.parent = transform;
		character = body.GetComponent<Character>();
	}

	void Update() {
		if (GameData.gameState == GameState.PAUSED) {
			return;
		}
		if (!startedPlaying && GameData.gameState == GameState.PLAYING) {
			startRun();
		}
		if (!dead) {
			readInput();
		}
		moveHop();
		if (!dead) {
			updateWeapon();
			updatePickups();
			// A log carries the player off the strip.
			if (floater != null && (groundPosition.x < stripMin || groundPosition.x > stripMax)) {
				die(DeathState.CarriedOff);
			}
		}
	}

	private void startRun() {
		startedPlaying = true;
		GameServiceManager.Instance.ClearChallengeStates();
		RecordingManager.Instance.StartRecording();
	}

	////////////////////////////////////////
	///            Input
	////////////////////////////////////////

	private void readInput() {
		// Outside play only the title menu lets the player hop (and so start the run), once it has
		// opened and taken the initial background away.
		if (GameData.gameState == GameState.MENUS
			&& (GameController.curMenuType != MenuType.START || gameController.initialBackground != null)) {
			return;
		}
		for (int i = 0; i < Input.touchCount; i++) {
			readTouch(Input.GetTouch(i));
		}
		// In the title menu the pad moves through the menu's items; it hops once the run is on.
		if (GameData.gameState != GameState.PLAYING) {
			return;
		}
		InputDevice device = InputManager.ActiveDevice;
		if (device.DPad.WasPressed) {
			hop(directionOf(device.DPad.Vector));
		}
		else if (device.LeftStick.WasPressed) {
			hop(directionOf(device.LeftStick.Vector));
		}
	}

	/// <summary>
	/// A touch that starts on the fire control holds the trigger until it ends. Any other touch
	/// hops once: that way as soon as it has moved stationarySensitivity pixels, else forward when
	/// it ends (a tap).
	/// </summary>
	private void readTouch(Touch t) {
		switch (t.phase) {
		case TouchPhase.Began:
			if (onFireControl(t.position)) {
				fireFinger = t.fingerId;
			}
			else {
				swipeFinger = t.fingerId;
				swipeStart = t.position;
				swipeDone = false;
			}
			break;
		case TouchPhase.Moved:
		case TouchPhase.Stationary:
			if (t.fingerId == swipeFinger && !swipeDone) {
				Vector2 moved = t.position - swipeStart;
				if (moved.magnitude >= GameController.stationarySensitivity) {
					swipeDone = true;
					hop(directionOf(moved));
				}
			}
			break;
		case TouchPhase.Ended:
		case TouchPhase.Canceled:
			if (t.fingerId == fireFinger) {
				fireFinger = -1;
			}
			else if (t.fingerId == swipeFinger) {
				swipeFinger = -1;
				Vector2 moved = t.position - swipeStart;
				if (!swipeDone && t.phase == TouchPhase.Ended) {
					hop(moved.magnitude < GameController.stationarySensitivity ? Vector3.forward : directionOf(moved));
				}
			}
			break;
		}
	}

	private bool onFireControl(Vector2 position) {
		if (fireControl == null || !fireControl.gameObject.activeInHierarchy) {
			return false;
		}
		Vector3[] corners = new Vector3[4];
		fireControl.GetWorldCorners(corners);
		return position.x >= corners[0].x && position.x <= corners[2].x
			&& position.y >= corners[0].y && position.y <= corners[2].y;
	}

	/// <summary>
	/// The main axis of a screen or stick direction: up the screen is forward.
	/// </summary>
	private static Vector3 directionOf(Vector2 v) {
		if (Mathf.Abs(v.x) > Mathf.Abs(v.y)) {
			return v.x > 0f ? Vector3.right : Vector3.left;
		}
		return v.y > 0f ? Vector3.forward : Vector3.back;
	}

	////////////////////////////////////////
	///            Hopping
	////////////////////////////////////////

	/// <summary>
	/// Faces dir and hops one cell that way, onto a log where the water has one; a blocked cell only
	/// turns the player. The first hop starts the run.
	/// </summary>
	private void hop(Vector3 dir) {
		if (hopping) {
			return;
		}
		facing = dir;
		transform.rotation = Quaternion.LookRotation(dir);
		Vector3 target = dir.z != 0f
			? new Vector3(Mathf.Round(groundPosition.x), 0f, Mathf.Round(groundPosition.z) + dir.z)
			: new Vector3(groundPosition.x + dir.x, 0f, Mathf.Round(groundPosition.z));
		Slice s = MapGenerator.Instance.SliceAt(target.z);
		int column = (int)Mathf.Round(target.x);
		if (s == null || !s.WalkableAt(column)) {
			return;
		}
		Floater f = s.FloaterAt(target.x);
		if (f != null) {
			targetFloaterIndex = f.IndexAt(target.x);
			target = f.PositionAt(targetFloaterIndex);
		}
		else {
			target = new Vector3(column, s.SurfaceHeight(), s.Index());
		}

		if (!startedPlaying && GameData.gameState == GameState.MENUS) {
			gameController.StartPlaying();
		}
		if (floater != null && f != floater) {
			floater.UnbindPlayer();
			floater = null;
		}
		targetSlice = s;
		targetFloater = f;
		groundTarget = target;
		hopping = true;
	}

	private void moveHop() {
		if (targetFloater != null) {
			groundTarget = targetFloater.PositionAt(targetFloaterIndex);
		}
		if (hopping) {
			float speed = hopSpeed * (hasActivePickup(PickupType.Speed) ? speedMultiplier : 1f);
			groundPosition = Vector3.MoveTowards(groundPosition, groundTarget, speed * Time.deltaTime);
			if (groundPosition == groundTarget) {
				land();
			}
		}
		transform.position = groundPosition + Vector3.up * hopHeight();
	}

	/// <summary>
	/// A parabola over the hop, highest half way.
	/// </summary>
	private float hopHeight() {
		if (!hopping) {
			return 0f;
		}
		float d = new Vector3(groundPosition.x - groundTarget.x, 0f, groundPosition.z - groundTarget.z).magnitude;
		return Mathf.Clamp01(1f - Mathf.Pow(2f * d - 1f, 2)) * hopHeightMul;
	}

	private void land() {
		hopping = false;
		slice = targetSlice;
		if (targetFloater != null) {
			floater = targetFloater;
			floater.BindPlayer(this);
			floater.Bump();
			targetFloater = null;
		}
		if (ShouldDrown()) {
			die(DeathState.Drowned);
			return;
		}
		if (slice.Index() > furthest) {
			furthest = slice.Index();
			GameData.SetScore(furthest);
			MapGenerator.Instance.UpdateProgress(furthest);
		}
	}

	/// <summary>
	/// Called by the log it rides, to carry it along.
	/// </summary>
	public void Shift(Vector3 delta) {
		groundPosition += delta;
		if (targetFloater == null) {
			groundTarget += delta;
		}
		transform.position += delta;
	}

	////////////////////////////////////////
	///            Weapons and pickups
	////////////////////////////////////////

	/// <summary>
	/// Holds a picked-up weapon, throwing away the one held before.
	/// </summary>
	public void SetWeapon(Weapon w) {
		if (weapon != null) {
			discardWeapon();
		}
		weapon = w;
		weaponFullAmmo = w.ammo;
		if (firing) {
			weapon.TriggerDown();
		}
		PowerupsGUI.UpdateGUI(weapon.weaponType, weapon.ammo);
	}

	/// <summary>
	/// Refills a held crossbow; false (the ammo stays where it lies) for any other weapon.
	/// </summary>
	public bool GiveAmmo() {
		if (weapon == null || weapon.weaponType != WeaponType.Crossbow) {
			return false;
		}
		weapon.ammo = Mathf.Max(weapon.ammo, weaponFullAmmo);
		PowerupsGUI.UpdateGUI(weapon.weaponType, weapon.ammo);
		return true;
	}

	/// <summary>
	/// Starts timing a speed, shield or magnet pickup; one of the same kind already running is
	/// emptied, so it ends on its next step.
	/// </summary>
	public void AddActivePickup(Pickup p) {
		foreach (Pickup active in activePickups) {
			if (active.pickupType == p.pickupType) {
				active.Empty();
			}
		}
		activePickups.Add(p);
		if (p.pickupType == PickupType.Magnet) {
			magnet.Enable();
		}
		PowerupsGUI.UpdateGUI(p.pickupType, p.timer);
	}

	private bool hasActivePickup(PickupType type) {
		foreach (Pickup p in activePickups) {
			if (p.pickupType == type) {
				return true;
			}
		}
		return false;
	}

	private void updatePickups() {
		foreach (Pickup p in activePickups.ToArray()) {
			if (p.Advance(Time.deltaTime)) {
				activePickups.Remove(p);
				Destroy(p.gameObject);
				if (!hasActivePickup(p.pickupType)) {
					PowerupsGUI.UpdateGUI(p.pickupType, 0f);
					if (p.pickupType == PickupType.Magnet) {
						magnet.Disable();
					}
				}
			}
			else {
				PowerupsGUI.UpdateGUI(p.pickupType, p.timer);
			}
		}
	}

	/// <summary>
	/// The fire control (or the pad's Action1) holds the trigger; the held weapon attacks the way
	/// the player faces and is thrown away once spent.
	/// </summary>
	private void updateWeapon() {
		bool pull = GameData.gameState == GameState.PLAYING
			&& (fireFinger != -1 || InputManager.ActiveDevice.Action1.IsPressed);
		if (pull != firing) {
			firing = pull;
			if (weapon != null) {
				if (firing) {
					weapon.TriggerDown();
					GameServiceManager.Instance.PlayerHasAttacked();
				}
				else {
					weapon.TriggerUp();
				}
			}
		}
		if (weapon == null) {
			return;
		}
		bool spent = weapon.Attack(weaponOffset, facing);
		spent |= weapon.Advance(Time.deltaTime);
		PowerupsGUI.UpdateGUI(weapon.weaponType, weapon.ammo);
		if (spent) {
			discardWeapon();
		}
	}

	private void discardWeapon() {
		weapon.TriggerUp();
		weapon.Discard();
		PowerupsGUI.UpdateGUI(weapon.weaponType, 0f);
		weapon = null;
	}

	////////////////////////////////////////
	///            Dying
	////////////////////////////////////////

	void OnTriggerEnter(Collider other) {
		if (dead) {
			return;
		}
		GameObject o = other.gameObject;
		Car car = o.GetComponent<Car>();
		if (car != null) {
			die(car.IsBurning() ? DeathState.Burned : DeathState.HitByCar);
		}
		else if (o.GetComponent<Shocker>() != null) {
			die(DeathState.Electrocuted);
		}
		else if (o.GetComponent<Flame>() != null) {
			die(DeathState.Burned);
		}
		else {
			Enemy enemy = o.GetComponent<Enemy>();
			if (enemy == null) {
				return;
			}
			if (hasActivePickup(PickupType.Shield)) {
				enemy.StopAttacking();
			}
			else {
				enemy.StartAttacking();
				die(DeathState.Eaten);
			}
		}
	}

	private void die(DeathState cause) {
		if (dead) {
			return;
		}
		dead = true;
		hopping = false;
		if (weapon != null) {
			weapon.TriggerUp();
		}
		character.Die(cause);
		GameCamera.DoDeathEffect(cause != DeathState.Drowned);
		DeathCamera.Instance.TakeScreenshot();
		GameServiceManager.Instance.TryPacifistAchievement();
		GameServiceManager.Instance.TrySixtySecondsAchievement();
		RecordingManager.Instance.StopRecording();
		StartCoroutine(waitAndEndRun());
	}

	private IEnumerator waitAndEndRun() {
		yield return new WaitForSeconds(deathMenuDelay);
		gameController.PlayerHasDied();
	}

	////////////////////////////////////////
	///            State
	////////////////////////////////////////

	public Vector3 GroundTarget() {
		return groundTarget;
	}

	public Vector3 GroundPosition() {
		return groundPosition;
	}

	public Floater Floater() {
		return floater;
	}

	public Slice curSlice() {
		return slice;
	}

	public int SliceIndex() {
		return slice.Index();
	}

	public bool IsDead() {
		return dead;
	}

	public bool HasStartedPlaying() {
		return startedPlaying;
	}

	/// <summary>
	/// Standing in deadly water with no log under it.
	/// </summary>
	public bool ShouldDrown() {
		return !hopping && floater == null && slice.DeathAt((int)Mathf.Round(groundPosition.x));
	}

	public Transform HandTransform() {
		return hand;
	}

	public Weapon HeldWeapon() {
		return weapon;
	}
}
