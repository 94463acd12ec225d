/*
 * Holds inspector data that describes a trophy entry; its Start and Update are empty.
 */
using UnityEngine;

public class TrophyItem : MonoBehaviour {
	public bool isCharacter = false;
	public CharacterType characterType;
	public UpgradeItemType itemType;
	public string trophyName;
	public string thingName;

	void Start () {
	
	}
	
	void Update() {
	
	}
}
