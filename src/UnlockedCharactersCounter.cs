/*
 * Shows the count of unlocked characters out of 48 in this object's Text, refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockedCharactersCounter : MonoBehaviour {
	private Text text;

	void Start() {
		text = GetComponent<Text>();
	}
	
	void Update() {
		text.text = "" + GameData.GetNumCharactersUnlocked() + "/" + 48;
	}
}
