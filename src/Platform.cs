/// <summary>
/// The platforms the game tells apart: Android devices and Amazon TV.
/// </summary>
public enum Platform {
	ANDROID,
	AMAZON_TV
}
