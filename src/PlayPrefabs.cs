/*
 * Builds every prefab the Play scene needs in code and hands them to the PrefabFactory, and the
 * character bodies to the player. Build first makes an inactive holder, and the private make
 * helper parents each object to it, so the prefabs stay dormant. Small builders (obstacle, pp,
 * weighted, slice, particles, gib, pickup) combine into larger ones: slices take weighted lists of
 * obstacles, weapons are pickups with a Weapon and a held model, and zombies and characters carry
 * gibs. Objects made once, such as the tree or the fence set, are shared by reference among
 * several slices.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;

/// <summary>
/// The Play scene's prefabs, as blank placeholders without art: objects carrying the game's
/// components, box colliders, layers, rigidbodies, child objects and the field values the code
/// reads. They are kept under an inactive holder, so they never run and their copies do.
/// </summary>
public static class PlayPrefabs {
	/// <summary>
	/// Set at the start of Build; every make call parents to it, so it must be set before any
	/// builder runs.
	/// </summary>
	private static Transform holder;

	/// <summary>
	/// Makes every prefab and hands them to the factory, and the character bodies to the player.
	/// </summary>
	public static void Build(PrefabFactory factory, MainPlayer player) {
		GameObject holderGO = new GameObject("Prefabs");
		// The holder is made inactive before any child is added, so no prefab's scripts wake while
		// they are being built.
		holderGO.SetActive(false);
		holder = holderGO.transform;

		// Each obstacle's layer and piercing come from the tier given to it.
		GameObject tree = obstacle("Tree", Piercing.Wood);
		GameObject bush = obstacle("Bush", Piercing.Flesh);
		GameObject rock = obstacle("Rock", Piercing.Metal);
		GameObject grave = obstacle("Grave", Piercing.Metal);
		GameObject tent = obstacle("Tent", Piercing.Flesh);
		GameObject barrel = obstacle("Barrel", Piercing.Metal);
		GameObject bin = obstacle("Bin", Piercing.Metal);
		GameObject hydrant = obstacle("Hydrant", Piercing.Metal);
		GameObject streetLight = obstacle("StreetLight", Piercing.Metal);
		GameObject bench = obstacle("Bench", Piercing.Wood);
		GameObject house = obstacle("House", Piercing.Metal);
		GameObject wall = obstacle("Wall", Piercing.Metal);
		GameObject machine = obstacle("Machine", Piercing.Metal);
		GameObject bunk = obstacle("Bunk", Piercing.Metal);
		GameObject parkedCar = obstacle("ParkedCar", Piercing.Metal);
		// Five separate fence pieces; the same array is shared by the fenced slices, the tutorial
		// and both Tesla slices.
		GameObject[] fences = {
			obstacle("Fence", Piercing.Wood), obstacle("FenceCornerLeft", Piercing.Wood),
			obstacle("FenceCornerRight", Piercing.Wood), obstacle("FenceEndLeft", Piercing.Wood),
			obstacle("FenceEndRight", Piercing.Wood)
		};
		// walls reuses the Wall obstacle as its first element; each WallCorner and WallEnd call
		// makes a separate object under the same name, and the tutorial takes the two corners at
		// indices 1 and 2.
		GameObject[] walls = { wall, obstacle("WallCorner", Piercing.Metal), obstacle("WallCorner", Piercing.Metal),
			obstacle("WallEnd", Piercing.Metal), obstacle("WallEnd", Piercing.Metal) };
		// The town and park slices get only the plain fence.
		GameObject[] oneFence = { fences[0] };
		// A single tree at weight 1, the outer list that most slices share.
		ProbabilisticPrefab[] trees = weighted(tree, 1);

		// 22 slots; each slice goes into the slot named by its SliceType, its PrefabList constant
		// or a literal index, and a later write to the same slot would replace an earlier one.
		Object[] slices = new Object[22];
		// weighted(tree, 6, bush, 3, rock, 2) gives three entries with weights 6, 3 and 2; the
		// outer list is the shared trees.
		slices[(int)SliceType.WOODS] = slice<Woods>("Woods", null, weighted(tree, 6, bush, 3, rock, 2), trees);
		slices[(int)SliceType.CAMP] = slice<Woods>("Camp", null, weighted(tent, 2, tree, 4, rock, 2), trees);
		slices[2] = slice<Poles>("GrassPoles", null, weighted(tree, 3, rock, 1), trees);
		slices[3] = slice<Graveyard>("Graveyard", null, weighted(grave, 6, tree, 1), weighted(tree, 2, grave, 1));
		slices[4] = slice<Graveyard>("GraveyardFence", fences, weighted(grave, 1), weighted(tree, 2, grave, 1));
		// Water has no inner prefabs: weighted() with no arguments gives an empty array.
		slices[(int)SliceType.WATER] = slice<Water>("Water", null, weighted(), trees);
		slices[6] = slice<Town>("TownEntrance", oneFence, weighted(bin, 1), weighted(house, 1));
		slices[PrefabList.TESLA] = tesla("Tesla", fences, walls, wall, machine);
		slices[8] = slice<Town>("GasStation", oneFence, weighted(barrel, 2, bin, 1), weighted(house, 1));
		slices[9] = slice<Town>("TownBlank", oneFence, weighted(bin, 1), weighted(house, 1));
		slices[10] = slice<Poles>("TownPoles", oneFence, weighted(bin, 1), weighted(house, 1));
		slices[11] = slice<Park>("ParkSwings", oneFence, weighted(bench, 1, tree, 1), trees);
		slices[12] = slice<Park>("Park", oneFence, weighted(bench, 1, tree, 1), trees);
		slices[13] = slice<Town>("Town", oneFence, weighted(barrel, 3, bin, 2), weighted(house, 1));
		// The hydrant is listed by hand because weighted always sets unique to false; here the
		// hydrant is unique and the bin is not.
		slices[14] = slice<Town>("Hydrant", oneFence, new ProbabilisticPrefab[] { pp(hydrant, 2, true), pp(bin, 1, false) }, weighted(house, 1));
		slices[15] = slice<Town>("StreetLights", oneFence, weighted(streetLight, 1), weighted(house, 1));
		slices[16] = slice<Park>("ParkBuffer", oneFence, weighted(bench, 1, tree, 1), trees);
		slices[PrefabList.TESLA_BLANK] = tesla("TeslaBlank", fences, walls, wall, machine);
		// The tutorial slice has its own helper, which adds its special walls and its triggers.
		slices[18] = tutorial(fences, walls, weighted(tree, 3, rock, 1), trees);
		slices[PrefabList.ROAD] = road(weighted(parkedCar, 1));
		slices[PrefabList.PRISON] = slice<Prison>("Prison", walls, weighted(bunk, 2, machine, 1), weighted(wall, 1));
		slices[PrefabList.CLEARING] = slice<Clearing>("Clearing", null, weighted(rock, 1, bush, 2), trees);
		factory.slicePrefabs = slices;

		// Logs of length 1, 2 and 3.
		factory.logPrefabs = new Object[] { log(1), log(2), log(3) };
		factory.buildingPrefabs = new Object[] {
			prop("BuildingLeft"), prop("BuildingRight"), prop("BigBuildingLeft"),
			prop("BigBuildingRight"), prop("ShopLeft"), prop("ShopRight")
		};
		// The gas station's parts are plain metal obstacles.
		factory.gasStationPrefabs = new Object[] {
			obstacle("PorchLeft", Piercing.Metal), obstacle("PorchRight", Piercing.Metal), obstacle("Pumps", Piercing.Metal),
			obstacle("RoofRight", Piercing.Metal), obstacle("RoofLeft", Piercing.Metal)
		};
		// A standing pole shocks the rows before and after it; a fallen one (to the right, to the
		// left) the three cells it lies on and theirs.
		factory.polePrefabs = new Object[] {
			pole("Pole", Vector3.zero, new Vector3(1f, 1f, 3f)),
			pole("FallenPoleRight", Vector3.right, new Vector3(3f, 1f, 3f)),
			pole("FallenPoleLeft", Vector3.left, new Vector3(3f, 1f, 3f))
		};
		// Only the burning car gets a fire child.
		factory.burningCarPrefabs = new Object[] { wreck("BurningCar", true) };
		factory.flippedCarPrefabs = new Object[] { wreck("FlippedCar", false) };

		// Indexed by PickupType: Coin 0, Weapon 1, CrossbowAmmo 2, Speed 3, Shield 4, Magnet 5.
		// The Weapon slot is null because weapon pickups come from weaponPickupPrefabs; the three
		// power-ups have a timer of 8 and gain 2 per upgrade.
		factory.pickupPrefabs = new Object[] {
			pickup("Coin", PickupType.Coin, 0f, UpgradeItemType.Pistol, 0f),
			null,
			pickup("CrossbowAmmo", PickupType.CrossbowAmmo, 0f, UpgradeItemType.Crossbow, 0f),
			pickup("Speed", PickupType.Speed, 8f, UpgradeItemType.Speed, 2f),
			pickup("Shield", PickupType.Shield, 8f, UpgradeItemType.Shield, 2f),
			pickup("Magnet", PickupType.Magnet, 8f, UpgradeItemType.Magnet, 2f)
		};
		// weapons() returns an array with one slot for each WeaponType value.
		factory.weaponPickupPrefabs = weapons();

		factory.zombiePrefab = zombie();
		factory.zombieScoreTagPrefab = scoreTag();
		factory.zombieShockEffectPrefab = shockEffect();
		// The LineFader's line has two points.
		factory.lineFaderPrefab = line<LineFader>("LineFader", 2);
		factory.lightningEffectPrefab = lightning();
		factory.glowEffectPrefab = glow();
		factory.groundShockEffectPrefab = groundShock();
		// The mausoleum and the fountain are plain metal obstacles.
		factory.mausoleumPrefab = obstacle("Mausoleum", Piercing.Metal);
		factory.swingPrefab = swing();
		factory.fountainPrefab = obstacle("Fountain", Piercing.Metal);
		factory.teslaCoilPrefab = teslaCoil();
		factory.flameEmitterPrefab = flameEmitter();
		factory.barrelEmitterPrefab = barrelEmitter();

		// Three bodies, in this order: Clown, the dog walker and Headless Horse.
		player.characterBodies = new Object[] {
			body<Character>("Clown"),
			dogWalker(),
			body<HoveringCharacter>("HeadlessHorse")
		};
	}

	////////////////////////////////////////
	///            Building blocks
	////////////////////////////////////////

	private static GameObject make(string name, params Type[] types) {
		// Every prefab and standalone part is made under the inactive holder; parts made with
		// PlayScene.Child go under their owners instead.
		return PlayScene.Make(name, holder, types);
	}

	private static GameObject prop(string name) {
		// A bare object with no components.
		return make(name);
	}

	/// <summary>
	/// A one-cell obstacle standing on its cell: wood ones on layer 10, stone and metal on 11.
	/// </summary>
	private static GameObject obstacle(string name, Piercing piercing) {
		GameObject o = make(name, typeof(Obstacle));
		// Metal uses the metal layer; Wood, Flesh and None all use the wood layer.
		o.layer = piercing == Piercing.Metal ? PlayScene.MetalLayer : PlayScene.WoodLayer;
		o.GetComponent<Obstacle>().piercing = piercing;
		// The box is 0.8 x 1 x 0.8, centred at height 0.5, so it stands from 0 to 1 on its cell
		// with 0.1 free on each side.
		PlayScene.Box(o, new Vector3(0.8f, 1f, 0.8f), new Vector3(0f, 0.5f, 0f), false);
		return o;
	}

	private static ProbabilisticPrefab pp(Object prefab, int weight, bool unique) {
		ProbabilisticPrefab p = new ProbabilisticPrefab();
		p.prefab = prefab;
		p.weight = weight;
		p.unique = unique;
		return p;
	}

	/// <summary>
	/// Prefab, weight, prefab, weight, ...
	/// </summary>
	private static ProbabilisticPrefab[] weighted(params object[] prefabsAndWeights) {
		// Pairs: an odd argument count drops the last one, and each prefab must be a
		// UnityEngine.Object and each weight a boxed int, or the casts throw.
		ProbabilisticPrefab[] list = new ProbabilisticPrefab[prefabsAndWeights.Length / 2];
		for (int i = 0; i < list.Length; i++) {
			list[i] = pp((Object)prefabsAndWeights[2 * i], (int)prefabsAndWeights[2 * i + 1], false);
		}
		return list;
	}

	private static GameObject slice<T>(string name, GameObject[] fences, ProbabilisticPrefab[] inner, ProbabilisticPrefab[] outer) where T : Slice {
		GameObject o = make(name + "Slice", typeof(T));
		T s = o.GetComponent<T>();
		// A null fences array becomes an empty one, so the slice never holds null.
		s.fencePrefabs = fences != null ? fences : new Object[0];
		s.innerPrefabs = inner;
		s.outerPrefabs = outer;
		return o;
	}

	private static GameObject tesla(string name, GameObject[] fences, GameObject[] walls, GameObject wall, GameObject machine) {
		// Tesla slices put the machine in the inner list and the wall in the outer.
		GameObject o = slice<Tesla>(name, fences, weighted(machine, 1), weighted(wall, 1));
		Tesla t = o.GetComponent<Tesla>();
		// Each Tesla slice gets its own DynamicWall, doors and roof pieces; only the fences, walls
		// and machine are shared.
		t.specialPrefabs = new Object[] { obstacle("DynamicWall", Piercing.Metal) };
		t.doors = new GameObject[] { prop("EntranceDoorLeft"), prop("EntranceDoorRight"), prop("ExitDoorLeft"), prop("ExitDoorRight") };
		t.roofPieces = new GameObject[] { prop("RoofFront"), prop("Roof"), prop("RoofBack") };
		return o;
	}

	/// <summary>
	/// The tutorial's triggers 1 to 5 show the hint of the turn or shot that their row asks for;
	/// number 5, at the last gate, clears every hint.
	/// </summary>
	private static GameObject tutorial(GameObject[] fences, GameObject[] walls, ProbabilisticPrefab[] inner, ProbabilisticPrefab[] outer) {
		GameObject o = slice<Tutorial>("Tutorial", fences, inner, outer);
		Tutorial t = o.GetComponent<Tutorial>();
		// The low wall and the crates beside the tutorial's zombies let shots pass.
		t.specialPrefabs = new Object[] { walls[1], walls[2], obstacle("LowWall", Piercing.None), obstacle("Crates", Piercing.None) };
		// Six trigger types, in order; each trigger is named after its type.
		TutorialTriggerType[] types = {
			TutorialTriggerType.Hop, TutorialTriggerType.TurnRight, TutorialTriggerType.TurnLeft,
			TutorialTriggerType.ShootLeft, TutorialTriggerType.ShootUp, TutorialTriggerType.Clear
		};
		t.triggers = new Object[types.Length];
		for (int i = 0; i < types.Length; i++) {
			GameObject trigger = make("Trigger" + types[i], typeof(TutorialTrigger));
			trigger.GetComponent<TutorialTrigger>().triggerType = types[i];
			// Each trigger is a 0.9-wide trigger box standing on its cell.
			PlayScene.Box(trigger, new Vector3(0.9f, 1f, 0.9f), new Vector3(0f, 0.5f, 0f), true);
			t.triggers[i] = trigger;
		}
		return o;
	}

	private static GameObject road(ProbabilisticPrefab[] parked) {
		// The road's outer list is empty; parked cars fill the inner list.
		GameObject o = slice<Road>("Road", null, parked, new ProbabilisticPrefab[0]);
		Road r = o.GetComponent<Road>();
		r.regularCars = new Object[] { car<RegularCar>("Sedan", false), car<RegularCar>("Van", false) };
		// Of the emergency cars, only the fire truck burns.
		r.emergencyCars = new Object[] { car<Car>("Ambulance", false), car<Car>("FireTruck", true) };
		return o;
	}

	/// <summary>
	/// A moving vehicle: a trigger as long as two cells (along its own forward, which the road
	/// turns to its way) with a kinematic Rigidbody.
	/// </summary>
	private static GameObject car<T>(string name, bool burning) where T : Car {
		GameObject o = make(name, typeof(T));
		o.GetComponent<T>().burning = burning;
		// The box is 0.8 x 1 x 1.8, almost two cells long along z.
		PlayScene.Box(o, new Vector3(0.8f, 1f, 1.8f), new Vector3(0f, 0.5f, 0f), true);
		PlayScene.Kinematic(o);
		return o;
	}

	/// <summary>
	/// A wrecked car standing over its cell and the next one to the right.
	/// </summary>
	private static GameObject wreck(string name, bool burning) {
		GameObject o = obstacle(name, Piercing.Metal);
		// A box 1.8 wide centred at x 0.5 spans x from -0.4 to 1.4: its own cell and the next one
		// to the right.
		o.GetComponent<BoxCollider>().size = new Vector3(1.8f, 1f, 0.8f);
		o.GetComponent<BoxCollider>().center = new Vector3(0.5f, 0.5f, 0f);
		if (burning) {
			// The fire sits above the middle of the two cells, at x 0.5.
			GameObject fire = PlayScene.Child(o, "Fire", new Vector3(0.5f, 1f, 0f), typeof(ParticleSystem), typeof(ParticleFix), typeof(Light), typeof(Flicker));
			fire.GetComponent<ParticleFix>().playOnAwake = true;
			fire.GetComponent<ParticleFix>().disableOnLowQuality = true;
			Flicker f = fire.GetComponent<Flicker>();
			f.flickerLight = fire.GetComponent<Light>();
			// The light flickers for 0.1 at a time, after a wait between 0.2 and 1.
			f.minCooldown = 0.2f;
			f.maxCooldown = 1f;
			f.flickerDuration = 0.1f;
		}
		return o;
	}

	private static GameObject log(int length) {
		GameObject o = make("Log" + length, typeof(Log));
		// Only x scales with length: Log3 is 3 long, 0.2 high and 0.8 deep.
		o.transform.localScale = new Vector3(length, 0.2f, 0.8f);
		return o;
	}

	/// <summary>
	/// A pole on its cell (layer 11) whose damage box (a Shocker trigger with a kinematic
	/// Rigidbody) is live while it shocks.
	/// </summary>
	private static GameObject pole(string name, Vector3 lying, Vector3 damageSize) {
		GameObject o = obstacle(name, Piercing.Metal);
		Pole p = o.AddComponent<Pole>();
		// The damage box's child is offset by lying: FallenPoleRight's sits at x 1, so its 3-wide
		// box spans x from -0.5 to 2.5; the standing pole's box is 1 wide and spans z from -1.5 to
		// 1.5.
		GameObject box = PlayScene.Child(o, "DamageBox", lying, typeof(Shocker));
		p.damageBox = PlayScene.Box(box, damageSize, new Vector3(0f, 0.5f, 0f), true);
		PlayScene.Kinematic(box);
		p.shockLight = PlayScene.Child(o, "ShockLight", Vector3.up, typeof(Light)).GetComponent<Light>();
		p.sparkParticles = particles(o, "Sparks");
		p.shockParticles = particles(o, "Shock");
		p.smokeParticles = particles(o, "Smoke");
		return o;
	}

	private static ParticleFix particles(GameObject parent, string name) {
		// Placed one unit above its parent and marked to be disabled on low quality.
		ParticleFix p = PlayScene.Child(parent, name, Vector3.up, typeof(ParticleSystem), typeof(ParticleFix)).GetComponent<ParticleFix>();
		p.disableOnLowQuality = true;
		return p;
	}

	private static GameObject pickup(string name, PickupType type, float timer, UpgradeItemType upgrade, float increasePerUpgrade) {
		// Every pickup is a 0.5 trigger cube centred at height 0.5, with a Model child.
		GameObject o = make(name, typeof(Pickup), typeof(AudioSource));
		Pickup p = o.GetComponent<Pickup>();
		p.pickupType = type;
		p.timer = timer;
		p.upgradeItemType = upgrade;
		p.increasePerUpgrade = increasePerUpgrade;
		PlayScene.Box(o, new Vector3(0.5f, 0.5f, 0.5f), new Vector3(0f, 0.5f, 0f), true);
		PlayScene.Child(o, "Model", Vector3.zero, typeof(Renderer));
		return o;
	}

	////////////////////////////////////////
	///            Weapons
	////////////////////////////////////////

	private static Object[] weapons() {
		// Eight slots, each at its WeaponType's value.
		Object[] list = new Object[8];
		list[(int)WeaponType.Pistol] = gun("Pistol", WeaponType.Pistol, 8f, 1, 0.3f, Piercing.No, 12f, 1, 4f);
		list[(int)WeaponType.M16] = gun("M16", WeaponType.M16, 10f, 1, 0.12f, Piercing.Flesh, 30f, 1, 6f);
		// The shotgun fires 5 shots at once over a 30 spread angle; the pistol and the shotgun
		// pierce nothing.
		list[(int)WeaponType.Shotgun] = gun("Shotgun", WeaponType.Shotgun, 5f, 2, 0.6f, Piercing.No, 8f, 5, 30f);
		GameObject laser = gun("Laser", WeaponType.Laser, 12f, 3, 0.5f, Piercing.Wood, 6f, 1, 0f);
		// Of the guns, only the laser gets a destruction effect.
		laser.GetComponent<InstantWeapon>().destructionEffect = DestructionEffect.Laser;
		list[(int)WeaponType.Laser] = laser;
		list[(int)WeaponType.RPG] = launcher("RPG", WeaponType.RPG, rocket(), 1f);
		list[(int)WeaponType.Chainsaw] = chainsaw();
		list[(int)WeaponType.Lightning] = lightningGun();
		list[(int)WeaponType.Crossbow] = launcher("Crossbow", WeaponType.Crossbow, bolt(), 5f);
		return list;
	}

	/// <summary>
	/// A weapon lying on the ground: a Pickup of type Weapon with its Weapon, a trigger, and the
	/// model the player holds.
	/// </summary>
	private static T weaponPickup<T>(string name, WeaponType type, float period, float ammo) where T : Weapon {
		// The UpgradeItemType is the WeaponType cast by value, so the two enums must number their
		// weapons alike.
		GameObject o = pickup(name + "Pickup", PickupType.Weapon, 0f, (UpgradeItemType)type, 2f);
		T w = o.AddComponent<T>();
		w.weaponType = type;
		w.period = period;
		w.ammo = ammo;
		// The held model is a separate prefab under the holder, not a child of the pickup; the
		// Weapon keeps it in playerWeaponObject.
		GameObject model = make(name + "Model", typeof(PlayerWeaponModel), typeof(Rigidbody), typeof(BoxCollider));
		PlayerWeaponModel m = model.GetComponent<PlayerWeaponModel>();
		m.startAsleep = true;
		// The muzzle sits half a unit forward on z.
		m.muzzleTransform = PlayScene.Child(model, "Muzzle", new Vector3(0f, 0f, 0.5f)).transform;
		m.effectParticles = new ParticleFix[] { particles(model, "Effect") };
		w.playerWeaponObject = model;
		return w;
	}

	private static GameObject gun(string name, WeaponType type, float range, int damage, float period, Piercing piercing, float ammo, int shots, float spread) {
		InstantWeapon w = weaponPickup<InstantWeapon>(name, type, period, ammo);
		w.range = range;
		w.damage = damage;
		w.piercing = piercing;
		w.concurrentShots = shots;
		w.spreadAngle = spread;
		// All guns share a tracer time, a stopping power, a pale yellow tracer that fades to
		// transparent, and the HIT sound.
		w.tracerDuration = 0.1f;
		w.stoppingPower = 1f;
		w.tracerStartColor = new Color(1f, 1f, 0.5f, 1f);
		w.tracerEndColor = new Color(1f, 1f, 0.5f, 0f);
		w.shootSoundType = SoundType.HIT;
		return w.gameObject;
	}

	private static GameObject launcher(string name, WeaponType type, GameObject projectile, float ammo) {
		// Launchers share a period of 0.5; the RPG gets 1 ammo and the crossbow 5.
		ProjectileWeapon w = weaponPickup<ProjectileWeapon>(name, type, 0.5f, ammo);
		w.projectileObject = projectile;
		w.shootSoundType = SoundType.HIT;
		return w.gameObject;
	}

	private static GameObject chainsaw() {
		MeleeWeapon w = weaponPickup<MeleeWeapon>("Chainsaw", WeaponType.Chainsaw, 0.2f, 10f);
		w.range = 1f;
		w.radius = 0.3f;
		w.damage = 3;
		w.stoppingPower = 0.5f;
		w.idleBurnRate = 0.5f;
		w.attackBurnRate = 0.25f;
		// The idle and attack sounds are two separate AudioSource children.
		w.idleAudioSource = PlayScene.Child(w.gameObject, "IdleSound", Vector3.zero, typeof(AudioSource)).GetComponent<AudioSource>();
		w.attackingAudioSource = PlayScene.Child(w.gameObject, "AttackSound", Vector3.zero, typeof(AudioSource)).GetComponent<AudioSource>();
		Pickup p = w.GetComponent<Pickup>();
		// The chainsaw pickup gives a premium bonus of 5 to the HEADLESSHORSE character.
		p.premiumBonusCharacter = CharacterType.HEADLESSHORSE;
		p.premiumBonusAmount = 5f;
		return w.gameObject;
	}

	private static GameObject lightningGun() {
		LightningWeapon w = weaponPickup<LightningWeapon>("Lightning", WeaponType.Lightning, 0.6f, 5f);
		w.range = 8f;
		w.damage = 3;
		w.destructionEffect = DestructionEffect.Electricity;
		w.stoppingPower = 0.5f;
		w.tracerDuration = 0.2f;
		w.tracerStartColor = new Color(0.6f, 0.8f, 1f, 1f);
		w.tracerEndColor = new Color(0.6f, 0.8f, 1f, 0f);
		w.shootSoundType = SoundType.HIT;
		// The lightning allows up to 6 arcs, each up to 3 long, 0.1 apart.
		w.maxArcs = 6;
		w.maxArcLength = 3f;
		w.maxArcArea = 3f;
		w.arcDelay = 0.1f;
		return w.gameObject;
	}

	/// <summary>
	/// A solid shot on the projectile layer, flying for three seconds.
	/// </summary>
	private static T projectile<T>(string name, float speed, Vector3 size) where T : Projectile {
		GameObject o = make(name, typeof(T));
		// The projectile layer replaces the default layer that make leaves.
		o.layer = PlayScene.ProjectileLayer;
		T p = o.GetComponent<T>();
		p.speed = speed;
		// A solid box centred on the origin.
		PlayScene.Box(o, size, Vector3.zero, false);
		return p;
	}

	/// <summary>
	/// The RPG's rocket, with a non-kinematic Rigidbody so that it meets zombies and obstacles, and
	/// explodes.
	/// </summary>
	private static GameObject rocket() {
		Projectile p = projectile<Projectile>("Rocket", 10f, new Vector3(0.2f, 0.2f, 0.4f));
		p.explosionObject = explosion();
		// Only the rocket gets a Rigidbody, with gravity off; the bolt gets none.
		p.gameObject.AddComponent<Rigidbody>().useGravity = false;
		return p.gameObject;
	}

	/// <summary>
	/// A blast three cells wide that kills what it reaches.
	/// </summary>
	private static GameObject explosion() {
		GameObject o = make("Explosion", typeof(Explosion), typeof(Light));
		Explosion e = o.GetComponent<Explosion>();
		e.duration = 0.5f;
		e.weaponType = WeaponType.RPG;
		// A 3 x 2 x 3 trigger centred on the blast point, with a kinematic Rigidbody.
		PlayScene.Box(o, new Vector3(3f, 2f, 3f), Vector3.zero, true);
		PlayScene.Kinematic(o);
		return o;
	}

	private static GameObject bolt() {
		CrossbowBolt b = projectile<CrossbowBolt>("Bolt", 15f, new Vector3(0.1f, 0.1f, 0.5f));
		// The trail is a child at the bolt's origin.
		PlayScene.Child(b.gameObject, "Trail", Vector3.zero, typeof(TrailRenderer));
		return b.gameObject;
	}

	////////////////////////////////////////
	///            Zombies and effects
	////////////////////////////////////////

	/// <summary>
	/// A gib that sleeps until it flies: a Rigidbody, a collider and a Burner and Melter with their
	/// effects.
	/// </summary>
	private static Gibs gib(GameObject parent, string name, Vector3 position) {
		// Each gib is a child of its owner at the given offset.
		GameObject o = PlayScene.Child(parent, name, position, typeof(Gibs), typeof(Rigidbody), typeof(Burner), typeof(Melter));
		Gibs g = o.GetComponent<Gibs>();
		g.startAsleep = true;
		PlayScene.Box(o, new Vector3(0.3f, 0.3f, 0.3f), Vector3.zero, false);
		o.GetComponent<Burner>().particles = new ParticleFix[] { particles(o, "Fire") };
		o.GetComponent<Melter>().particles = new ParticleFix[] { particles(o, "Melt") };
		return g;
	}

	/// <summary>
	/// On the enemy layer 9, its collider solid so that hazards' triggers and shots find it; arms,
	/// body and head are sleeping gibs.
	/// </summary>
	private static GameObject zombie() {
		GameObject o = make("Zombie", typeof(Zombie), typeof(Animation));
		o.layer = PlayScene.EnemyLayer;
		Zombie z = o.GetComponent<Zombie>();
		PlayScene.Box(o, new Vector3(0.6f, 1.4f, 0.6f), new Vector3(0f, 0.7f, 0f), false);
		Animation anim = o.GetComponent<Animation>();
		// An empty clip is registered under the name EatAnimation.
		anim.AddClip(new AnimationClip(), "EatAnimation");
		z.anim = anim;
		z.leftArm = gib(o, "LeftArm", new Vector3(-0.35f, 0.9f, 0f));
		z.rightArm = gib(o, "RightArm", new Vector3(0.35f, 0.9f, 0f));
		// The body gib is only a child; no field of Zombie holds it.
		gib(o, "Body", new Vector3(0f, 0.6f, 0f));
		// Of the head, only its Transform is kept.
		z.headTransform = gib(o, "Head", new Vector3(0f, 1.3f, 0f)).transform;
		return o;
	}

	private static GameObject scoreTag() {
		GameObject o = make("ZombieScoreTag", typeof(ZombieScoreTag), typeof(LineRenderer));
		ZombieScoreTag t = o.GetComponent<ZombieScoreTag>();
		// Labels are stacked above the zombie: the tag end at 1.8, the score at 2, the avatar at
		// 2.15 and 0.5 to the left, the name at 2.3.
		t.scoreTextMesh = PlayScene.Child(o, "Score", new Vector3(0f, 2f, 0f), typeof(TextMesh)).GetComponent<TextMesh>();
		t.nameTextMesh = PlayScene.Child(o, "Name", new Vector3(0f, 2.3f, 0f), typeof(TextMesh)).GetComponent<TextMesh>();
		t.avatarQuad = PlayScene.Child(o, "Avatar", new Vector3(-0.5f, 2.15f, 0f), typeof(Renderer));
		t.tagEndTransform = PlayScene.Child(o, "TagEnd", new Vector3(0f, 1.8f, 0f)).transform;
		return o;
	}

	private static GameObject shockEffect() {
		GameObject o = make("ZombieShockEffect", typeof(ZombieShockEffect));
		ZombieShockEffect e = o.GetComponent<ZombieShockEffect>();
		e.effectTime = 1f;
		e.flickerTime = 0.1f;
		e.smokeParticles = particles(o, "Smoke");
		e.ashParticles = particles(o, "Ash");
		e.shockParticles = particles(o, "Shock");
		e.body = PlayScene.Child(o, "Body", Vector3.zero, typeof(Renderer));
		e.skeleton = PlayScene.Child(o, "Skeleton", Vector3.zero, typeof(Renderer));
		return o;
	}

	private static GameObject line<T>(string name, int points) where T : Component {
		GameObject o = make(name, typeof(T), typeof(LineRenderer));
		// The vertex count is fixed when the prefab is made.
		o.GetComponent<LineRenderer>().SetVertexCount(points);
		return o;
	}

	private static GameObject lightning() {
		// The lightning line has 12 points.
		GameObject o = line<LightningEffect>("LightningEffect", 12);
		LightningEffect l = o.GetComponent<LightningEffect>();
		l.perturbPeriod = 0.05f;
		l.perturbAmount = 0.1f;
		return o;
	}

	private static GameObject glow() {
		return make("GlowEffect", typeof(GlowEffect));
	}

	/// <summary>
	/// A cell-sized Shocker trigger with a kinematic Rigidbody.
	/// </summary>
	private static GameObject groundShock() {
		GameObject o = make("GroundShockEffect", typeof(GroundShockEffect), typeof(Shocker));
		o.GetComponent<GroundShockEffect>().shockParticles = particles(o, "Shock");
		// A 0.9 x 1 x 0.9 trigger standing on its cell.
		PlayScene.Box(o, new Vector3(0.9f, 1f, 0.9f), new Vector3(0f, 0.5f, 0f), true);
		PlayScene.Kinematic(o);
		return o;
	}

	private static GameObject swing() {
		GameObject o = obstacle("Swing", Piercing.Wood);
		o.AddComponent<SwingCreaker>();
		return o;
	}

	private static GameObject teslaCoil() {
		GameObject o = obstacle("TeslaCoil", Piercing.Metal);
		TeslaCoil c = o.AddComponent<TeslaCoil>();
		// The emitter and both sparks sit at (0.5, 3, 0).
		c.emitter = PlayScene.Child(o, "Emitter", new Vector3(0.5f, 3f, 0f)).transform;
		c.startColor = new Color(0.6f, 0.8f, 1f, 1f);
		// The end colour is the start colour at half alpha.
		c.endColor = new Color(0.6f, 0.8f, 1f, 0.5f);
		c.sparks = new ParticleSystem[] {
			PlayScene.Child(o, "Spark1", new Vector3(0.5f, 3f, 0f), typeof(ParticleSystem)).GetComponent<ParticleSystem>(),
			PlayScene.Child(o, "Spark2", new Vector3(0.5f, 3f, 0f), typeof(ParticleSystem)).GetComponent<ParticleSystem>()
		};
		return o;
	}

	private static GameObject flameEmitter() {
		GameObject o = make("FlameEmitter", typeof(FlameEmitter), typeof(AudioSource));
		// The flame is its own prefab under the holder, referenced by the emitter.
		GameObject flame = make("Flame", typeof(Flame));
		flame.GetComponent<Flame>().particles = particles(flame, "Fire");
		PlayScene.Box(flame, new Vector3(0.8f, 1f, 0.8f), new Vector3(0f, 0.5f, 0f), true);
		PlayScene.Kinematic(flame);
		o.GetComponent<FlameEmitter>().flameObject = flame;
		return o;
	}

	private static GameObject barrelEmitter() {
		GameObject o = make("BarrelEmitter", typeof(BarrelEmitter), typeof(AudioSource));
		// The rolling barrel carries Car alongside RollingBarrel, with a 0.8 trigger cube and a
		// kinematic Rigidbody.
		GameObject barrel = make("RollingBarrel", typeof(Car), typeof(RollingBarrel));
		PlayScene.Box(barrel, new Vector3(0.8f, 0.8f, 0.8f), new Vector3(0f, 0.4f, 0f), true);
		PlayScene.Kinematic(barrel);
		o.GetComponent<BarrelEmitter>().barrelObject = barrel;
		return o;
	}

	////////////////////////////////////////
	///            Character bodies
	////////////////////////////////////////

	private static GameObject body<T>(string name) where T : Character {
		// Each body's Character gets its Animation, and four gibs are placed with the zombie's
		// head and arm offsets.
		GameObject o = make(name, typeof(T), typeof(Animation));
		o.GetComponent<T>().anim = o.GetComponent<Animation>();
		gib(o, "Head", new Vector3(0f, 1.3f, 0f));
		gib(o, "Torso", new Vector3(0f, 0.8f, 0f));
		gib(o, "LeftArm", new Vector3(-0.35f, 0.9f, 0f));
		gib(o, "RightArm", new Vector3(0.35f, 0.9f, 0f));
		return o;
	}

	/// <summary>
	/// The MONEY character walks a dog on a lead.
	/// </summary>
	private static GameObject dogWalker() {
		GameObject o = body<DogWalker>("MoneyMan");
		// The walker gets a LineRenderer beside the dog child.
		o.AddComponent<LineRenderer>();
		// The dog stands at (0.6, 0, 0.4) with a Rigidbody and a SpringJoint, and its Poo
		// particles are its own child.
		GameObject dog = PlayScene.Child(o, "Dog", new Vector3(0.6f, 0f, 0.4f), typeof(Dog), typeof(Rigidbody), typeof(SpringJoint), typeof(AudioSource));
		dog.GetComponent<Dog>().pooParticles = PlayScene.Child(dog, "Poo", Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		o.GetComponent<DogWalker>().dog = dog.GetComponent<Dog>();
		return o;
	}
}
