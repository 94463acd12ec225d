using UnityEngine;

public static class Probability {
	/// <summary>
	/// Returns values[i] with chance weights[i] / sum of weights; e.g. weights 1 and 3 give the
	/// second value three times in four.
	/// </summary>
	public static int GetWeightedChoice(int[] values, int[] weights) {
		int sum = 0;
		for (int i = 0; i < weights.Length; i++) {
			sum += weights[i];
		}
		int roll = Random.Range(0, sum);
		for (int i = 0; i < values.Length; i++) {
			roll -= weights[i];
			if (roll < 0) {
				return values[i];
			}
		}
		return values[values.Length - 1];
	}
}
