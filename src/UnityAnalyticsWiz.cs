/*
 * Starts the Unity Analytics SDK with the configured project ID at start.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class UnityAnalyticsWiz : MonoBehaviour {
	public string projID;
	
	void Start() {
		UnityAnalytics.StartSDK(projID);
	}
}
