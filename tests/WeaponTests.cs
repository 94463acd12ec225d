/*
 * Checks what weapons and pickups do in a run: the RPG's blast radius, shotgun and lightning
 * multi-kills with their achievements and kill counts, crossbow ammo, and how the character and
 * upgrades change coins and ammo. Armed sets up each weapon test: a started run with rows 0 to 7
 * cleared and the weapon pickup given before play. FireUntil holds fire, polls the condition for
 * up to 5 seconds, then releases. Achievement reads an achievement's stored PlayerPrefs value.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// What weapons and pickups do beyond a single kill.
/// </summary>
public class WeaponTests {
	/// <summary>
	/// A started run on cleared rows 0 to 7, holding a weapon of that kind, facing forward.
	/// </summary>
	static PlaySession Armed(WeaponType type) {
		PlaySession s = Game.Start();
		s.Wait(1.1f);
		Game.Clear(0, 1, 2, 3, 4, 5, 6, 7);
		s.Wait(0.1f);
		Game.GivePickup(PrefabFactory.Instance.CreateWeaponPickup((int)type));
		s.Wait(0.1f);
		s.Click("PlayButton");
		return s;
	}

	static void FireUntil(PlaySession s, System.Func<bool> done) {
		s.Fire();
		Game.Until(s, done, 5f);
		s.Release();
	}

	static int Achievement(string id) {
		return PlayerPrefs.GetInt(id);
	}

	[Fact]
	public void AnRpgBlastKillsTheZombiesAroundItsImpactButSparesThePlayerBesideIt() {
		PlaySession s = Armed(WeaponType.RPG);
		// Three zombies stand side by side on row 1 at x 4, 5 and 6, the first row ahead of the
		// player.
		Zombie[] zombies = { Game.ZombieAt(4, 1), Game.ZombieAt(5, 1), Game.ZombieAt(6, 1) };
		FireUntil(s, () => zombies[0] == null && zombies[1] == null && zombies[2] == null);
		Assert.All(zombies, z => Assert.True(z == null));
		// Three kills in one blast set kaboom but not kaboomFive.
		Assert.Equal(1, Achievement("kaboomAchievement"));
		Assert.Equal(0, Achievement("kaboomFiveAchievement"));
		// The RPG is used up after one shot.
		Assert.Null(Game.Player.HeldWeapon());
		Assert.False(Game.Player.IsDead());
		Game.NoErrors();
	}

	[Fact]
	public void AShotgunBlastKillingTwoUnlocksTwofer() {
		PlaySession s = Armed(WeaponType.Shotgun);
		Zombie left = Game.ZombieAt(5, 4);
		Zombie right = Game.ZombieAt(6, 4);
		// Each zombie is hit once beforehand, so a single blast can finish both.
		left.Damage(1, left.transform.position, Vector3.zero, DestructionEffect.None);
		right.Damage(1, right.transform.position, Vector3.zero, DestructionEffect.None);
		FireUntil(s, () => left == null || right == null);
		// The check runs as soon as either zombie is gone, so both must have died in the same
		// blast.
		Assert.True(left == null && right == null);
		Assert.Equal(1, Achievement("twoferAchievement"));
		Game.NoErrors();
	}

	[Fact]
	public void LightningChainsToNearbyZombiesAndRecordsEachKillOnce() {
		PlaySession s = Armed(WeaponType.Lightning);
		Zombie hit = Game.ZombieAt(5, 4);
		// near and behind are each two cells from the struck zombie; far is five cells away and
		// must survive.
		Zombie near = Game.ZombieAt(3, 4);
		Zombie behind = Game.ZombieAt(5, 6);
		Zombie far = Game.ZombieAt(0, 4);
		FireUntil(s, () => hit == null);
		s.Wait(0.5f);
		Assert.True(hit == null && near == null && behind == null);
		Assert.False(far == null);
		// Three kills are recorded, one per zombie, not one per arc.
		Assert.Equal(3, GameData.GetKills(WeaponType.Lightning));
		Game.NoErrors();
	}

	[Fact]
	public void CrossbowBoltsStickAndItsAmmoPickupRefillsIt() {
		PlaySession s = Armed(WeaponType.Crossbow);
		Weapon crossbow = Game.Player.HeldWeapon();
		float full = crossbow.ammo;
		// Firing stops once more than one bolt has been spent.
		FireUntil(s, () => crossbow.ammo < full - 1);
		Assert.True(crossbow.ammo < full);
		Pickup ammo = Game.GivePickup(PrefabFactory.Instance.CreatePickup((int)PickupType.CrossbowAmmo));
		s.Wait(0.1f);
		Assert.True(ammo == null);
		// The crossbow ammo pickup is consumed and refills the crossbow to its starting amount.
		Assert.Equal(full, crossbow.ammo);
		Game.NoErrors();
	}

	[Fact]
	public void CrossbowAmmoStaysWhereItLiesForAnyOtherWeapon() {
		PlaySession s = Armed(WeaponType.Pistol);
		Pickup ammo = Game.GivePickup(PrefabFactory.Instance.CreatePickup((int)PickupType.CrossbowAmmo));
		s.Wait(0.1f);
		// While the pistol is held, the pickup is not taken.
		Assert.False(ammo == null);
		Game.NoErrors();
	}

	[Fact]
	public void TheMoneyCharacterDoublesCoinsAndUpgradesAddAmmo() {
		PlaySession s = Game.Start();
		GameData.UnlockCharacter(CharacterType.MONEY);
		GameData.UpgradePickup(UpgradeItemType.Pistol);
		s.Wait(1.1f);
		Game.GivePickup(PrefabFactory.Instance.CreatePickup((int)PickupType.Coin));
		s.Wait(0.1f);
		// One coin pickup counts as two coins.
		Assert.Equal(2, GameData.GetNumCoins());
		GameObject pistol = PrefabFactory.Instance.CreateWeaponPickup((int)WeaponType.Pistol);
		float ammo = pistol.GetComponent<Weapon>().ammo;
		Game.GivePickup(pistol);
		s.Wait(0.1f);
		// One pistol upgrade adds increasePerUpgrade to the pickup's base ammo.
		Assert.Equal(ammo + pistol.GetComponent<Pickup>().increasePerUpgrade, Game.Player.HeldWeapon().ammo);
		Game.NoErrors();
	}
}
