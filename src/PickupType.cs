/// <summary>
/// Kinds of pickup; PlayPrefabs.Build fills the pickup prefab array in this order.
/// </summary>
public enum PickupType {
	Coin,
	Weapon,
	CrossbowAmmo,
	Speed,
	Shield,
	Magnet
}
