/// <summary>
/// The value of GameData.gameState, which starts at MENUS; while PAUSED, cars, barrels, the camera
/// and the player stop updating.
/// </summary>
public enum GameState {
	MENUS,
	PLAYING,
	PAUSED
}
