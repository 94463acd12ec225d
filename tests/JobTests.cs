/*
 * Each test starts the Play scene with Game.Start, runs frames with the session's Wait, Tap,
 * Swipe, Click and Key, and checks the state the game's static managers and scene objects expose
 * afterwards. The tests share static state such as GameData, GameController.curMenuType and each
 * manager's Instance, which is why the assembly turns off parallel runs. Most tests first wait
 * just past one second, when the title background has gone and the start menu is up, and then
 * clear the rows they use so that random obstacles and zombies cannot change the result. Every
 * test but the hop test ends with Game.NoErrors, so any error the host counted during the run
 * fails it.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// One short test a job of the game (shared/JOBS.md), each through the Play scene as play builds it.
/// </summary>
public class JobTests {
	[Fact]
	public void StartOpensTheTitleMenuAfterASecondAndBuildsTheMap() {
		PlaySession s = Game.Start(tutorial: true);
		// The title background is still there at 0.9 s and gone at 1.1 s, so the later tests'
		// Wait(1.1f) is the first wait that reliably reaches the start menu.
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
		Assert.True(ImmersiveMode.instance.IsImmersive);
		// Twenty rows are built at start, holding indices -8 through 11 in order, with row 0 being
		// the tutorial row.
		for (int i = 0; i < 20; i++) {
			Assert.Equal(i - 8, MapGenerator.Instance.SliceAtIndex(i).Index());
		}
		Assert.IsType<Tutorial>(Game.Row(0));
		Game.NoErrors();
	}

	[Fact]
	public void WorldRecyclesTheOldestRowAsThePlayerAdvances() {
		PlaySession s = Game.Start(tutorial: true);
		s.Wait(1.1f);
		Slice oldest = MapGenerator.Instance.SliceAtIndex(0);
		for (int i = 0; i < 3; i++) {
			s.Tap();
			s.Wait(0.3f);
		}
		Assert.Equal(3, GameData.GetScore());
		// A destroyed Unity object compares equal to null, so this shows the oldest row was
		// destroyed, not just moved.
		Assert.True(oldest == null);
		// After three hops the window runs from -6 to 13, still 20 rows (13 - (-6) + 1).
		Assert.Equal(-6, MapGenerator.Instance.SliceAtIndex(0).Index());
		Assert.Equal(13, MapGenerator.Instance.SliceAtIndex(19).Index());
		Game.NoErrors();
	}

	[Fact]
	public void HopsFollowTapsSwipesAndThePadAndTheScoreIsTheFurthestRow() {
		string prefs = Game.TempFile();
		PlaySession s = Game.Start(prefs: prefs);
		s.Wait(1.1f);
		Game.Clear(0, 1);
		// Blocking cell (5, 1) makes the first tap fail, so the player stays on its start cell (5,
		// 0.5, 0) and the game stays in the menus.
		Game.Row(1).SetWalkability(5, false);
		s.Tap();
		s.Wait(0.3f);
		Assert.Equal(new Vector3(5f, 0.5f, 0f), Game.Player.GroundPosition());
		Assert.Equal(GameState.MENUS, GameData.gameState);
		s.Swipe(Vector2.left);
		s.Wait(0.3f);
		Assert.Equal(GameState.PLAYING, GameData.gameState);
		// The earlier left swipe both started play and moved the player to x = 4, so the pad's up
		// hop lands on (4, 0.5, 1).
		s.Run("pad up", System.Console.Out);
		s.Wait(0.3f);
		Assert.Equal(new Vector3(4f, 0.5f, 1f), Game.Player.GroundPosition());
		s.Swipe(Vector2.down);
		s.Wait(0.3f);
		Assert.Equal(0, Game.Player.SliceIndex());
		// Hopping back to row 0 leaves the score at 1, the furthest row reached.
		Assert.Equal(1, GameData.GetScore());
		Object.FindObjectOfType<GameController>().PlayerHasDied();
		Assert.Equal(1, GameData.GetTopScore());
		// Restarting with the same prefs file shows the top score was saved to it.
		Game.Start(prefs: prefs);
		Assert.Equal(1, GameData.GetTopScore());
		System.IO.File.Delete(prefs);
	}

	[Fact]
	public void ZombiesWakeHopToThePlayerAndKillIt() {
		PlaySession s = Game.Start();
		s.Wait(1.1f);
		Game.Clear(0, 1, 2);
		Zombie zombie = Game.ZombieAt(5, 2);
		s.Wait(2f);
		// Before play starts the zombie stays on its row for two seconds; it only hunts after
		// PlayButton.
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
		s.Wait(1.1f);
		s.Click("PlayButton");
		Water water = Game.AdvanceTo<Water>();
		int z = water.Index();
		Game.Clear(z - 1);
		Game.Teleport(5f, z - 1);
		s.Wait(0.1f);
		// Waits up to ten seconds for a floater within 0.3 of x = 5, so the tap lands the player
		// on it rather than in the water.
		Game.Until(s, () => water.FloaterAt(5f) != null && Mathf.Abs(water.FloaterAt(5f).transform.position.x - 5f) < 0.3f);
		s.Tap();
		s.Wait(0.3f);
		Assert.NotNull(Game.Player.Floater());
		Assert.Equal(z, (int)Game.Player.GroundPosition().z);
		float x = Game.Player.GroundPosition().x;
		s.Wait(0.5f);
		// Carried for 0.5 s, the player should move water.Speed() * 0.5 in x, checked to one
		// decimal place.
		Assert.Equal(water.Speed() * 0.5f, Game.Player.GroundPosition().x - x, 1);
		Assert.False(Game.Player.IsDead());
		s.Wait(12f);
		Assert.True(Game.Player.IsDead());
		Game.NoErrors();
	}

	[Theory]
	[InlineData(WeaponType.Pistol)]
	[InlineData(WeaponType.Shotgun)]
	[InlineData(WeaponType.Laser)]
	[InlineData(WeaponType.Chainsaw)]
	[InlineData(WeaponType.Lightning)]
	[InlineData(WeaponType.Crossbow)]
	public void EachWeaponKillsAZombieInLineAndIsThrownAwayWhenSpent(WeaponType type) {
		PlaySession s = Game.Start();
		s.Wait(1.1f);
		Game.Clear(0, 1, 2, 3, 4, 5, 6, 7);
		s.Wait(0.1f);
		// The chainsaw zombie is put on row 1, next to the player, and the other weapons' zombies
		// on row 4 in the same column.
		Zombie zombie = Game.ZombieAt(5, type == WeaponType.Chainsaw ? 1 : 4);
		Game.GivePickup(PrefabFactory.Instance.CreateWeaponPickup((int)type));
		s.Wait(0.1f);
		Weapon weapon = Game.Player.HeldWeapon();
		Assert.Equal(type, weapon.weaponType);
		float ammo = weapon.ammo;
		s.Click("PlayButton");
		Assert.True(s.Fire());
		Game.Until(s, () => zombie == null);
		Assert.True(zombie == null, type + " did not kill");
		// Firing must use ammo, and the spent weapon must then leave the player's hands.
		Assert.True(weapon.ammo < ammo);
		Game.Until(s, () => Game.Player.HeldWeapon() == null);
		Assert.Null(Game.Player.HeldWeapon());
		Assert.False(Game.Player.IsDead());
		// The crossbow is left out of the kill-count check.
		if (type != WeaponType.Crossbow) {
			Assert.True(GameData.GetKills(type) >= 1);
		}
		Game.NoErrors();
	}

	[Fact]
	public void CoinsCountAndTheMagnetPullsThemOnItsTimer() {
		PlaySession s = Game.Start();
		s.Wait(1.1f);
		Game.Clear(0, 1, 2, 3);
		// All other pickups are removed so the coin count depends only on the two coins placed
		// here.
		foreach (Pickup other in Object.FindObjectsOfType<Pickup>()) {
			Object.Destroy(other.gameObject);
		}
		s.Click("PlayButton");
		Game.GivePickup(PrefabFactory.Instance.CreatePickup((int)PickupType.Coin));
		s.Wait(0.1f);
		Assert.Equal(1, GameData.GetNumCoins());
		Game.GivePickup(PrefabFactory.Instance.CreatePickup((int)PickupType.Magnet));
		GameObject coin = PrefabFactory.Instance.CreatePickup((int)PickupType.Coin);
		// The second coin sits three rows ahead; only the magnet can bring it to the player within
		// the next two seconds.
		coin.transform.position = Game.Player.GroundPosition() + new Vector3(0f, 0f, 3f);
		s.Wait(0.1f);
		Assert.NotNull(Game.Active("MagnetMeter"));
		s.Wait(2f);
		Assert.True(coin == null);
		Assert.Equal(2, GameData.GetNumCoins());
		// After ten seconds in all, the magnet meter is gone.
		s.Wait(8f);
		Assert.Null(Game.Active("MagnetMeter"));
		Game.NoErrors();
	}

	[Fact]
	public void DeathOpensTheDeathMenuAndReplayKeepsTopScoreAndCoins() {
		PlaySession s = Game.Start();
		s.Wait(1.1f);
		Game.Clear(0, 1, 2);
		s.Tap();
		s.Wait(0.5f);
		GameData.AddCoins(5);
		// The player has hopped to (5, 1), so a zombie on (4, 1) is next to it and kills it within
		// four seconds.
		Game.ZombieAt(4, 1);
		s.Wait(4f);
		Assert.Equal(MenuType.DEATH, GameController.curMenuType);
		Assert.Equal("1", ((UnityEngine.UI.Text)Game.Active("ScoreText").GetComponent<UnityEngine.UI.Text>()).text);
		Assert.Equal("1", Game.Active("TopScoreText").GetComponent<UnityEngine.UI.Text>().text);
		s.Click("ReplayButton");
		s.Wait(1.1f);
		Assert.False(Game.Player.IsDead());
		Assert.Equal(0, GameData.GetScore());
		Assert.Equal(MenuType.START, GameController.curMenuType);
		// Replay resets the score to 0 but keeps the top score of 1 and the five coins.
		Assert.Equal(1, GameData.GetTopScore());
		Assert.Equal(5, GameData.GetNumCoins());
		Game.NoErrors();
	}

	[Fact]
	public void MenusOpenFromTheirButtonsAndStepBack() {
		PlaySession s = Game.Start();
		s.Wait(2.7f);
		// Each entry is the button that opens a menu, that menu's object, and the button that
		// closes it.
		string[][] menus = {
			new[] { "CharactersButton", "CharacterMenu", "CharacterBackButton" },
			new[] { "WeaponsButton", "WeaponMenu", "WeaponsBackButton" },
			new[] { "LootBoxButton", "LootBoxMenu", "LootBoxBackButton" },
			new[] { "CoinsButton", "CoinsMenu", "CoinsBackButton" },
			new[] { "SettingsButton", "SettingsMenu", "SettingsBackButton" }
		};
		foreach (string[] m in menus) {
			Assert.True(s.Click(m[0]), m[0]);
			Assert.NotNull(Game.Active(m[1]));
			Assert.Null(Game.Active("PlayButton"));
			Assert.True(s.Click(m[2]), m[2]);
			Assert.Null(Game.Active(m[1]));
			Assert.NotNull(Game.Active("PlayButton"));
		}
		s.Click("CharactersButton");
		// Escape from the character menu returns to the start menu, as its back button does.
		s.Key(KeyCode.Escape);
		Assert.Equal(MenuType.START, GameController.curMenuType);
		s.Click("SettingsButton");
		s.Click("ControlsButton");
		Assert.NotNull(Game.Active("ControlsEditor"));
		s.Click("ControlsDoneButton");
		Assert.NotNull(Game.Active("SettingsMenu"));
		Game.NoErrors();
	}

	[Fact]
	public void TheTutorialBeginsWithTheHopHintAndTheNextTriggerSwapsIt() {
		PlaySession s = Game.Start(tutorial: true);
		s.Wait(1.1f);
		Assert.NotNull(Game.Active("HopHint"));
		Assert.Null(Game.Active("TurnRightHint"));
		for (int i = 0; i < 3; i++) {
			s.Tap();
			s.Wait(0.3f);
		}
		Assert.Null(Game.Active("HopHint"));
		Assert.NotNull(Game.Active("TurnRightHint"));
		s.Wait(4f);
		Assert.Null(Game.Active("TurnRightHint"));
		Game.NoErrors();
	}

	/// <summary>
	/// Returns the first score tag whose name text matches, or null when none does.
	/// </summary>
	static ZombieScoreTag Tag(string name) {
		foreach (ZombieScoreTag tag in Object.FindObjectsOfType<ZombieScoreTag>()) {
			if (tag.nameTextMesh.text == name) {
				return tag;
			}
		}
		return null;
	}

	[Fact]
	public void SignedInOtherPlayersStandAsTaggedScoreZombiesOnTheirRows() {
		// Each line is a score then a name, and the name may contain spaces, as "Bob Smith" does.
		string scores = Game.TempFile("60 Alice", "75 Bob Smith", "20 Carol");
		PlaySession s = Game.Start(scores: scores);
		s.Wait(2.7f);
		s.Click("SettingsButton");
		s.Click("SignInButton");
		s.Wait(0.1f);
		Assert.True(GameServiceManager.Instance.IsConnected());
		Assert.NotNull(Game.Active("SignOutButton"));
		s.Click("LeaderboardButton");
		Assert.Equal(1, UM_GameServiceManager.instance.LeaderBoardUIShownCount);
		Game.AdvanceMap(55);
		ZombieScoreTag alice = Tag("Alice");
		Assert.Equal(60, alice.transform.position.z);
		Assert.Equal("60", alice.scoreTextMesh.text);
		// Damage of 3 on Alice's tagged zombie is expected to unlock the friend-kill achievement
		// checked below.
		Zombie zombie = (Zombie)Game.Row(60).EnemyAt(alice.transform.position.x);
		zombie.Damage(3, zombie.transform.position, Vector3.zero, DestructionEffect.None, true);
		Game.AdvanceMap(70);
		Assert.Equal(75, Tag("Bob Smith").transform.position.z);
		// By progress 70 no tag for Carol, at 20, is found.
		Assert.Null(Tag("Carol"));
		Assert.Contains("friendKillAchievement", UM_GameServiceManager.instance.UnlockedAchievements);
		System.IO.File.Delete(scores);
		Game.NoErrors();
	}

	[Fact]
	public void ARewardedVideoPaysCoinsAndHidesItsButton() {
		PlaySession s = Game.Start();
		s.Wait(2.7f);
		s.Click("CoinsButton");
		Assert.True(s.Click("VideoButton"));
		// The video pays at once, but the coin text shows 50 only after 2.5 seconds.
		Assert.Equal(50, GameData.GetNumCoins());
		Assert.Null(Game.Active("VideoButton"));
		s.Wait(2.5f);
		Assert.Equal("50", Game.Active("CoinText").GetComponent<UnityEngine.UI.Text>().text);
		Game.NoErrors();
	}

	[Fact]
	public void RecordingFollowsPauseAndTheDeathScreenShares() {
		PlaySession s = Game.Start();
		s.Wait(1.1f);
		Game.Clear(0, 1);
		s.Tap();
		s.Wait(0.1f);
		Assert.True(Everyplay.IsRecording());
		s.Click("PauseButton");
		Assert.True(Everyplay.IsPaused());
		s.Click("UnpauseButton");
		s.Wait(3.1f);
		Assert.False(Everyplay.IsPaused());
		// The death camera's x follows the player's.
		Assert.Equal(Game.Player.transform.position.x, DeathCamera.Instance.transform.position.x);
		Object.FindObjectOfType<GameController>().PlayerHasDied();
		s.Click("ShareButton");
		Assert.Equal(1, AndroidSocialGate.ShareCount);
		s.Click("SocialVideoButton");
		Assert.Equal("/feed/game", Everyplay.LastShownPath);
		Game.NoErrors();
	}

	[Fact]
	public void LowQualityAndSoundOffTakeEffect() {
		PlaySession s = Game.Start();
		s.Wait(2.7f);
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(PrefabFactory.Instance.CreateBurningCar_Random().GetComponentInChildren<ParticleFix>().IsPlaying());
		s.Click("SettingsButton");
		s.Click("SoundButton");
		s.Click("QualityButton");
		Assert.Equal(0f, AudioListener.volume);
		// Reloading the scene checks that sound-off and low quality persist: volume stays 0, fog
		// and shadows are off, a flat backdrop is used and the burning car's particles no longer
		// play.
		Application.LoadLevel("Play");
		s.Wait(2.7f);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Null(Game.Active("Fog"));
		Assert.NotNull(Game.Active("FlatBackdrop"));
		Assert.Equal(LightShadows.None, Game.Active("Sun").GetComponent<Light>().shadows);
		Assert.False(PrefabFactory.Instance.CreateBurningCar_Random().GetComponentInChildren<ParticleFix>().IsPlaying());
		Game.NoErrors();
	}
}
