/// <summary>
/// Told when a floater is destroyed, so its liquid can forget it.
/// </summary>
public delegate void FloaterDestroyDelegate(Floater floater);
