/// <summary>
/// Slice prefab numbers of PrefabFactory.CreateSlice that have a name; the others are written as
/// numbers where they are used.
/// </summary>
public enum SliceType {
	WOODS = 0,
	CAMP = 1,
	WATER = 5
}
