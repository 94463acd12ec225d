/// <summary>
/// Names a destruction effect; None is the zero value, so an unset field reads as None.
/// </summary>
public enum DestructionEffect {
	None,
	Fire,
	Electricity,
	Laser
}
