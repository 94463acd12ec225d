using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An open row between zones: a few obstacles and the usual population, as woods have.
/// </summary>
public class Clearing : Slice {
	/// <summary>
	/// Index 0 is kept fully traversable and empty so the start row is always open. Other rows get
	/// 0 to 2 interior obstacles and their population.
	/// </summary>
	public static Slice CreateClearing(int index, bool[] previousTraversability) {
		GameObject obj = PrefabFactory.Instance.CreateSlice(PrefabList.CLEARING);
		Clearing clearing = obj.GetComponent<Clearing>();
		clearing.index = index;
		clearing.transform.position += Vector3.forward * index;
		clearing.Color();
		clearing.SetTraversability(previousTraversability);
		if(index != 0) {
			clearing.makeInterior(Random.Range(0, 3), false, false);
		}
		else
			clearing.SetFullyTraversable();
		clearing.makeExterior(false, true, true);
		if(index != 0) {
			List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
			if(scores.Count > 0)
				clearing.AddScoreZombies(scores);
			else
				clearing.Populate();
		}
		clearing.ComputeTraversability();
		return clearing;
	}
}
