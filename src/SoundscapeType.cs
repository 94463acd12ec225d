/// <summary>
/// Kinds of soundscape. This enum declares the single value None.
/// </summary>
public enum SoundscapeType {
	None
}
