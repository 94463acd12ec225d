using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Shows "+n" beside the coin count for showTime seconds.
/// </summary>
public class PlusCoins : MonoBehaviour {
	public Text text;
	public float showTime = 2f;

	public void Play(int coins) {
		text.text = "+" + coins;
		StartCoroutine(hideLater());
	}

	private IEnumerator hideLater() {
		yield return new WaitForSeconds(showTime);
		gameObject.SetActive(false);
	}
}
