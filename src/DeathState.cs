/// <summary>
/// What ended the player's run.
/// </summary>
public enum DeathState {
	Drowned,
	CarriedOff,
	HitByCar,
	Electrocuted,
	Burned,
	Eaten
}
