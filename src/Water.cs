/*
 * Builds a water slice and picks its flow direction and speed, keeping static state across calls
 * so consecutive rivers differ. A slice index that has any top score gets a woods slice instead.
 * The direction depends on where the previous slice was passable, and a repeated direction forces
 * a clear change in speed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Water : Liquid {
	private static bool lastDir;
	private static float lastSpeed = 0;
	private const float minSpeedDiff = 0.45f;
	private const float minSpeed = 1.0f;
	private const float maxSpeed = 2.0f;
	private const int maxSameDir = 2;
	public static int numSameDir;

	public static Slice Create(int index, bool direction, bool[] previousTraversability) {
		List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
		if(scores.Count > 0)
			return Woods.CreateWoods(index, previousTraversability);
		GameObject o = PrefabFactory.Instance.CreateSlice((int)SliceType.WATER);
		Water w = o.GetComponent<Water>();
		w.CopyTraversability(previousTraversability);
		w.index = index;
		w.speed = Random.Range(minSpeed, maxSpeed);
		w.direction = lastDir;
		// If no cell is passable, minWaterInd stays at Length - 1, which is at least Length / 2,
		// so the flow becomes false.
		int minWaterInd = w.traversability.Length - 1;
		int maxWaterInd = 0;
		for(int i = 0; i < w.traversability.Length; i++) {
			if(w.traversability[i]) {
				minWaterInd = Mathf.Min(minWaterInd, i);
				maxWaterInd = Mathf.Max(maxWaterInd, i);
			}
		}
		// With 8 cells, passable cells only at 5..7 give false and only at 0..2 give true. A span
		// crossing the middle flips direction after two same-direction slices and otherwise picks
		// at random.
		if(minWaterInd >= w.traversability.Length / 2)
			w.direction = false;
		else if(maxWaterInd < w.traversability.Length / 2)
			w.direction = true;
		else if(numSameDir >= maxSameDir) {
			w.direction = !lastDir;
			numSameDir = 0;
		}
		else
			w.direction = Random.Range(0, 2) == 0 ? true : false;
		if(w.direction == lastDir) {
			float diff = Mathf.Abs(w.speed - lastSpeed);
			// With lastSpeed 1.8, the raised value 2.25 is not below maxSpeed, so the speed
			// becomes 1.35. If neither step fits, the random speed stays.
			if(diff < minSpeedDiff) {
				if(lastSpeed + minSpeedDiff < maxSpeed)
					w.speed = lastSpeed + minSpeedDiff;
				else if(lastSpeed - minSpeedDiff >= minSpeed)
					w.speed = lastSpeed - minSpeedDiff;
			}
		}
		w.transform.position += Vector3.forward * index;
		// Boundary cases
		if(w.direction == true) {
			bool foundFirstTrue = false;
			for(int i = 0; i < w.traversability.Length; i++) {
				if(w.traversability[i] && !foundFirstTrue) {
					foundFirstTrue = true;
					w.traversability[i] = false;
				}
				else if(foundFirstTrue)
					w.traversability[i] = true;
			}
		}
		else {
			bool foundFirstTrue = false;
			for(int i = w.traversability.Length - 1; i >= 0; i--) {
				if(w.traversability[i] && !foundFirstTrue) {
					foundFirstTrue = true;
					w.traversability[i] = false;
				}
				else if(foundFirstTrue)
					w.traversability[i] = true;
			}
		}
		lastSpeed = w.speed;
		if(lastDir == w.direction)
			numSameDir++;
		else
			numSameDir = 0;
		lastDir = w.direction;
		return w;
	}

	protected override Floater MakeNewFloater(float speed, int length, Floater lastFloater) {
		return Log.Create(this, speed, length, lastFloater);
	}
}
