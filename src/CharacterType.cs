// The one list of playable characters; PlayerCharacter is the name GameServiceManager uses for it.
global using PlayerCharacter = CharacterType;

/// <summary>
/// The first character is unlocked from the start; the others come from loot boxes.
/// </summary>
public enum CharacterType {
	CLOWN,
	MONEY,
	HEADLESSHORSE
}
