using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The resume countdown: shows 3, 2, 1 a second apart with the countdown sound, then unpauses the
/// game and hides itself.
/// </summary>
public class CountDown : MonoBehaviour {
	public GameController gameController;
	public Text text;

	public void Go() {
		gameController.unpauseButton.SetActive(false);
		StartCoroutine(count());
	}

	private IEnumerator count() {
		for (int i = 3; i > 0; i--) {
			text.text = "" + i;
			SoundsManager.PlaySound(SoundType.COUNTDOWN);
			yield return new WaitForSeconds(1f);
		}
		gameController.Pause(false);
		gameObject.SetActive(false);
	}
}
