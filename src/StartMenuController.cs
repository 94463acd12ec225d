using UnityEngine;
using System.Collections;

/// <summary>
/// The title menu. Run shows the Play button and slides the other items in; RunWithIntro first plays
/// the title intro and then brings the sound back, unless it is off; Dismiss hides the menu from
/// touches and the pad and slides the gameplay controls in.
/// </summary>
public class StartMenuController : MonoBehaviour {
	public GameObject playButton;
	public SlideInGUIItem[] menuItems;
	public SlideInGUIItem[] gameplayItems;
	public GameObject intro;
	public float introTime = 1.5f;

	public void Run() {
		show();
	}

	public void RunWithIntro() {
		StartCoroutine(playIntro());
	}

	private void show() {
		GetComponent<MenuControllerSupport>().enabled = true;
		playButton.SetActive(true);
		foreach (SlideInGUIItem item in menuItems) {
			item.SlideIn();
		}
	}

	private IEnumerator playIntro() {
		intro.SetActive(true);
		yield return new WaitForSeconds(introTime);
		intro.SetActive(false);
		if (GameData.soundOff == 0) {
			AudioListener.volume = 1;
		}
		// A run started during the intro keeps the menu away.
		if (GameData.gameState == GameState.MENUS) {
			show();
		}
	}

	public void Dismiss() {
		// The leaving menu takes no more pad input.
		GetComponent<MenuControllerSupport>().enabled = false;
		playButton.SetActive(false);
		foreach (SlideInGUIItem item in menuItems) {
			item.SlideOut();
		}
		foreach (SlideInGUIItem item in gameplayItems) {
			item.SlideIn();
		}
	}
}
