using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Prison rows, built the way Tesla builds its rows: blank, the entrance fence, walled interior
/// rows, the exit fence, blank. MapGenerator gives no traversability to prison rows, so the prison
/// carries its own from row to row; SetLength must be called before the first row.
/// </summary>
public class Prison : Slice {
	private const int minZombies = 1, maxZombies = 2;
	private const int minObstacles = 1, maxObstacles = 3;

	private static int length;
	private static int rowsBuilt;
	private static bool[] lastTraversability = new bool[10];

	public static void SetLength(int n) {
		length = n;
		rowsBuilt = 0;
	}

	public static Slice CreateBlank(int index) {
		Prison prison = create(index);
		prison.makeExterior(false, true, true);
		prison.populate();
		prison.SetFullyTraversable();
		lastTraversability = prison.Traversability();
		return prison;
	}

	public static Slice CreateFirst(int index) {
		return createGate(index, FencingType.Entrance);
	}

	public static Slice CreateLast(int index) {
		return createGate(index, FencingType.Exit);
	}

	/// <summary>
	/// Both sides are walled; the last interior row before the exit has no obstacles, so the path
	/// can reach the gate from anywhere.
	/// </summary>
	public static Slice CreateInterior(int index) {
		Prison prison = create(index);
		prison.SetTraversability(lastTraversability);
		prison.walkability[0] = false;
		prison.traversability[0] = false;
		prison.walkability[prison.walkability.Length - 1] = false;
		prison.traversability[prison.traversability.Length - 1] = false;
		prison.makeFencing(FencingType.Interior);
		prison.makeExterior(true);
		if (rowsBuilt < length - 2) {
			prison.makeInterior(Random.Range(minObstacles, maxObstacles + 1), true, true);
		}
		prison.populate();
		prison.ComputeTraversability();
		lastTraversability = prison.Traversability();
		return prison;
	}

	/// <summary>
	/// A fence across the row with its gate in the two middle columns.
	/// </summary>
	private static Slice createGate(int index, FencingType fencingType) {
		Prison prison = create(index);
		prison.SetTraversability(lastTraversability);
		prison.makeFencing(fencingType);
		prison.makeExterior(true);
		prison.populate();
		prison.ComputeTraversability();
		lastTraversability = prison.Traversability();
		return prison;
	}

	private static Prison create(int index) {
		GameObject obj = PrefabFactory.Instance.CreateSlice(PrefabList.PRISON);
		Prison prison = obj.GetComponent<Prison>();
		prison.index = index;
		prison.transform.position += Vector3.forward * index;
		prison.Color();
		rowsBuilt++;
		return prison;
	}

	private void populate() {
		List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
		if (scores.Count > 0)
			AddScoreZombies(scores);
		else
			Populate(minZombies, maxZombies);
	}
}
