/// <summary>
/// Named directions; None is the zero value, so an unset Direction reads as None.
/// </summary>
public enum Direction {
	None,
	Back,
	Right,
	Left
}
