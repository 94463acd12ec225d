/*
 * Attaches itself to the player when one exists and colours each child trail randomly yellow or
 * red.
 */
using UnityEngine;

public class Streamer : Gibs {
	void Start() {
		MainPlayer player = MainPlayer.Instance;
		if(player != null)
			transform.parent = player.transform;
		foreach(TrailRenderer tr in GetComponentsInChildren<TrailRenderer>())
			tr.material.color = Random.Range(0, 2) == 0 ? Color.yellow : Color.red;
	}
}
