/// <summary>
/// Names a kind of fencing; Entrance is the zero value and so the default.
/// </summary>
public enum FencingType {
	Entrance,
	Exit,
	Interior
}
