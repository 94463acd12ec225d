/// <summary>
/// Weapons, with the same names and values as the first eight UpgradeItemType entries.
/// </summary>
public enum WeaponType {
	Pistol,
	M16,
	Shotgun,
	Laser,
	RPG,
	Chainsaw,
	Lightning,
	Crossbow
}
