/*
 * Plays short runs and checks how the player dies, what shield and speed pickups change, how
 * pausing freezes and resumes the world, and how the chosen body behaves at death. Tests place the
 * player, zombies and cleared rows through the Game helpers, then advance time with
 * PlaySession.Wait or poll with Game.Until. WaitForDeathMenu is the shared ending for the two
 * death tests: it polls for up to 15 seconds for the death menu, then checks that the player is
 * dead and the menu object is active.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The player's deaths, power-ups and pause.
/// </summary>
public class PlayerTests {
	static void WaitForDeathMenu(PlaySession s) {
		Game.Until(s, () => GameController.curMenuType == MenuType.DEATH, 15f);
		Assert.True(Game.Player.IsDead());
		Assert.Equal(MenuType.DEATH, GameController.curMenuType);
		Assert.NotNull(Game.Active("DeathMenu"));
	}

	[Fact]
	public void ACarOnTheRoadKillsThePlayer() {
		PlaySession s = Game.Start();
		s.Wait(1.1f);
		Road road = Game.AdvanceTo<Road>();
		Game.Clear(road.Index());
		// The road row is cleared first, so a car arriving later is what kills the player standing
		// on it at x 5.
		Game.Teleport(5f, road.Index());
		WaitForDeathMenu(s);
		Game.NoErrors();
	}

	[Fact]
	public void HoppingIntoWaterWithNoLogDrowns() {
		PlaySession s = Game.Start();
		s.Wait(1.1f);
		Water water = Game.AdvanceTo<Water>();
		Game.Clear(water.Index() - 2, water.Index() - 1);
		Game.Teleport(5f, water.Index() - 1);
		s.Wait(0.1f);
		// Waits until the spot ahead at x 5 has no floater, so the tap lands in open water.
		Game.Until(s, () => water.FloaterAt(5f) == null);
		s.Tap();
		s.Wait(0.3f);
		Assert.True(Game.Player.ShouldDrown());
		WaitForDeathMenu(s);
		Game.NoErrors();
	}

	[Fact]
	public void AShieldSendsAZombieAwayAndEndsOnItsTimer() {
		PlaySession s = Game.Start();
		s.Wait(1.1f);
		Game.Clear(0, 1, 2);
		s.Click("PlayButton");
		Game.GivePickup(PrefabFactory.Instance.CreatePickup((int)PickupType.Shield));
		// The zombie stands one row ahead at the player's x; the shield must keep the player alive
		// through it.
		Zombie zombie = Game.ZombieAt(5, 1);
		s.Wait(3f);
		Assert.False(Game.Player.IsDead());
		Assert.NotNull(Game.Active("ShieldMeter"));
		float fill = Game.Active("ShieldMeter").GetComponent<PowerupGUIItem>().meterFill.fillAmount;
		// After 3 seconds the meter is between 0.5 and 0.7 full; after 9 seconds in all it is
		// gone.
		Assert.InRange(fill, 0.5f, 0.7f);
		s.Wait(6f);
		Assert.Null(Game.Active("ShieldMeter"));
		Game.NoErrors();
	}

	[Fact]
	public void ASpeedPickupMakesHopsFaster() {
		PlaySession s = Game.Start();
		s.Wait(1.1f);
		Game.Clear(0, 1, 2);
		s.Tap();
		s.Wait(1f / 60f);
		// This is the distance covered from z 0 in one 60 Hz frame of the first hop; the 0.5
		// second wait lets that hop finish at z 1.
		float slow = Game.Player.GroundPosition().z;
		s.Wait(0.5f);
		Game.GivePickup(PrefabFactory.Instance.CreatePickup((int)PickupType.Speed));
		s.Wait(0.1f);
		s.Tap();
		s.Wait(1f / 60f);
		// The same frame of the sped-up hop must cover 1.5 times as much: if the first hop moved
		// 0.1, this one reaches z 1.15.
		Assert.Equal((slow) * 1.5f, Game.Player.GroundPosition().z - 1f, 3);
		Game.NoErrors();
	}

	[Fact]
	public void ResumingTheAppMidRunPausesTheGame() {
		PlaySession s = Game.Start();
		s.Wait(1.1f);
		s.Click("PlayButton");
		// Sending the app to the background keeps the state at PLAYING; only the return switches
		// it to PAUSED.
		Host.PauseApplication(true);
		Assert.Equal(GameState.PLAYING, GameData.gameState);
		Host.PauseApplication(false);
		Assert.Equal(GameState.PAUSED, GameData.gameState);
		Assert.NotNull(Game.Active("UnpauseButton"));
		Game.NoErrors();
	}

	[Fact]
	public void PauseStopsTheWorldUntilTheCountdownResumesIt() {
		PlaySession s = Game.Start();
		s.Wait(1.1f);
		s.Click("PlayButton");
		Water water = Game.AdvanceTo<Water>();
		s.Wait(0.5f);
		Floater log = Object.FindObjectOfType<Floater>();
		s.Click("PauseButton");
		Vector3 at = log.transform.position;
		s.Wait(2f);
		Assert.Equal(at, log.transform.position);
		Assert.NotNull(Game.Active("UnpauseButton"));
		s.Click("UnpauseButton");
		Assert.Equal("3", Game.Active("CountDownText").GetComponent<UnityEngine.UI.Text>().text);
		// The countdown starts at 3, so play is still paused at 2.9 seconds and has resumed by
		// 3.1.
		s.Wait(2.9f);
		Assert.Equal(GameState.PAUSED, GameData.gameState);
		s.Wait(0.2f);
		Assert.Equal(GameState.PLAYING, GameData.gameState);
		Assert.NotEqual(at, log.transform.position);
		Assert.Null(Game.Active("CountDown"));
		Game.NoErrors();
	}

	[Theory]
	[InlineData(CharacterType.MONEY)]
	[InlineData(CharacterType.HEADLESSHORSE)]
	public void TheBodyDiesWithThePlayer(CharacterType type) {
		PlaySession s = Game.Start();
		// This is set before the first wait, so the starting player is built with this body.
		GameData.curCharacter = (int)type;
		s.Wait(1.1f);
		Character body = Game.Player.GetComponentInChildren<Character>();
		Gibs[] gibs = body.GetComponentsInChildren<Gibs>();
		Vector3 bob = body.transform.localPosition;
		s.Wait(0.5f);
		// Only the headless horse bobs while idle.
		Assert.Equal(type == CharacterType.HEADLESSHORSE, bob != body.transform.localPosition);
		Game.Clear(1);
		Game.ZombieAt(5, 1);
		s.Click("PlayButton");
		Game.Until(s, () => Game.Player.IsDead(), 5f);
		Assert.All(gibs, g => Assert.True(g.IsGibbing()));
		if (type == CharacterType.MONEY) {
			// The money body's dog is let go: its SpringJoint is removed.
			Assert.Null(((DogWalker)body).dog.GetComponent<SpringJoint>());
		}
		else {
			bob = body.transform.localPosition;
			s.Wait(0.5f);
			Assert.Equal(bob, body.transform.localPosition);
		}
		Game.NoErrors();
	}
}
