using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The game's one scene, "Play", built in code as the editor would have saved it: every object of
/// the scene with the game's components wired to each other as the Inspector would, the menus and
/// gameplay UI (PlayMenus) and the prefabs (PlayPrefabs).
/// </summary>
public static class PlayScene {
	public const int PlayerLayer = 8;
	public const int EnemyLayer = 9;
	public const int WoodLayer = 10;
	public const int MetalLayer = 11;
	public const int ProjectileLayer = 13;

	/// <summary>
	/// The game's launch: its scene is registered and the session counted.
	/// </summary>
	public static void Register() {
		GameData.StartSession();
		Host.RegisterScene("Play", Build);
	}

	private static void Build() {
		// Project settings: shots pass through the player, pickups, cars and other default-layer
		// objects.
		Physics.IgnoreLayerCollision(ProjectileLayer, 0, true);
		Physics.IgnoreLayerCollision(ProjectileLayer, PlayerLayer, true);

		Make("EventSystem", null, typeof(EventSystem));
		Make("MapGenerator", null, typeof(MapGenerator));
		PrefabFactory factory = Make("PrefabFactory", null, typeof(PrefabFactory)).GetComponent<PrefabFactory>();
		if (GameServiceManager.Instance == null) {
			Make("GameServiceManager", null, typeof(GameServiceManager));
		}
		Make("UnityAnalytics", null, typeof(UnityAnalyticsWiz)).GetComponent<UnityAnalyticsWiz>().projID = "play-project";
		Make("RecordingManager", null, typeof(RecordingManager));
		GameObject sounds = Make("SoundsManager", null, typeof(AudioSource), typeof(SoundsManager));
		for (int i = 0; i < Enum.GetValues(typeof(SoundType)).Length; i++) {
			sounds.GetComponent<SoundsManager>().sounds[i] = new AudioClip();
		}
		Make("Sun", null, typeof(Light), typeof(ShadowDisabler));
		// Scenery that only the high quality mode keeps, and its cheap stand-in for the low one.
		Make("Fog", null, typeof(DeleteInLowQualityMode));
		Make("FlatBackdrop", null, typeof(DeleteInHighQualityMode));

		MainPlayer player = makePlayer();
		GameObject gameCamera = Make("GameCamera", null, typeof(Camera), typeof(GameCamera), typeof(CameraFollow));
		gameCamera.transform.position = new Vector3(4.5f, 10f, -6f);
		gameCamera.transform.rotation = Quaternion.Euler(55f, 0f, 0f);
		GameObject deathCamera = Make("DeathCamera", null, typeof(Camera), typeof(DeathCamera));
		// Behind the player's start cell, which the camera keeps as its offset.
		deathCamera.transform.position = new Vector3(5f, 3.5f, -3f);
		deathCamera.GetComponent<Camera>().targetTexture = new RenderTexture(256, 256, 16);
		deathCamera.GetComponent<DeathCamera>().target = player.transform;

		AdsManager ads = Make("AdsManager", null, typeof(AdsManager)).GetComponent<AdsManager>();
		GameController gc = Make("GameController", null, typeof(GameController)).GetComponent<GameController>();
		player.gameController = gc;
		PlayMenus.Build(gc, ads, player);
		PlayPrefabs.Build(factory, player);
	}

	/// <summary>
	/// The player on layer 8: a trigger with a kinematic Rigidbody, so that hazards, zombies and
	/// pickups meet it; its hand holds weapons and its magnet is off until a magnet pickup.
	/// </summary>
	private static MainPlayer makePlayer() {
		GameObject o = Make("Player", null, typeof(MainPlayer));
		o.layer = PlayerLayer;
		Box(o, new Vector3(0.6f, 1.2f, 0.6f), new Vector3(0f, 0.6f, 0f), true);
		Kinematic(o);
		MainPlayer p = o.GetComponent<MainPlayer>();
		p.hand = Child(o, "Hand", new Vector3(0.3f, 0.6f, 0.2f)).transform;
		GameObject magnet = Child(o, "Magnet", Vector3.zero, typeof(Magnet));
		magnet.layer = PlayerLayer;
		Box(magnet, new Vector3(12f, 2f, 12f), Vector3.zero, true);
		p.magnet = magnet.GetComponent<Magnet>();
		return p;
	}

	////////////////////////////////////////
	///            Building blocks
	////////////////////////////////////////

	public static GameObject Make(string name, Transform parent, params Type[] types) {
		GameObject o = new GameObject(name, types);
		if (parent != null) {
			o.transform.SetParent(parent, false);
		}
		return o;
	}

	public static GameObject Child(GameObject parent, string name, Vector3 localPosition, params Type[] types) {
		GameObject o = Make(name, parent.transform, types);
		o.transform.localPosition = localPosition;
		return o;
	}

	public static BoxCollider Box(GameObject o, Vector3 size, Vector3 center, bool trigger) {
		BoxCollider box = o.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
		box.isTrigger = trigger;
		return box;
	}

	public static Rigidbody Kinematic(GameObject o) {
		Rigidbody body = o.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		return body;
	}
}
