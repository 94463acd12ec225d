/*
 * Shows the coin total in a UI Text each frame. After GetCoins is called, it instead counts up
 * from the old total by inc every period seconds, playing a coin sound at most once every
 * soundFrequency seconds, until it reaches the new total.
 */
using UnityEngine;
using UnityEngine.UI;
public class CoinText : MonoBehaviour {
	Text coinText;

	public PlusCoins plusCoins;

	bool gettingCoins = false;
	// Use this for initialization
	void Start () {
		coinText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		if(!gettingCoins){
			coinText.text = "" + GameData.GetNumCoins();
		}else{
			if(Time.time-frameTime>period){
				count+=inc;
				frameTime = Time.time;
				// Clamps the last step so an increment that overshoots still ends exactly on the
				// target.
				if(count>=originalNum+coinsToAdd){
					gettingCoins = false;
					count = originalNum+coinsToAdd;
				}
				coinText.text = "" + count;

				if(gettingCoins && soundTime>0 && Time.time - soundTime>soundFrequency){
					GetComponent<AudioSource>().PlayOneShot(coinSound, 0.7F);
					soundTime = Time.time;
				}
			}
		}
	}

	void FixedUpdate(){
	}

	int originalNum = 0;
	int coinsToAdd = 0;
	public int getCoinTime = 2; //	seconds
	public AudioClip coinSound;
	public float soundFrequency = 0.5f;

	int count = 0;

	float frameTime=0;
	float period = 0.025f;
	int inc = 1;

	float soundTime = -1;
	public void GetCoins(int curCoins, int getCoins){
		GetComponent<AudioSource>().PlayOneShot(coinSound, 0.7F);

		gettingCoins = true;
		originalNum = curCoins;
		coinsToAdd = getCoins;
		count = originalNum;
		frameTime = soundTime = Time.time;
		// Spreads the count over getCoinTime seconds, assuming about 60 frames per second. For
		// example, getCoinTime 2 and getCoins 400 give period 0.005 and inc 400/120 = 3. Max keeps
		// zero coins from dividing by zero.
		period = (float)getCoinTime/Mathf.Max(getCoins, 1);
		inc = getCoins/(getCoinTime*60);
		if(inc <= 0) {
			inc = 1;
		}

		if(plusCoins) {
			plusCoins.gameObject.SetActive(true);
			plusCoins.Play(getCoins);
		}
	}
}
