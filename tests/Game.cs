using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Starts the game as play does and reaches into its scene the way the tests need.
/// </summary>
static class Game {
	/// <summary>
	/// A launched game before its first frame, past the tutorial unless asked for it.
	/// </summary>
	public static PlaySession Start(int seed = 1, bool tutorial = false, string prefs = null, string scores = null) {
		PlaySession s = new PlaySession(seed, prefs, scores);
		if (!tutorial) {
			GameData.hasDoneTutorial = 1;
		}
		return s;
	}

	public static string TempFile(params string[] lines) {
		string path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		File.WriteAllLines(path, lines);
		return path;
	}

	public static MainPlayer Player { get { return MainPlayer.Instance; } }

	public static Slice Row(int z) {
		return MapGenerator.Instance.SliceAt(z);
	}

	public static GameObject Active(string name) {
		return GameObject.Find(name);
	}

	/// <summary>
	/// Advances the map as the player's progress would, until a row ahead is of kind T; the player
	/// stays where it is.
	/// </summary>
	public static T AdvanceTo<T>(int progress = 1) where T : Slice {
		for (int p = progress; p < progress + 1000; p++) {
			for (int i = 10; i < 20; i++) {
				T row = MapGenerator.Instance.SliceAtIndex(i) as T;
				if (row != null) {
					return row;
				}
			}
			MapGenerator.Instance.UpdateProgress(p);
		}
		throw new InvalidOperationException("no " + typeof(T).Name + " row");
	}

	/// <summary>
	/// Advances the map as far as the player reaching row progress would.
	/// </summary>
	public static void AdvanceMap(int progress) {
		for (int p = 1; p <= progress; p++) {
			MapGenerator.Instance.UpdateProgress(p);
		}
	}

	/// <summary>
	/// Moves the player to cell (x, z), as a log carries it.
	/// </summary>
	public static void Teleport(float x, int z) {
		Vector3 to = new Vector3(x, Row(z).SurfaceHeight(), z);
		Player.Shift(to - Player.GroundPosition());
	}

	/// <summary>
	/// Makes every cell of these rows walkable, and takes their obstacles and zombies away at the
	/// end of the frame.
	/// </summary>
	public static void Clear(params int[] rows) {
		foreach (int z in rows) {
			for (int x = 0; x < 10; x++) {
				Row(z).SetWalkability(x, true);
				Enemy e = Row(z).EnemyAt(x);
				if (e != null) {
					Object.Destroy(e.gameObject);
				}
			}
			foreach (Obstacle o in Row(z).GetComponentsInChildren<Obstacle>()) {
				float x = o.transform.position.x;
				if (x > -0.5f && x < 9.5f) {
					Object.Destroy(o.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// A new zombie on cell (x, z), as a slice places one.
	/// </summary>
	public static Zombie ZombieAt(int x, int z) {
		Slice row = Row(z);
		Assert.True(row.WalkableAt(x), "cell " + x + "," + z + " is blocked");
		return Zombie.Create(row, x);
	}

	/// <summary>
	/// Drops a pickup made by the scene's factory on the player's cell.
	/// </summary>
	public static Pickup GivePickup(GameObject pickup) {
		pickup.transform.position = Player.GroundPosition();
		return pickup.GetComponent<Pickup>();
	}

	/// <summary>
	/// Runs frames until done holds, for at most that many seconds.
	/// </summary>
	public static void Until(PlaySession s, Func<bool> done, float seconds = 10f) {
		for (int i = 0; i < seconds * 60f && !done(); i++) {
			s.Wait(1f / 60f);
		}
	}

	public static void NoErrors() {
		Assert.Equal(0, Host.ErrorCount);
	}
}
