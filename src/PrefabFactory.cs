using UnityEngine;

/// <summary>
/// The scene's store of prefabs. Each Create instantiates the prefab of that kind and number and
/// returns the copy; the _Random ones pick any prefab of their kind.
/// </summary>
public class PrefabFactory : MonoBehaviour
{
	/// <summary>
	/// Slices by number: SliceType, PrefabList and the numbers the slice classes write.
	/// </summary>
	public Object[] slicePrefabs;
	/// <summary>
	/// Logs of length 1, 2 and 3.
	/// </summary>
	public Object[] logPrefabs;
	public Object[] buildingPrefabs;
	public Object[] gasStationPrefabs;
	public Object[] polePrefabs;
	/// <summary>
	/// Pickups by PickupType; weapons are in weaponPickupPrefabs, by WeaponType.
	/// </summary>
	public Object[] pickupPrefabs;
	public Object[] weaponPickupPrefabs;
	public Object[] burningCarPrefabs;
	public Object[] flippedCarPrefabs;
	public Object zombiePrefab;
	public Object zombieScoreTagPrefab;
	public Object zombieShockEffectPrefab;
	public Object lineFaderPrefab;
	public Object lightningEffectPrefab;
	public Object glowEffectPrefab;
	public Object groundShockEffectPrefab;
	public Object mausoleumPrefab;
	public Object swingPrefab;
	public Object fountainPrefab;
	public Object teslaCoilPrefab;
	public Object flameEmitterPrefab;
	public Object barrelEmitterPrefab;

	private static PrefabFactory _instance;
	public static PrefabFactory Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<PrefabFactory>();
			}
			return _instance;
		}
	}

	private static GameObject create(Object prefab)
	{
		return Instantiate(prefab) as GameObject;
	}

	private static GameObject createRandom(Object[] prefabs)
	{
		return create(prefabs[Random.Range(0, prefabs.Length)]);
	}

	public GameObject CreateSlice(int i) { return create(slicePrefabs[i]); }
	public GameObject CreateLog(int i) { return create(logPrefabs[i]); }
	public GameObject CreateBuilding(int i) { return create(buildingPrefabs[i]); }
	public GameObject CreateGasStation(int i) { return create(gasStationPrefabs[i]); }
	public GameObject CreatePole(int i) { return create(polePrefabs[i]); }
	public GameObject CreatePickup(int i) { return create(pickupPrefabs[i]); }
	public GameObject CreateWeaponPickup(int i) { return create(weaponPickupPrefabs[i]); }
	public GameObject CreateWeaponPickup_Random() { return createRandom(weaponPickupPrefabs); }
	public GameObject CreateBurningCar_Random() { return createRandom(burningCarPrefabs); }
	public GameObject CreateFlippedCar_Random() { return createRandom(flippedCarPrefabs); }
	public GameObject CreateZombie() { return create(zombiePrefab); }
	public GameObject CreateZombieScoreTag() { return create(zombieScoreTagPrefab); }
	public GameObject CreateZombieShockEffect() { return create(zombieShockEffectPrefab); }
	public GameObject CreateLineFader() { return create(lineFaderPrefab); }
	public GameObject CreateLightningEffect() { return create(lightningEffectPrefab); }
	public GameObject CreateGlowEffect() { return create(glowEffectPrefab); }
	public GameObject CreateGroundShockEffect() { return create(groundShockEffectPrefab); }
	public GameObject CreateMausoleum() { return create(mausoleumPrefab); }
	public GameObject CreateSwing() { return create(swingPrefab); }
	public GameObject CreateFountain() { return create(fountainPrefab); }
	public GameObject CreateTeslaCoil() { return create(teslaCoilPrefab); }
	public GameObject CreateFlameEmitter() { return create(flameEmitterPrefab); }
	public GameObject CreateBarrelEmitter() { return create(barrelEmitterPrefab); }

	/// <summary>
	/// Any pickup but the coin; the Weapon entry is empty, as weapons have their own list.
	/// </summary>
	public GameObject CreatePickup_Random_NoCoin()
	{
		int i;
		do
		{
			i = Random.Range(0, pickupPrefabs.Length);
		}
		while (i == (int)PickupType.Coin || pickupPrefabs[i] == null);
		return create(pickupPrefabs[i]);
	}
}
