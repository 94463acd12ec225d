using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// The loot box menu: a box opens for boxPrice coins, or free once its timer is up (every
/// freeBoxSeconds of real time, the first one at once), and awards one of its TrophyItems: a
/// character unlock or a pickup upgrade level.
/// </summary>
public class LootBoxMenuController : MonoBehaviour {
	public TrophyItem[] trophies;
	public int boxPrice = 100;
	public int freeBoxSeconds = 240;
	public Text prizeText;
	public GameObject freeBoxButton;

	public void Open() {
		prizeText.text = "";
		freeBoxButton.SetActive(FreeBoxReady());
	}

	public bool FreeBoxReady() {
		return now() >= PlayerPrefs.GetInt("nextFreeBox");
	}

	public void OpenFreeBox() {
		if (!FreeBoxReady()) {
			return;
		}
		PlayerPrefs.SetInt("nextFreeBox", now() + freeBoxSeconds);
		freeBoxButton.SetActive(false);
		award();
	}

	public void BuyBox() {
		if (GameData.GetNumCoins() < boxPrice) {
			SoundsManager.PlaySound(SoundType.NOTENOUGHGOLD);
			return;
		}
		GameData.AddCoins(-boxPrice);
		SoundsManager.PlaySound(SoundType.PURCHASED);
		award();
	}

	private void award() {
		TrophyItem trophy = trophies[UnityEngine.Random.Range(0, trophies.Length)];
		if (trophy.isCharacter) {
			GameData.UnlockCharacter(trophy.characterType);
		}
		else {
			GameData.UpgradePickup(trophy.itemType);
		}
		prizeText.text = trophy.trophyName + ": " + trophy.thingName;
		Debug.Log("Loot box: " + prizeText.text);
	}

	/// <summary>
	/// Seconds of real time since 2020, which fits PlayerPrefs' ints.
	/// </summary>
	private static int now() {
		return (int)(DateTime.UtcNow - new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}
}
