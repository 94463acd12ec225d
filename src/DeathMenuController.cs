using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu after a death: the run's score and the top score, replay (a new run, in a freshly
/// loaded Play scene), and the buttons of the other menus, share and video. Opened straight after
/// a run (not on the way back from another menu) it also shows an interstitial.
/// </summary>
public class DeathMenuController : MonoBehaviour {
	public Text scoreText;
	public Text topScoreText;
	public AdsManager adsManager;

	public void Open(MenuType previous) {
		scoreText.text = "" + GameData.GetScore();
		topScoreText.text = "" + GameData.GetTopScore();
		if (previous == MenuType.START) {
			adsManager.ShowInterstitial();
		}
	}

	public void Replay() {
		Application.LoadLevel("Play");
	}
}
