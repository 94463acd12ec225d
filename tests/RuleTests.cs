/*
 * Tests the game's rules on bare components with no running game: how a Slice chooses and spreads
 * the open cells of a 10-cell row, how slices and logs hand out cells, obstacle piercing, zombie
 * damage, weighted random choice and the starting unlocks. Each test calls Host.Boot with a fixed
 * seed first, and the seeded tests loop over many seeds, so a rule must hold for each of them. The
 * helpers build rows as bool arrays: Open marks the given cells, OpenCells lists the marked ones,
 * and Row prints a row as T and dot characters for failure messages.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests {
	/// <summary>
	/// Creates a fresh slice on its own GameObject, with no map around it.
	/// </summary>
	static Slice NewSlice() {
		return new GameObject("Slice").AddComponent<Slice>();
	}

	static bool[] Open(params int[] cells) {
		// A row always has 10 cells; passing a cell outside 0..9 throws.
		bool[] row = new bool[10];
		foreach (int c in cells) {
			row[c] = true;
		}
		return row;
	}

	static List<int> OpenCells(bool[] row) {
		List<int> cells = new List<int>();
		for (int i = 0; i < row.Length; i++) {
			if (row[i]) {
				cells.Add(i);
			}
		}
		return cells;
	}

	static string Row(bool[] row) {
		char[] cs = new char[row.Length];
		for (int i = 0; i < row.Length; i++) {
			cs[i] = row[i] ? 'T' : '.';
		}
		return new string(cs);
	}


	[Fact]
	public void SetTraversabilityKeepsAnOpeningInEveryPreviousRegion() {
		for (int seed = 1; seed <= 30; seed++) {
			// Rebooting with each seed makes the picks differ between iterations, yet repeat for
			// any given seed.
			Host.Boot(seed, null);
			Slice slice = NewSlice();
			// The previous row has two open regions, cells 1..2 and 6..8. At least three cells
			// must open, each region must keep at least one, and nothing may open outside them.
			slice.SetTraversability(Open(1, 2, 6, 7, 8));
			List<int> open = OpenCells(slice.Traversability());
			Assert.True(open.Count >= 3, "seed " + seed + ": " + open.Count + " open");
			Assert.Contains(open, c => c >= 1 && c <= 2);
			Assert.Contains(open, c => c >= 6 && c <= 8);
			Assert.All(open, c => Assert.True((c >= 1 && c <= 2) || (c >= 6 && c <= 8), "seed " + seed + ": cell " + c + " outside the regions"));

			Slice single = NewSlice();
			// With only one open cell behind, the row keeps exactly that cell.
			single.SetTraversability(Open(4));
			Assert.Equal(new List<int> { 4 }, OpenCells(single.Traversability()));
		}
	}

	[Fact]
	public void ComputeTraversabilitySpreadsAlongWalkableRunsAndStopsAtWalls() {
		Host.Boot(3, null);
		// A single opening at 4 spreads over the run 3..6 between the walls at 2 and 7.
		Slice slice = NewSlice();
		slice.SetTraversability(Open(4));
		slice.SetWalkability(2, false);
		slice.SetWalkability(7, false);
		slice.ComputeTraversability();
		Assert.Equal("...TTTT...", Row(slice.Traversability()));

		for (int seed = 1; seed <= 20; seed++) {
			Host.Boot(seed, null);
			// Previous row fully open: three cells are picked, and the others carry forward where
			// walkable here. An unpicked cell walled off from every pick is reached only that way,
			// and the walls around it, open before, are not carried.
			Slice carry = NewSlice();
			carry.SetTraversability(Open(0, 1, 2, 3, 4, 5, 6, 7, 8, 9));
			bool[] picked = carry.Traversability();
			int lone = -1;
			// Finds the first unpicked cell whose neighbours are also unpicked, or lie past the
			// row's edge. With picks at 1, 4 and 8, cells 0, 2, 3 and 5 each touch a pick, so lone
			// is 6, walls go at 5 and 7, and the expected row is TTTTT.T.TT.
			for (int i = 0; i < 10 && lone < 0; i++) {
				if (!picked[i] && (i == 0 || !picked[i - 1]) && (i == 9 || !picked[i + 1])) {
					lone = i;
				}
			}
			Assert.True(lone >= 0, "seed " + seed + ": no unpicked cell between unpicked ones in " + Row(picked));
			bool[] expected = Open(0, 1, 2, 3, 4, 5, 6, 7, 8, 9);
			foreach (int w in new[] { lone - 1, lone + 1 }) {
				if (w >= 0 && w <= 9) {
					carry.SetWalkability(w, false);
					expected[w] = false;
				}
			}
			carry.ComputeTraversability();
			Assert.Equal(Row(expected), Row(carry.Traversability()));
		}
	}

	[Fact]
	public void SliceClaimsEachFreeWalkableCellOnceUntilUnclaimed() {
		Host.Boot(1, null);
		Slice slice = NewSlice();
		slice.SetWalkability(3, false);
		for (int i = 0; i < 10; i++) {
			if (i == 3) {
				// The walled cell can never be claimed.
				Assert.False(slice.Claim(i));
				continue;
			}
			Assert.True(slice.Claim(i), "first claim of " + i);
			Assert.False(slice.Claim(i), "second claim of " + i);
		}
		// Indexes outside the row are refused with false rather than throwing.
		Assert.False(slice.Claim(-1));
		Assert.False(slice.Claim(10));
		slice.Unclaim(5);
		Assert.True(slice.Claim(5));
		// Unclaiming 5 frees only 5; cell 6 stays claimed.
		Assert.False(slice.Claim(6));
	}

	[Fact]
	public void LogMapsPositionsToCellsAndClaimsEachCellOnce() {
		Host.Boot(1, null);
		GameObject holder = new GameObject("Prefabs");
		// The holder is inactive, so the prefab logs under it run no Awake or Update.
		holder.SetActive(false);
		Object[] logs = new Object[3];
		for (int i = 0; i < 3; i++) {
			GameObject prefab = new GameObject("Log" + (i + 1));
			prefab.transform.parent = holder.transform;
			prefab.AddComponent<Log>();
			logs[i] = prefab;
		}
		// Log.Create takes its prefab from these three.
		new GameObject("PrefabFactory").AddComponent<PrefabFactory>().logPrefabs = logs;
		Slice slice = NewSlice();
		// PositionAt puts every cell at this slice's z, which is 7.
		slice.SetIndex(7);

		Log log = Log.Create(slice, 0f, 3, null);
		log.transform.position = new Vector3(5f, log.transform.position.y, log.transform.position.z);
		// The log covers x 3.5..6.5, one cell a unit.
		Assert.Equal(0, log.IndexAt(-20f));
		Assert.Equal(0, log.IndexAt(3.5f));
		Assert.Equal(0, log.IndexAt(4.49f));
		Assert.Equal(1, log.IndexAt(4.5f));
		Assert.Equal(1, log.IndexAt(5.49f));
		Assert.Equal(2, log.IndexAt(5.5f));
		Assert.Equal(2, log.IndexAt(40f));
		for (int i = 0; i < 3; i++) {
			Vector3 p = log.PositionAt(i);
			// Cell centres sit at x 4, 5 and 6, at the log's surface height.
			Assert.Equal(4f + i, p.x, 4);
			Assert.Equal(7f, p.z, 4);
			Assert.Equal(log.SurfaceHeight(), p.y, 4);
		}

		for (int i = 0; i < 3; i++) {
			Assert.True(log.Claim(i), "first claim of " + i);
			Assert.False(log.Claim(i), "second claim of " + i);
		}
		Assert.False(log.Claim(-1));
		Assert.False(log.Claim(3));
		log.Unclaim(1);
		Assert.True(log.Claim(1));
		Assert.False(log.Claim(2));
	}

	[Fact]
	public void ObstacleIsPiercedOnlyByAnEqualOrHigherTier() {
		Host.Boot(1, null);
		Piercing[] tiers = { Piercing.None, Piercing.Flesh, Piercing.Wood, Piercing.Metal };
		bool[,] pierces = {
			// None   Flesh  Wood   Metal
			{ true,  true,  true,  true },   // None obstacle
			{ false, true,  true,  true },   // Flesh
			{ false, false, true,  true },   // Wood
			{ false, false, false, true },   // Metal
		};
		Obstacle obstacle = new GameObject("Obstacle").AddComponent<Obstacle>();
		for (int o = 0; o < tiers.Length; o++) {
			obstacle.piercing = tiers[o];
			for (int s = 0; s < tiers.Length; s++) {
				// A shot pierces when its tier is at or above the obstacle's, so the table is true
				// on and to the right of its diagonal.
				Assert.True(pierces[o, s] == obstacle.CanPierce(tiers[s]), tiers[o] + " obstacle against shot " + tiers[s]);
			}
		}
	}

	[Fact]
	public void ZombieLosesOneArmPerHitAndDiesOnTheThird() {
		Host.Boot(1, null);
		GameObject root = new GameObject("Zombie");
		// The zombie is built inactive, so its Awake runs only at activation, after both arms are
		// wired in.
		root.SetActive(false);
		Zombie zombie = root.AddComponent<Zombie>();
		root.AddComponent<BoxCollider>();
		Gibs[] arms = new Gibs[2];
		string[] names = { "LeftArm", "RightArm" };
		for (int i = 0; i < 2; i++) {
			GameObject arm = new GameObject(names[i]);
			arm.transform.parent = root.transform;
			arms[i] = arm.AddComponent<Gibs>();
			// Arms start asleep: attached, kinematic and not gibbing.
			arms[i].startAsleep = true;
			arm.AddComponent<Rigidbody>();
			arm.AddComponent<BoxCollider>();
		}
		zombie.leftArm = arms[0];
		zombie.rightArm = arms[1];
		root.SetActive(true);
		// Without a slice the zombie's Update removes it; disabled, only the hits can end it.
		zombie.enabled = false;

		System.Func<int> detached = () => {
			int n = 0;
			foreach (Gibs arm in arms) {
				bool off = arm.transform.parent == null;
				// For each arm, being unparented, gibbing and non-kinematic must agree; the
				// returned count is the number of detached arms.
				Assert.Equal(off, arm.IsGibbing());
				Assert.Equal(!off, arm.GetComponent<Rigidbody>().isKinematic);
				if (off) {
					n++;
				}
			}
			return n;
		};
		Assert.Equal(0, detached());

		// Each of the first two hits costs one arm and does not kill; a 0.02 second step shows the
		// zombie still exists.
		Assert.False(zombie.Damage(1, Vector3.zero, Vector3.up, DestructionEffect.None));
		Assert.Equal(1, detached());
		Host.Step(0.02f);
		Assert.True(zombie != null);

		Assert.False(zombie.Damage(1, Vector3.zero, Vector3.up, DestructionEffect.None));
		Assert.Equal(2, detached());
		Host.Step(0.02f);
		Assert.True(zombie != null);

		// The third hit kills and returns true; a further hit also returns true, and health stays
		// at 0.
		Assert.True(zombie.Damage(1, Vector3.zero, Vector3.up, DestructionEffect.None));
		Assert.True(zombie.Damage(1, Vector3.zero, Vector3.up, DestructionEffect.None));
		Assert.Equal(0, zombie.Health());
		Host.Step(0.02f);
		// Unity's null comparison turns true once the destroyed zombie is gone after the step.
		Assert.True(zombie == null);
		Assert.True(arms[0] != null && arms[1] != null, "detached arms outlive the zombie");
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void WeightedChoiceFollowsTheWeights() {
		Host.Boot(11, null);
		int[] values = { 10, 20, 30, 40 };
		int[] weights = { 0, 2, 0, 1 };
		for (int i = 0; i < 2000; i++) {
			int v = Probability.GetWeightedChoice(values, weights);
			// Values with zero weight must never be chosen over 2000 draws.
			Assert.True(v == 20 || v == 40, "zero-weight value " + v + " chosen");
		}

		int second = 0;
		const int draws = 4000;
		for (int i = 0; i < draws; i++) {
			if (Probability.GetWeightedChoice(new[] { 1, 2 }, new[] { 1, 3 }) == 2) {
				second++;
			}
		}
		// Weights 1 and 3 give value 2 an expected share of 3/4; over 4000 draws its share must
		// land between 0.72 and 0.78.
		Assert.InRange(second / (float)draws, 0.72f, 0.78f);
	}

	[Fact]
	public void OnlyTheFirstCharacterIsUnlockedFromTheStart() {
		Host.Boot(1, null);
		Assert.True(GameData.IsCharacterUnlocked(CharacterType.CLOWN));
		Assert.False(GameData.IsCharacterUnlocked(CharacterType.MONEY));
		Assert.False(GameData.IsCharacterUnlocked(CharacterType.HEADLESSHORSE));
		Assert.Equal(1, GameData.GetNumCharactersUnlocked());
		// Unlocking one more character raises the count from 1 to 2.
		GameData.UnlockCharacter(CharacterType.HEADLESSHORSE);
		Assert.Equal(2, GameData.GetNumCharactersUnlocked());
	}
}
