using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using Xunit;

/// <summary>
/// One short test a job of the game (shared/JOBS.md), each through the Play scene as play builds it.
/// </summary>
public class JobTests {
	[Fact]
	public void StartOpensTheTitleMenuAfterASecondAndBuildsTheMap() {
		PlaySession s = Game.Start(tutorial: true);
		s.Wait(0.9f);
		Assert.NotNull(Game.Active("InitialBackground"));
		s.Wait(0.2f);
		Assert.Null(Game.Active("InitialBackground"));
		Assert.Equal(MenuType.START, GameController.curMenuType);
		Assert.NotNull(Game.Active("StartMenu"));
		Assert.Null(Game.Active("DeathMenu"));
		s.Wait(1.5f);
		Assert.NotNull(Game.Active("CharactersButton"));
		Assert.Equal(2, AndroidNotificationManager.instance.Scheduled.Count);
		Assert.True(UnityAnalytics.Started);
		for (int i = 0; i < 20; i++) {
			Assert.Equal(i - 8, MapGenerator.Instance.SliceAtIndex(i).Index());
		}
		Assert.IsType<Tutorial>(Game.Row(0));
		Game.NoErrors();
	}

	[Fact]
	public void WorldRecyclesTheOldestRowAsThePlayerAdvances() {
		PlaySession s = Game.Start(tutorial: true);
		s.Wait(1f);
		Slice oldest = MapGenerator.Instance.SliceAtIndex(0);
		for (int i = 0; i < 3; i++) {
			s.Tap();
			s.Wait(0.3f);
		}
		Assert.Equal(3, GameData.GetScore());
		Assert.True(oldest == null);
		Assert.Equal(-6, MapGenerator.Instance.SliceAtIndex(0).Index());
		Assert.Equal(13, MapGenerator.Instance.SliceAtIndex(19).Index());
		Game.NoErrors();
	}

	[Fact]
	public void HopsFollowTapsSwipesAndThePadAndTheScoreIsTheFurthestRow() {
		string prefs = Game.TempFile();
		PlaySession s = Game.Start(prefs: prefs);
		s.Wait(1f);
		Game.Clear(0, 1);
		Game.Row(1).SetWalkability(5, false);
		s.Tap();
		s.Wait(0.3f);
		Assert.Equal(new Vector3(5f, 0.5f, 0f), Game.Player.GroundPosition());
		Assert.Equal(GameState.MENUS, GameData.gameState);
		s.Swipe(Vector2.left);
		s.Wait(0.3f);
		Assert.Equal(GameState.PLAYING, GameData.gameState);
		s.Run("pad up", System.Console.Out);
		s.Wait(0.3f);
		Assert.Equal(new Vector3(4f, 0.5f, 1f), Game.Player.GroundPosition());
		s.Swipe(Vector2.down);
		s.Wait(0.3f);
		Assert.Equal(0, Game.Player.SliceIndex());
		Assert.Equal(1, GameData.GetScore());
		Object.FindObjectOfType<GameController>().PlayerHasDied();
		Assert.Equal(1, GameData.GetTopScore());
		Game.Start(prefs: prefs);
		Assert.Equal(1, GameData.GetTopScore());
		System.IO.File.Delete(prefs);
	}

	[Fact]
	public void ZombiesWakeHopToThePlayerAndKillIt() {
		PlaySession s = Game.Start();
		s.Wait(1f);
		Game.Clear(0, 1, 2);
		Zombie zombie = Game.ZombieAt(5, 2);
		s.Wait(2f);
		Assert.Equal(2f, zombie.transform.position.z);
		s.Click("PlayButton");
		s.Wait(3f);
		Assert.True(Game.Player.IsDead());
		s.Wait(1f);
		Assert.Equal(MenuType.DEATH, GameController.curMenuType);
		Game.NoErrors();
	}

	[Fact]
	public void LogsCarryThePlayerAndWaterDrownsIt() {
		PlaySession s = Game.Start(seed: 2);
		s.Wait(1f);
		s.Click("PlayButton");
		Water water = Game.AdvanceTo<Water>();
		int z = water.Index();
		Game.Clear(z - 1);
		Game.Teleport(5f, z - 1);
		s.Wait(0.1f);
		while (water.FloaterAt(5f) == null || Mathf.Abs(water.FloaterAt(5f).transform.position.x - 5f) > 0.3f) {
			s.Wait(1f / 60f);
		}
		s.Tap();
		s.Wait(0.3f);
		Assert.NotNull(Game.Player.Floater());
		Assert.Equal(z, (int)Game.Player.GroundPosition().z);
		float x = Game.Player.GroundPosition().x;
		s.Wait(0.5f);
		Assert.Equal(water.Speed() * 0.5f, Game.Player.GroundPosition().x - x, 1);
		Assert.False(Game.Player.IsDead());
		s.Wait(12f);
		Assert.True(Game.Player.IsDead());
		Game.NoErrors();
	}

	[Theory]
	[InlineData(WeaponType.Pistol)]
	[InlineData(WeaponType.M16)]
	[InlineData(WeaponType.Shotgun)]
	[InlineData(WeaponType.Laser)]
	[InlineData(WeaponType.RPG)]
	[InlineData(WeaponType.Chainsaw)]
	[InlineData(WeaponType.Lightning)]
	[InlineData(WeaponType.Crossbow)]
	public void EachWeaponKillsAZombieInLineAndIsThrownAwayWhenSpent(WeaponType type) {
		PlaySession s = Game.Start();
		s.Wait(1f);
		Game.Clear(0, 1, 2, 3, 4, 5, 6, 7);
		s.Wait(0.1f);
		Zombie zombie = Game.ZombieAt(5, type == WeaponType.Chainsaw ? 1 : 4);
		Game.GivePickup(PrefabFactory.Instance.CreateWeaponPickup((int)type));
		s.Wait(0.1f);
		Weapon weapon = Game.Player.HeldWeapon();
		Assert.Equal(type, weapon.weaponType);
		float ammo = weapon.ammo;
		s.Click("PlayButton");
		Assert.True(s.Fire());
		for (int i = 0; i < 600 && zombie != null; i++) {
			s.Wait(1f / 60f);
		}
		Assert.True(zombie == null, type + " did not kill");
		Assert.True(weapon.ammo < ammo);
		for (int i = 0; i < 600 && Game.Player.HeldWeapon() != null; i++) {
			s.Wait(1f / 60f);
		}
		Assert.Null(Game.Player.HeldWeapon());
		Assert.False(Game.Player.IsDead());
		if (type != WeaponType.Crossbow) {
			Assert.True(GameData.GetKills(type) >= 1);
		}
		Game.NoErrors();
	}
}
