/*
 * Builds woods and camp slices through the same steps. Each is placed at its index and takes the
 * previous slice's traversability. It gets a carved interior, except at index 0, and then an
 * exterior. It is then filled with score zombies or a normal population before its traversability
 * is computed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Woods : Slice {
	private static int lastCampIndex = 0;
	private static int minCampSpacing = 20;

	public static Slice CreateWoods(int index, bool[] previousTraversability) {
		GameObject w = PrefabFactory.Instance.CreateSlice((int)SliceType.WOODS);
		Woods woods = w.GetComponent<Woods>();
		woods.index = index;
		woods.transform.position += Vector3.forward * index;
		woods.Color();
		woods.SetTraversability(previousTraversability);
		if(index != 0) {
			woods.makeInterior(Random.Range(2, 8), false, false);
		}
		else
			woods.SetFullyTraversable();
		woods.makeExterior(false, true, true);
		List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
		if(scores.Count > 0)
			woods.AddScoreZombies(scores);
		else
			woods.Populate();
		woods.ComputeTraversability();

		return woods;
	}

	public static Slice CreateCamp(int index, bool[] previousTraversability) {
		// A camp closer than 20 slices to the last camp falls back to plain woods. For example,
		// with the last camp at 10, index 25 gives woods, and since the value starts at 0 the
		// first camp needs an index of at least 20.
		if(Mathf.Abs(index - lastCampIndex) < minCampSpacing)
			return CreateWoods(index, previousTraversability);
		GameObject w = PrefabFactory.Instance.CreateSlice((int)SliceType.CAMP);
		Woods woods = w.GetComponent<Woods>();
		woods.index = index;
		woods.transform.position += Vector3.forward * index;
		woods.Color();
		woods.SetTraversability(previousTraversability);
		if(index != 0) {
			woods.makeInterior(Random.Range(2, 8), false, false);
		}
		else
			woods.SetFullyTraversable();
		woods.makeExterior(false, true, true);
		List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
		if(scores.Count > 0)
			woods.AddScoreZombies(scores);
		else
			woods.Populate();
		// Only real camps update this value, so spacing is measured from the last camp actually
		// built.
		lastCampIndex = index;
		woods.ComputeTraversability();
		return woods;
	}
}
