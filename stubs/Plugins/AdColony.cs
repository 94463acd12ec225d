// Stand-in for the AdColony ads plug-in: a V4VC (rewarded) zone is available once configured, and
// showing it starts the video and rewards the viewer at once.
using System.Collections.Generic;
using UnityEngine;

public class AdColony : MonoBehaviour {
	public delegate void VideoStartedDelegate();
	public delegate void V4VCResultDelegate(bool success, string name, int amount);

	public static VideoStartedDelegate OnVideoStarted;
	public static V4VCResultDelegate OnV4VCResult;

	private static readonly List<string> configuredZones = new List<string>();

	// A new Configure replaces the zones of the previous one.
	public static void Configure(string appVersion, string appId, params string[] zoneIds) {
		configuredZones.Clear();
		if (zoneIds != null) {
			configuredZones.AddRange(zoneIds);
		}
		Debug.Log("AdColony: configured app " + appId + " version " + appVersion + " with zones [" + string.Join(", ", configuredZones) + "]");
	}

	public static bool IsV4VCAvailable(string zoneId) {
		return configuredZones.Contains(zoneId);
	}

	public static void ShowV4VC(bool showPopups, string zoneId) {
		if (IsV4VCAvailable(zoneId)) {
			Debug.Log("AdColony: showing V4VC zone " + zoneId);
			if (OnVideoStarted != null) {
				OnVideoStarted();
			}
			Debug.Log("AdColony: V4VC zone " + zoneId + " watched, reward 1");
			if (OnV4VCResult != null) {
				OnV4VCResult(true, zoneId, 1);
			}
		}
		else {
			Debug.Log("AdColony: V4VC zone " + zoneId + " is not available");
			if (OnV4VCResult != null) {
				OnV4VCResult(false, zoneId, 0);
			}
		}
	}

	internal static void Reset() {
		OnVideoStarted = null;
		OnV4VCResult = null;
		configuredZones.Clear();
	}
}
