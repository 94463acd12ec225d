/*
 * Drives the menus of a started game through a PlaySession, by clicking named buttons and sending
 * pad inputs, then checks what each action leaves in GameData, GameController and the active
 * objects. Each test starts its own game and waits 2.7 seconds before touching the menus, and most
 * end with Game.NoErrors. Prizes turns the saved unlock and upgrade counts into one number, so the
 * loot box test can count awards. The controls test reuses one prefs file across two starts to
 * check what is saved.
 */
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What the menus do beyond opening and closing.
/// </summary>
public class MenuTests {
	[Fact]
	public void ACharacterChosenInTheMenuIsTheBodyOfTheNextRun() {
		PlaySession s = Game.Start();
		s.Wait(2.7f);
		Assert.IsType<Character>(Game.Player.GetComponentInChildren<Character>());
		s.Click("CharactersButton");
		// Money is still locked at this point, so pressing play must keep the first character
		// chosen and return to the start menu.
		s.Click("Character_MONEY");
		Assert.True(s.Click("CharacterPlayButton"));
		Assert.Equal((int)CharacterType.CLOWN, GameData.curCharacter);
		Assert.Equal(MenuType.START, GameController.curMenuType);
		// Once Money is unlocked, the same three clicks select it, and the next run's body is a
		// DogWalker.
		GameData.UnlockCharacter(CharacterType.MONEY);
		s.Click("CharactersButton");
		s.Click("Character_MONEY");
		s.Click("CharacterPlayButton");
		s.Wait(0.1f);
		Assert.Equal((int)CharacterType.MONEY, GameData.curCharacter);
		Assert.IsType<DogWalker>(Game.Player.GetComponentInChildren<Character>());
		Game.NoErrors();
	}

	[Fact]
	public void ALootBoxAwardsAPrizeFreeOnceThenForCoins() {
		PlaySession s = Game.Start();
		s.Wait(2.7f);
		s.Click("LootBoxButton");
		Assert.True(s.Click("FreeBoxButton"));
		Assert.Null(Game.Active("FreeBoxButton"));
		// A free box gives exactly one prize and hides its own button.
		Assert.Equal(1, Prizes());
		Assert.NotEqual("", Game.Active("PrizeText").GetComponent<Text>().text);
		// With no coins added, the paid box gives nothing; after adding 150 it gives one more
		// prize and leaves 50 coins.
		s.Click("BuyBoxButton");
		Assert.Equal(1, Prizes());
		GameData.AddCoins(150);
		s.Click("BuyBoxButton");
		Assert.Equal(2, Prizes());
		Assert.Equal(50, GameData.GetNumCoins());
		Game.NoErrors();
	}

	/// <summary>
	/// Characters unlocked beyond the first, and upgrade levels, together.
	/// </summary>
	static int Prizes() {
		// The first character starts unlocked (RuleTests checks this), so it is not counted as a
		// prize.
		int n = GameData.GetNumCharactersUnlocked() - 1;
		foreach (UpgradeItemType t in System.Enum.GetValues(typeof(UpgradeItemType))) {
			n += GameData.GetPickupLevel(t);
		}
		return n;
	}

	[Fact]
	public void TheControlsEditorsChangesSurviveARestart() {
		string prefs = Game.TempFile();
		PlaySession s = Game.Start(prefs: prefs);
		s.Wait(2.7f);
		s.Click("SettingsButton");
		s.Click("ControlsButton");
		s.Click("BiggerButton");
		Assert.True(s.Drag("ControlsEditor", 200f, 300f));
		s.Click("ControlsDoneButton");
		float scale = ControlsEditor.scale;
		// One press of BiggerButton gives a scale of 1.1, compared to three decimal places.
		Assert.Equal(1.1f, scale, 3);
		Assert.Equal(1, ControlsEditor.isOnLeft);
		// A second start on the same prefs file must restore both the scale and the dragged
		// position.
		Game.Start(prefs: prefs).Wait(0.1f);
		Assert.Equal(scale, ControlsEditor.scale);
		Assert.Equal(200f - 88f, ControlsEditor.posX, 1);
		Assert.Equal(300f - 88f, ControlsEditor.posY, 1);
		System.IO.File.Delete(prefs);
	}

	[Fact]
	public void AtTheTitleThePadMovesThroughTheMenuAndHopsOnlyInTheRun() {
		PlaySession s = Game.Start();
		s.Wait(2.7f);
		Game.Clear(0, 1);
		// At the title the pad moves the menu highlight, so the player stays at x 5 on row 0 and
		// the game stays in MENUS.
		s.Pad("right");
		s.Wait(0.3f);
		Assert.Equal(GameState.MENUS, GameData.gameState);
		Assert.Equal(new Vector3(5f, 0.5f, 0f), Game.Player.GroundPosition());
		Assert.Equal("PlayButton", Game.Active("Highlight").transform.parent.name);
		s.Pad("a");
		Assert.Equal(GameState.PLAYING, GameData.gameState);
		// Once playing, up makes the player hop one row forward.
		s.Pad("up");
		s.Wait(0.3f);
		Assert.Equal(1f, Game.Player.GroundPosition().z);
		Game.NoErrors();
	}

	[Fact]
	public void ScrollingThePadToAnUnlockedCharacterChoosesIt() {
		PlaySession s = Game.Start();
		GameData.UnlockCharacter(CharacterType.MONEY);
		s.Wait(2.7f);
		s.Pad("b");
		s.Click("CharactersButton");
		s.Pad("right");
		s.Pad("down");
		s.Pad("a");
		Assert.Equal((int)CharacterType.MONEY, GameData.curCharacter);
		Game.NoErrors();
	}

	[Fact]
	public void APadMovesTheHighlightSubmitsAndGoesBack() {
		PlaySession s = Game.Start();
		s.Wait(2.7f);
		s.Pad("b");
		Assert.NotNull(Game.Active("GamePadButtons"));
		s.Click("SettingsButton");
		Assert.Equal("SoundButton", Game.Active("Highlight").transform.parent.name);
		s.Pad("right");
		// The first move of the highlight hides the pad button overlay and records in PlayerPrefs
		// that it was seen.
		Assert.Null(Game.Active("GamePadButtons"));
		Assert.True(PlayerPrefs.HasKey("seenButtonControls"));
		Assert.Equal("QualityButton", Game.Active("Highlight").transform.parent.name);
		s.Pad("a");
		Assert.Equal(1, GameData.lowQualityMode);
		s.Pad("b");
		Assert.Equal(MenuType.START, GameController.curMenuType);
		GameObject control = Game.Active("ControlButton");
		// After pad input, the control button shows its pad sprite.
		Assert.Same(control.GetComponent<ControlButton>().padSprite, control.GetComponent<Image>().sprite);
		Game.NoErrors();
	}
}
