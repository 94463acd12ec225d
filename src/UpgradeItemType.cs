/// <summary>
/// The pickups that loot boxes upgrade; each level adds its pickup's increasePerUpgrade.
/// </summary>
public enum UpgradeItemType {
	Pistol,
	M16,
	Shotgun,
	Laser,
	RPG,
	Chainsaw,
	Lightning,
	Crossbow,
	Speed,
	Shield,
	Magnet
}
