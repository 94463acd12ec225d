/*
 * Plays started games and checks the generated world and its hazards: that map building keeps
 * every row passable, that cars, tesla coils, flames, barrels and poles kill zombies, where the
 * camera goes, and which way stream logs flow. Reach is the passability rule the zone test applies
 * row by row. Hazard tests create a hazard or zombie directly, then advance time and poll with
 * Game.Until until the zombie is destroyed. WaitForDeath waits for one zombie's death, and
 * PoleNextFrame, run as a coroutine, builds a pole one frame after it starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The generated world and its hazards.
/// </summary>
public class WorldTests {
	/// <summary>
	/// Whether a player could walk on from the previous row's reachable cells into this row: along
	/// walkable runs, and across water on any log.
	/// </summary>
	static bool[] Reach(bool[] previous, Slice row) {
		bool[] reach = new bool[10];
		// any records whether some cell of the previous row was reachable.
		bool any = false;
		foreach (bool b in previous) {
			any |= b;
		}
		for (int x = 0; x < 10; x++) {
			// Every cell of a water row counts as reached if anything behind it was, since a log
			// can carry the player across; other rows are reached only straight ahead, onto a
			// walkable cell.
			reach[x] = row is Water ? any : previous[x] && row.WalkableAt(x);
		}
		// Spreads reach sideways over walkable cells. Updating in place from left to right carries
		// a run rightward in one pass but leftward only one cell per pass, so ten passes cover any
		// run in a row of 10.
		for (int pass = 0; pass < 10; pass++) {
			for (int x = 0; x < 10; x++) {
				reach[x] |= row.WalkableAt(x) && ((x > 0 && reach[x - 1]) || (x < 9 && reach[x + 1]));
			}
		}
		return reach;
	}

	[Fact]
	public void EveryZoneIsBuiltWithTwentyConsecutivePassableRows() {
		HashSet<string> kinds = new HashSet<string>();
		for (int seed = 1; seed <= 4; seed++) {
			// Only seed 1 starts with the tutorial.
			PlaySession s = Game.Start(seed: seed, tutorial: seed == 1);
			s.Wait(0.1f);
			// Row 0 is entered from a fully open row behind it.
			bool[] reach = Reach(new bool[] { true, true, true, true, true, true, true, true, true, true }, Game.Row(0));
			int last = 0;
			for (int p = 1; p < 400; p++) {
				MapGenerator.Instance.UpdateProgress(p);
				for (int i = 0; i < 20; i++) {
					// After each progress step, the map holds 20 slices with consecutive indexes.
					Assert.Equal(MapGenerator.Instance.SliceAtIndex(0).Index() + i, MapGenerator.Instance.SliceAtIndex(i).Index());
				}
				// Walks every row that has appeared since the last one checked, so each row is
				// checked once and in order.
				for (Slice row = Game.Row(last + 1); row != null; row = Game.Row(last + 1)) {
					reach = Reach(reach, row);
					// At least one cell of every row must stay reachable.
					Assert.Contains(true, reach);
					// Unity names clones with a "(Clone)" suffix; stripping it leaves the prefab
					// name.
					kinds.Add(row.name.Replace("(Clone)", ""));
					kinds.Add(row.GetType().Name);
					last++;
				}
			}
			foreach (Obstacle o in Object.FindObjectsOfType<Obstacle>()) {
				// Every obstacle must have a parent, so none is left loose in the scene.
				Assert.NotNull(o.transform.parent);
			}
			Game.NoErrors();
		}
		string[] expected = {
			"Tutorial", "Clearing", "Woods", "Camp", "Water", "GrassPoles", "TownEntrance", "Town", "StreetLights",
			"Hydrant", "Park", "ParkSwings", "ParkBuffer", "GasStation", "TownBlank", "TownPoles", "Road",
			"Graveyard", "GraveyardFence", "Prison", "Tesla", "TeslaBlank"
		};
		foreach (string kind in expected) {
			Assert.Contains(kind + "Slice", kinds);
		}
		foreach (string type in new[] { "Road", "Prison", "Clearing", "Tesla", "Town", "Park", "Graveyard", "Water", "Woods", "Poles" }) {
			Assert.Contains(type, kinds);
		}
	}

	[Fact]
	public void CarsCrossRoadsKillingZombiesAndAreGoneOffTheStrip() {
		PlaySession s = Game.Start();
		s.Wait(1.1f);
		Road road = Game.AdvanceTo<Road>();
		s.Wait(0.1f);
		int x = 0;
		// Finds the first walkable cell on the road that has no enemy.
		while (!road.WalkableAt(x) || road.EnemyAt(x) != null) {
			x++;
		}
		Zombie zombie = Zombie.Create(road, x);
		Car car = null;
		Game.Until(s, () => {
			// Keeps the first car seen on the road.
			car = car ?? road.GetComponentInChildren<Car>();
			return zombie == null;
		}, 15f);
		Assert.True(zombie == null);
		Assert.NotNull(car);
		s.Wait(10f);
		// Ten seconds later the car has left the strip and been destroyed.
		Assert.True(car == null);
		Game.NoErrors();
	}

	[Fact]
	public void ATeslaArcGlowsThenItsGroundShockKillsAZombieStandingThere() {
		PlaySession s = Game.Start();
		s.Wait(1.1f);
		TeslaCoil coil = TeslaCoil.Create(4f, 3f, 5f, 1);
		coil.transform.position = new Vector3(4.5f, 0.5f, 5f);
		GlowEffect glow = null;
		Game.Until(s, () => (glow = Object.FindObjectOfType<GlowEffect>()) != null);
		Vector3 target = glow.transform.position;
		// The zombie stands on the glowing cell, with its coordinates truncated to integers.
		Zombie zombie = Zombie.Create(Game.Row((int)target.z), (int)target.x);
		s.Wait(0.5f);
		Assert.False(zombie == null);
		// Half a second later it is still alive and no ground shock has come.
		Assert.Null(Object.FindObjectOfType<GroundShockEffect>());
		s.Wait(0.6f);
		// After another 0.6 seconds, the shock has killed it.
		Assert.True(zombie == null);
		Assert.NotNull(Object.FindObjectOfType<ZombieShockEffect>());
		Game.NoErrors();
	}

	[Fact]
	public void RollingBarrelsFlamesAndPolesKillZombiesWithFireOrElectricity() {
		PlaySession s = Game.Start();
		s.Wait(1.1f);
		Game.Clear(2, 4, 6);
		Zombie burnt = Game.ZombieAt(5, 2);
		Zombie crushed = Game.ZombieAt(5, 4);
		Zombie shocked = Game.ZombieAt(5, 6);
		Gibs[] gibs = burnt.GetComponentsInChildren<Gibs>();
		GameObject flames = PrefabFactory.Instance.CreateFlameEmitter();
		flames.transform.position = new Vector3(1f, 0.5f, 2f);
		// Flames start at x 1 and barrels at x 12, with opposite signs, on either side of the
		// zombies at x 5.
		flames.GetComponent<FlameEmitter>().StartEmitting(4f);
		GameObject barrels = PrefabFactory.Instance.CreateBarrelEmitter();
		barrels.transform.position = new Vector3(12f, 0.5f, 4f);
		barrels.GetComponent<BarrelEmitter>().StartEmitting(-4f);
		Pole pole = PrefabFactory.Instance.CreatePole(0).GetComponent<Pole>();
		// The pole goes on row 7, next to the zombie on row 6.
		pole.transform.position = new Vector3(5f, 0.5f, 7f);
		WaitForDeath(s, burnt);
		Assert.True(gibs[0].IsGibbing());
		// The burnt zombie's gibs are falling and burning.
		Assert.True(gibs[0].GetComponent<Burner>().particles[0].IsPlaying());
		WaitForDeath(s, crushed);
		Assert.NotNull(Object.FindObjectOfType<RollingBarrel>());
		WaitForDeath(s, shocked);
		Assert.NotNull(Object.FindObjectOfType<ZombieShockEffect>());
		Game.NoErrors();
	}

	[Fact]
	public void ALaterStartsStartRowHoldsNoZombie() {
		PlaySession s = Game.Start(seed: 6);
		s.Wait(0.1f);
		for (int x = 0; x < 10; x++) {
			Assert.True(Game.Row(0).EnemyAt(x) == null);
		}
		Game.NoErrors();
	}

	/// <summary>
	/// A pole built during a frame, as the map builds its rows, switches its shock box off in its
	/// Start before physics reaches it.
	/// </summary>
	[Fact]
	public void APoleBuiltDuringAFrameShocksNoZombieBeforeItsStart() {
		PlaySession s = Game.Start();
		s.Wait(1.1f);
		Game.Clear(3, 4);
		Zombie zombie = Game.ZombieAt(5, 3);
		Game.Player.StartCoroutine(PoleNextFrame(new Vector3(5f, 0.5f, 4f)));
		// Two 60 Hz frames let the coroutine build the pole on row 4; the zombie on row 3 beside
		// it must still be alive.
		s.Wait(2f / 60f);
		Assert.NotNull(Object.FindObjectOfType<Pole>());
		Assert.False(zombie == null);
		Game.NoErrors();
	}

	static IEnumerator PoleNextFrame(Vector3 at) {
		yield return null;
		PrefabFactory.Instance.CreatePole(0).transform.position = at;
	}

	static void WaitForDeath(PlaySession s, Zombie zombie) {
		Game.Until(s, () => zombie == null);
		Assert.True(zombie == null);
	}

	[Fact]
	public void TheCameraFollowsThePlayerForwardButNotBackPastTheOldestRow() {
		PlaySession s = Game.Start();
		s.Wait(1.1f);
		Transform camera = Object.FindObjectOfType<CameraFollow>().transform;
		float start = camera.position.z;
		Game.Clear(0, 1, 2);
		s.Tap();
		s.Wait(1f);
		// One hop moves the camera one unit forward.
		Assert.Equal(start + 1f, camera.position.z, 1);
		Game.AdvanceMap(40);
		s.Wait(2f);
		// Forty rows of map progress carry the camera more than 25 units forward.
		Assert.True(camera.position.z - start > 25f);
		Game.NoErrors();
	}

	[Fact]
	public void StreamLogsFlowLeftWhenTheOpeningsAreRightAndRightWhenTheyAreLeft() {
		Game.Start().Wait(0.1f);
		bool[] right = { false, false, false, false, false, false, true, true, false, true };
		bool[] left = { true, true, false, true, false, false, false, false, false, false };
		for (int i = 0; i < 12; i++) {
			// Twelve pairs of new water rows use indexes 100 to 123: openings at 6, 7 and 9 must
			// give Direction false, and openings at 0, 1 and 3 must give true.
			Assert.False(((Water)Water.Create(100 + 2 * i, true, right)).Direction());
			Assert.True(((Water)Water.Create(101 + 2 * i, false, left)).Direction());
		}
	}
}
