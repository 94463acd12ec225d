using UnityEngine;

/// <summary>
/// A character shown in the character menu. The menu starts on the current character; choosing an
/// unlocked one makes it the selection that the menu's Play button plays with.
/// </summary>
public class MenuCharacter : MonoBehaviour {
	public static CharacterType selectedInMenu;

	public CharacterType characterType;
	public GameObject lockedSign;

	void OnEnable() {
		if ((int)characterType == GameData.curCharacter) {
			selectedInMenu = characterType;
		}
		lockedSign.SetActive(!GameData.IsCharacterUnlocked(characterType));
	}

	public void Choose() {
		if (GameData.IsCharacterUnlocked(characterType)) {
			selectedInMenu = characterType;
			SoundsManager.PlaySound(SoundType.SELECT);
		}
		else {
			SoundsManager.PlaySound(SoundType.LOCKEDSELECT);
		}
	}
}
