using UnityEngine;

/// <summary>
/// Records each run through Everyplay, paused and resumed with the game, and shares the death
/// camera's picture of the run's end.
/// </summary>
public class RecordingManager : MonoBehaviour {
	public string shareCaption = "Share";

	private static RecordingManager instance;

	public static RecordingManager Instance {
		get { return instance; }
	}

	void Awake() {
		instance = this;
	}

	public void StartRecording() {
		Everyplay.StartRecording();
	}

	public void StopRecording() {
		Everyplay.StopRecording();
	}

	public void PauseRecording() {
		Everyplay.PauseRecording();
	}

	public void ResumeRecording() {
		Everyplay.ResumeRecording();
	}

	public void ShareScreenshot(ShareType shareType) {
		AndroidSocialGate.StartShareIntent(shareCaption, "I scored " + GameData.GetScore() + "!", DeathCamera.Instance.camera.targetTexture);
	}
}
