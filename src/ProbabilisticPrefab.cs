using System;
using UnityEngine;

/// <summary>
/// A prefab with its weight in a slice's weighted roll; a unique one is placed at most once a
/// slice.
/// </summary>
[Serializable]
public class ProbabilisticPrefab {
	public UnityEngine.Object prefab;
	public int weight;
	public bool unique;
}
