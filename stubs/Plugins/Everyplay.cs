// Stand-in for the Everyplay video-sharing plug-in: a recording state machine (pause and resume only
// act while recording; stopping clears the pause) and the path of the last screen shown.
using UnityEngine;

public class Everyplay : MonoBehaviour {
	private static bool recording;
	private static bool paused;

	public static string LastShownPath { get; private set; }

	public static void ShowWithPath(string path) {
		LastShownPath = path;
		Debug.Log("Everyplay: showing " + path);
	}

	public static void StartRecording() {
		if (recording) {
			Debug.Log("Everyplay: StartRecording ignored, already recording");
			return;
		}
		recording = true;
		paused = false;
		Debug.Log("Everyplay: recording started");
	}

	public static void StopRecording() {
		if (!recording) {
			Debug.Log("Everyplay: StopRecording ignored, not recording");
			return;
		}
		recording = false;
		paused = false;
		Debug.Log("Everyplay: recording stopped");
	}

	public static void PauseRecording() {
		if (!recording) {
			Debug.Log("Everyplay: PauseRecording ignored, not recording");
			return;
		}
		paused = true;
		Debug.Log("Everyplay: recording paused");
	}

	public static void ResumeRecording() {
		if (!recording) {
			Debug.Log("Everyplay: ResumeRecording ignored, not recording");
			return;
		}
		paused = false;
		Debug.Log("Everyplay: recording resumed");
	}

	public static bool IsRecording() {
		return recording;
	}

	public static bool IsPaused() {
		return paused;
	}

	internal static void Reset() {
		recording = false;
		paused = false;
		LastShownPath = null;
	}
}
