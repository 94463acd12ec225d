using UnityEngine;

/// <summary>
/// The coins menu: offers a rewarded video when AdsManager has one available, and, as AdsManager's
/// callback object, pays its reward when the video is done.
/// </summary>
public class CoinsMenuController : MonoBehaviour {
	public AdsManager adsManager;
	public CoinText coinText;
	public GameObject videoButton;
	public int videoReward = 50;

	public void Open() {
		videoButton.SetActive(adsManager.IsAdAvailable());
	}

	public void WatchVideo() {
		if (adsManager.IsAdAvailable()) {
			adsManager.ShowAd();
		}
	}

	void OnAdDone() {
		int coins = GameData.GetNumCoins();
		GameData.AddCoins(videoReward);
		coinText.GetCoins(coins, videoReward);
		videoButton.SetActive(adsManager.IsAdAvailable());
	}
}
