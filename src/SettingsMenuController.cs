using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings menu: sound and low quality (each kept in GameData), signing in and out of the game
/// service, its leaderboard and achievements. The controls button opens the controls menu.
/// </summary>
public class SettingsMenuController : MonoBehaviour {
	public Text soundText;
	public Text qualityText;
	public GameObject signInButton;
	public GameObject signOutButton;

	public void Open() {
	}

	void Update() {
		soundText.text = GameData.soundOff == 1 ? "Sound: off" : "Sound: on";
		qualityText.text = GameData.lowQualityMode == 1 ? "Quality: low" : "Quality: high";
		bool connected = GameServiceManager.Instance.IsConnected();
		signInButton.SetActive(!connected);
		signOutButton.SetActive(connected);
	}

	public void ToggleSound() {
		GameData.soundOff = 1 - GameData.soundOff;
		AudioListener.volume = GameData.soundOff == 1 ? 0 : 1;
	}

	/// <summary>
	/// Takes effect on the next load of the scene, where the objects marked for it are removed.
	/// </summary>
	public void ToggleQuality() {
		GameData.lowQualityMode = 1 - GameData.lowQualityMode;
	}

	public void SignIn() {
		GameServiceManager.Instance.Connect();
	}

	public void SignOut() {
		GameServiceManager.Instance.Disconnect();
	}

	public void ShowLeaderboard() {
		GameServiceManager.Instance.ShowTopScores();
	}

	public void ShowAchievements() {
		GameServiceManager.Instance.ShowAchievements();
	}
}
