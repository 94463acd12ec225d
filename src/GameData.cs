using System;
using UnityEngine;

/// <summary>
/// The game's state. What outlives a restart (top score, coins, sessions, tutorial, character,
/// settings, unlocks, upgrade levels, kills) is read from and written to PlayerPrefs each time, so
/// an assignment such as hasDoneTutorial = 1 is kept at once; the run's score and the game state
/// last one session.
/// </summary>
public static class GameData {
	public static class OnOff {
		public const int On = 1;
	}

	public static GameState gameState = GameState.MENUS;
	public static Platform platform = Platform.ANDROID;

	private static int score;

	public static int numSessions {
		get { return PlayerPrefs.GetInt("numSessions"); }
	}

	public static int hasDoneTutorial {
		get { return PlayerPrefs.GetInt("hasDoneTutorial"); }
		set { PlayerPrefs.SetInt("hasDoneTutorial", value); }
	}

	public static int curCharacter {
		get { return PlayerPrefs.GetInt("curCharacter"); }
		set { PlayerPrefs.SetInt("curCharacter", value); }
	}

	public static int lowQualityMode {
		get { return PlayerPrefs.GetInt("lowQualityMode"); }
		set { PlayerPrefs.SetInt("lowQualityMode", value); }
	}

	public static int soundOff {
		get { return PlayerPrefs.GetInt("soundOff"); }
		set { PlayerPrefs.SetInt("soundOff", value); }
	}

	/// <summary>
	/// Counts one more session; called once each time the game is launched.
	/// </summary>
	public static void StartSession() {
		PlayerPrefs.SetInt("numSessions", numSessions + 1);
	}

	public static int GetScore() {
		return score;
	}

	public static void SetScore(int newScore) {
		score = newScore;
	}

	public static int GetTopScore() {
		return PlayerPrefs.GetInt("topScore");
	}

	/// <summary>
	/// Keeps the best of score and the top score, and posts the top score to the game service.
	/// </summary>
	public static void SubmitScore(int newScore) {
		if (newScore > GetTopScore()) {
			PlayerPrefs.SetInt("topScore", newScore);
		}
		GameServiceManager.Instance.PostTopScore(GetTopScore());
	}

	public static int GetNumCoins() {
		return PlayerPrefs.GetInt("coins");
	}

	/// <summary>
	/// A negative amount spends coins.
	/// </summary>
	public static void AddCoins(int amount) {
		PlayerPrefs.SetInt("coins", GetNumCoins() + amount);
	}

	public static bool IsCharacterUnlocked(CharacterType character) {
		return character == CharacterType.CLOWN || PlayerPrefs.GetInt("character" + (int)character) == 1;
	}

	public static void UnlockCharacter(CharacterType character) {
		PlayerPrefs.SetInt("character" + (int)character, 1);
	}

	public static int GetNumCharactersUnlocked() {
		int count = 0;
		foreach (CharacterType c in Enum.GetValues(typeof(CharacterType))) {
			if (IsCharacterUnlocked(c)) {
				count++;
			}
		}
		return count;
	}

	public static int GetPickupLevel(UpgradeItemType item) {
		return PlayerPrefs.GetInt("pickupLevel" + (int)item);
	}

	public static void UpgradePickup(UpgradeItemType item) {
		PlayerPrefs.SetInt("pickupLevel" + (int)item, GetPickupLevel(item) + 1);
	}

	public static int GetKills(WeaponType weapon) {
		return PlayerPrefs.GetInt("kills" + (int)weapon);
	}

	public static void IncrementKills(WeaponType weapon) {
		PlayerPrefs.SetInt("kills" + (int)weapon, GetKills(weapon) + 1);
	}
}
