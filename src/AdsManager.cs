/*
 * Offers rewarded video ads through Unity Ads and AdColony, and Chartboost interstitials at the
 * LevelComplete location. IsAdAvailable throttles offers by time, ShowAd picks the preferred
 * network, and each show method falls back to the other network. A completed ad resets the timer
 * and firstRun, restores sound, and sends OnAdDone to callbackObj. Start must run first to
 * register the callbacks and initialise the networks.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using ChartboostSDK;

public class AdsManager : MonoBehaviour
{
	public GameObject callbackObj;
	public enum AdPlatform {UNITY_ADS, AD_COLONY};
	public AdPlatform topPriorityPlatform = AdPlatform.UNITY_ADS;
	public AmazonAdsDemoWiz amazonAds;

	/// <summary>
	/// Time.time of the last completed ad. Start seeds it, but firstRun bypasses the wait until an
	/// ad completes.
	/// </summary>
	private float lastAdTime;
	public float adOfferFrequencyMinutes = 2.0f;
	private string aczID = "YOUR_ADCOLONY_ZONE_ID";
	private bool firstRun = true;
	
	void Start()
	{
		SA_Singleton<ImmersiveMode>.instance.EnableImmersiveMode();
		lastAdTime = Time.time;
		
		//AC video play callback.
		AdColony.OnVideoStarted = OnACVideoStarted;

		// AdColony ads reach AdDone only through this result callback.
		AdColony.OnV4VCResult = OnV4VCResult;
		
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);

		AdColony.Configure("1.0", // Arbitrary app version
		                   "YOUR_ADCOLONY_APP_ID", // AdColony app ID
		                   "YOUR_ADCOLONY_V4VC_ZONE_ID" // AdColony V4VC zone ID
		                   );
		
		// Keep local videos cached more aggressively
		Advertisement.allowPrecache = true;
		
		
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		
		// Caches ahead so ShowInterstitial has an ad ready; didDisplayInterstitial caches the next
		// one after each display.
		Chartboost.cacheInterstitial(CBLocation.LevelComplete);
	}
	
	void didDisplayInterstitial(CBLocation location)
	{
		Chartboost.cacheInterstitial(CBLocation.LevelComplete);
	}
	
	void didCacheInterstitial (CBLocation location)
	{
	}
	
	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
	{
	}
	
	void didDismissInterstitial(CBLocation location)
	{
	}
	
	void didCloseInterstitial(CBLocation location)
	{
	}
	
	void didClickInterstitial(CBLocation location)
	{
	}
	
	public void SetAdPlatform (int platform)
	{
		// The int maps by enum order, so 0 is UNITY_ADS and 1 is AD_COLONY; any other value takes
		// the default branch in ShowAd, which tries Unity Ads first.
		topPriorityPlatform = (AdPlatform)platform;
	}
	
	public bool IsAdAvailable ()
	{
		// With adOfferFrequencyMinutes at 2.0, an offer needs more than 120 s since the last
		// completed ad.
		if ((Time.time - lastAdTime) > (adOfferFrequencyMinutes * 60) || firstRun)
		{
			if (Advertisement.isReady("rewardedVideoZone") || AdColony.IsV4VCAvailable(aczID))
			{
				return true;
			}
		}
		return false;
	}
	
	public void ShowInterstitial ()
	{
		Chartboost.showInterstitial(CBLocation.LevelComplete);
	}
	
	public void ShowAd ()
	{
		// Only readiness is checked here; no time throttle applies.
		if (Advertisement.isReady("rewardedVideoZone") || AdColony.IsV4VCAvailable(aczID))
		{
			switch (topPriorityPlatform)
			{
			case AdPlatform.AD_COLONY:
				ShowAdColonyAd();
				break;
			default:
				ShowUnityAd();
				break;
			}
		}
	}
	
	
	private void ShowUnityAd ()
	{
		if (Advertisement.isReady("rewardedVideoZone"))
		{
			// The result callback ignores the result, so a skipped ad still resets the timer.
			Advertisement.Show("rewardedVideoZone", new ShowOptions {
				pause = true,
				resultCallback = result => {
					lastAdTime = Time.time;
					firstRun = false;
					callbackObj.SendMessage("OnAdDone");
				}
			});
		}
		else
		{
			if (AdColony.IsV4VCAvailable(aczID))
			{
				// Fallback to AdColony; its completion arrives through OnV4VCResult.
				AdColony.ShowV4VC(false, aczID);
			}
		}
	}
	
	private void ShowAdColonyAd ()
	{
		if (AdColony.IsV4VCAvailable(aczID))
		{
			AdColony.ShowV4VC(false, aczID);
		}
		else
		{
			if (Advertisement.isReady("rewardedVideoZone"))
			{
				// Muted by hand because OnACVideoStarted fires only for AdColony; AdDone restores
				// the volume.
				AudioListener.volume = 0;
				Advertisement.Show("rewardedVideoZone", new ShowOptions {
					pause = true,
					resultCallback = result => {
						AdDone ();
					}
				});
			}
		}
	}
	
	private void OnACVideoStarted ()
	{
		Debug.Log ("AC ad playing.");
		AudioListener.volume = 0;
	}
	
	private void OnV4VCResult (bool success, string name, int amount)
	{
		// A failed result sends no OnAdDone and leaves the timer, firstRun and volume unchanged.
		if (success)
		{
			Debug.Log("AC ad finished.");
			AdDone ();
		}
	}
	
	private void AdDone ()
	{
		lastAdTime = Time.time;
		firstRun = false;
		// When soundOff is nonzero, the volume stays at 0.
		if (GameData.soundOff == 0)
		{
			AudioListener.volume = 1;
		}
		callbackObj.SendMessage("OnAdDone");
	}
}
