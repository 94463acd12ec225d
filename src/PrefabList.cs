/// <summary>
/// Slice prefab numbers of PrefabFactory.CreateSlice for the tesla building, and for the slices
/// that the scene adds beside the written ones.
/// </summary>
public static class PrefabList {
	public const int TESLA = 7;
	public const int TESLA_BLANK = 17;
	public const int ROAD = 19;
	public const int PRISON = 20;
	public const int CLEARING = 21;
}
