/*
 * Represents a collectible: a weapon, a coin, crossbow ammo or a timed powerup whose timer counts
 * down in Advance. Static factories ask the prefab factory for the matching prefab and return its
 * Pickup component. When the player touches it, GiveToPlayer equips the weapon, hands over ammo,
 * credits coins or registers a timed powerup. Equipped weapons and active powerups are hidden,
 * their collider is turned off and they are reparented to the player rather than destroyed. In
 * Update, coins can be pulled toward an enabled magnet.
 */
using UnityEngine;

public class Pickup : MonoBehaviour {
	public PickupType pickupType;
	public float timer;
	public UpgradeItemType upgradeItemType;
	public float increasePerUpgrade;
	public CharacterType premiumBonusCharacter;
	public float premiumBonusAmount;
	public float multiplier = 1.0f;
	[SerializeField]
	private bool doesRotate = true;

	private float rotateSpeed = 160.0f;

	private Magnet magnet;

	public void AddMagnet(Magnet m)
	{
		// Only coins respond to magnets, and any other type ignores the call.
		if(pickupType != PickupType.Coin) return;
		magnet = m;
	}

	public void RemoveMagnet(Magnet m)
	{
		if(pickupType != PickupType.Coin) return;
		// Clears the link only for the same magnet, so a different magnet that attached later
		// stays linked.
		if(magnet == m) {
			magnet = null;
		}
	}

	public bool Advance(float t)
	{
		// Returns true once the timer reaches or passes zero, which marks a timed powerup as
		// expired; Empty forces this on the next call.
		timer -= t;
		if(timer <= 0.0f) {
			return true;
		}
		return false;
	}

	public void Empty()
	{
		timer = 0.0f;
	}

	public static Pickup CreatePistol()
	{
		GameObject pickupGO = PrefabFactory.Instance.CreateWeaponPickup((int)WeaponType.Pistol);
		Pickup pickup = pickupGO.GetComponent<Pickup>();
		return pickup;
	}

	public static Pickup CreatePistolOrShotgun()
	{
		GameObject pickupGO = PrefabFactory.Instance.CreateWeaponPickup((int)(Random.Range(0,2) == 0 ? WeaponType.Pistol : WeaponType.Shotgun));
		Pickup pickup = pickupGO.GetComponent<Pickup>();
		return pickup;
	}

	public static Pickup CreateRPG()
	{
		GameObject pickupGO = PrefabFactory.Instance.CreateWeaponPickup((int)WeaponType.RPG);
		Pickup pickup = pickupGO.GetComponent<Pickup>();
		Weapon weapon = pickup.GetComponent<Weapon>();
		// RPG pickups start with a single round, before any bonuses added in GiveToPlayer.
		weapon.ammo = 1;
		return pickup;
	}

	public static Pickup CreateWeapon()
	{
		GameObject pickupGO = PrefabFactory.Instance.CreateWeaponPickup_Random();
		Pickup pickup = pickupGO.GetComponent<Pickup>();
		return pickup;
	}

	public static Pickup CreateCoin()
	{
		GameObject pickupGO = PrefabFactory.Instance.CreatePickup((int)PickupType.Coin);
		Pickup pickup = pickupGO.GetComponent<Pickup>();
		return pickup;
	}

	public static Pickup CreateRandom()
	{
		GameObject pickupGO;
		// The upper bound is exclusive, so a weapon and a random non-coin pickup each come up one
		// time in five, and a coin three times in five.
		switch(Random.Range(0, 5)) {
		case 0:
			return CreateWeapon();
		case 1:
			pickupGO = PrefabFactory.Instance.CreatePickup_Random_NoCoin();
			break;
		default:
			return CreateCoin();
		}

		Pickup pickup = pickupGO.GetComponent<Pickup>();
		return pickup;
	}

	private void OnTriggerEnter(Collider other)
	{
		MainPlayer p = other.gameObject.GetComponent<MainPlayer>();
		if(p == null) return;

		if(audio != null && pickupType != PickupType.CrossbowAmmo) audio.Play();
		GiveToPlayer(p);
	}

	public void GiveToPlayer(MainPlayer player)
	{
		if(pickupType == PickupType.Weapon) {
			Weapon w = gameObject.GetComponent<Weapon>();
			// Ammo gets a fixed bonus if the premium character is unlocked, plus
			// increasePerUpgrade per upgrade level; level 2 at 5 per upgrade adds 10.
			w.ammo += GameData.IsCharacterUnlocked(premiumBonusCharacter) ? premiumBonusAmount : 0.0f;
			w.ammo += GameData.GetPickupLevel(upgradeItemType) * increasePerUpgrade;
			player.SetWeapon(w);
			w.StartHolding(player);

			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in renderers) {
				r.enabled = false;
			}
			collider.enabled = false;
			transform.parent = player.transform;
		} else {
			if(pickupType == PickupType.CrossbowAmmo) {
				bool gaveAmmo = player.GiveAmmo();

				// The pickup is destroyed only if the player accepted the ammo. Its clip is played
				// at a point because the object's own source goes away with it.
				if(gaveAmmo) {
					if(audio != null && audio.clip != null) {
						AudioSource.PlayClipAtPoint(audio.clip, transform.position);
					}
					Destroy(gameObject);
				}
				return;
			} else if(pickupType == PickupType.Coin) {
				GameData.AddCoins(GameData.IsCharacterUnlocked(CharacterType.MONEY) ? 2 : 1);
				SoundsManager.PlaySound(SoundType.COIN, 0.25f);
				Destroy(gameObject);
			} else {
				// Upgrades lengthen the powerup's duration the same way they add weapon ammo.
				timer += GameData.GetPickupLevel(upgradeItemType) * increasePerUpgrade;
				player.AddActivePickup(this);

				Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
				foreach(Renderer r in renderers) {
					r.enabled = false;
				}
				collider.enabled = false;
				transform.parent = player.transform;
			}
		}
		if(audio) audio.Play();
	}

	// Use this for initialization
	void Start () {
		if(doesRotate) {
			transform.Rotate(0.0f, Random.Range(0, 360), 0.0f);
		}
	}

	void Update () {

		// Pausing freezes both the spin and the magnet pull.
		if(GameData.gameState == GameState.PAUSED) return;

		if(doesRotate) {
			transform.Rotate(0.0f, Time.deltaTime * rotateSpeed, 0.0f);
		}

		if(pickupType == PickupType.Coin && magnet != null && magnet.IsEnabled()) {
			transform.position = Vector3.MoveTowards(transform.position, magnet.transform.position, magnet.AttractSpeed(transform.position) * Time.deltaTime);
		}
	}
}
