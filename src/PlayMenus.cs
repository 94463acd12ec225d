/*
 * Builds the Play scene's UI in code: Build makes a canvas, then builds each menu through a
 * private builder that adds the controller component, its child widgets and its buttons, and
 * stores the result on the GameController. The builders share the static canvas field, which Build
 * sets first, and a few small helpers (ui, panel, button, padButton, text, padSupport) that every
 * menu uses. Build's order matters: the gameplay UI must exist before the start menu, which reads
 * the player's fire control, and the full-screen images come last so they draw above the menus.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The Play scene's screen-space UI, in pixels of a 1080 x 1920 screen: the menus, the gameplay UI
/// and the tutorial hints, with their buttons wired as the Inspector would. Every menu starts
/// active, so its scripts wake with the scene, and the initial background covers them until
/// GameController opens the title menu. Buttons are named so that they can be found by name.
/// </summary>
public static class PlayMenus {
	/// <summary>
	/// Set once by Build and read by panel and tutorialHints, which parent to it, so those helpers
	/// can only run after Build has set it.
	/// </summary>
	private static Transform canvas;

	public static void Build(GameController gc, AdsManager ads, MainPlayer player) {
		// With the canvas pivot at zero, its children's local positions count in pixels from its
		// bottom-left corner, so (540, 960) is the centre of the 1080 x 1920 area.
		canvas = PlayScene.Make("Canvas", null, typeof(RectTransform)).transform;
		((RectTransform)canvas).sizeDelta = new Vector2(1080f, 1920f);
		((RectTransform)canvas).pivot = Vector2.zero;

		// Must run before startMenu: gameplayUI sets player.fireControl, which the next line reads
		// to give the start menu the fire control it slides in.
		gc.gameplayUI = gameplayUI(gc, player);
		gc.startMenu = startMenu(gc, player.fireControl.GetComponent<SlideInGUIItem>());
		// gc.button is the start menu's Play button, read from the controller just built.
		gc.button = gc.startMenu.playButton;
		gc.characterMenu = characterMenu(gc);
		gc.weaponMenu = weaponMenu(gc);
		gc.lootBoxMenu = lootBoxMenu(gc);
		gc.coinsMenu = coinsMenu(gc, ads);
		// The ad manager's callback object is the coins menu, so it can only be set once coinsMenu
		// has returned.
		ads.callbackObj = gc.coinsMenu.gameObject;
		gc.deathMenu = deathMenu(gc, ads);
		gc.settingsMenu = settingsMenu(gc);
		gc.controlsMenuController = controlsMenu(gc);
		tutorialHints();

		// The pad button panel starts hidden; the pad screen and the control button below both get
		// a reference to it.
		GameObject padButtons = ui("GamePadButtons", canvas, new Vector2(540f, 960f), new Vector2(800f, 600f), typeof(Image), typeof(GamePadButtons));
		padButtons.SetActive(false);
		ui("GamePadScreen", canvas, Vector2.zero, Vector2.zero, typeof(GamePadButtonsScreen))
			.GetComponent<GamePadButtonsScreen>().gamePadButtonsObj = padButtons;
		// The control button is parented to the start menu, so it shows and hides with it; its
		// click is wired at the end of this block because button was given no action.
		ControlButton controlButton = button("ControlButton", gc.startMenu.transform, new Vector2(980f, 1800f), null).AddComponent<ControlButton>();
		controlButton.gameController = gc;
		controlButton.touchSprite = new Sprite();
		controlButton.padSprite = new Sprite();
		controlButton.gamePadButtonsObj = padButtons;
		controlButton.GetComponent<Button>().onClick.AddListener(controlButton.OnClick);

		// Made after every menu, so it is a later sibling and draws over them, hiding the menus
		// until GameController changes it.
		gc.initialBackground = ui("InitialBackground", canvas, new Vector2(540f, 960f), new Vector2(1080f, 1920f), typeof(Image));
		// The title image starts inactive and is handed to GameController as its FadeUIImage.
		GameObject title = ui("TitleImage", canvas, new Vector2(540f, 960f), new Vector2(1080f, 1920f), typeof(Image), typeof(FadeUIImage));
		title.SetActive(false);
		gc.titleBG = title.GetComponent<FadeUIImage>();
		// The vignette is the canvas's last child, so it draws over everything else.
		ui("Vignette", canvas, new Vector2(540f, 960f), new Vector2(1080f, 1920f), typeof(Image), typeof(ConsumeNoTouches));
	}

	////////////////////////////////////////
	///            Building blocks
	////////////////////////////////////////

	private static GameObject ui(string name, Transform parent, Vector2 position, Vector2 size, params Type[] types) {
		// RectTransform is put first in the list, and the caller's types are copied after it from
		// index 1; with no types the list holds RectTransform alone.
		Type[] all = new Type[types.Length + 1];
		all[0] = typeof(RectTransform);
		types.CopyTo(all, 1);
		GameObject o = PlayScene.Make(name, parent, all);
		RectTransform rt = (RectTransform)o.transform;
		// The position is local to the parent's pivot, with z at zero; the size goes into
		// sizeDelta.
		rt.localPosition = new Vector3(position.x, position.y, 0f);
		rt.sizeDelta = size;
		return o;
	}

	private static GameObject panel(string name) {
		// A full-canvas panel: 1080 x 1920 at the canvas origin.
		return ui(name, canvas, Vector2.zero, new Vector2(1080f, 1920f));
	}

	private static GameObject button(string name, Transform parent, Vector2 position, UnityAction onClick) {
		// Every button is 300 x 120; a null onClick leaves it unwired for callers that add their
		// listener later, as Build does for the control button.
		GameObject o = ui(name, parent, position, new Vector2(300f, 120f), typeof(Image), typeof(Button));
		if (onClick != null) {
			o.GetComponent<Button>().onClick.AddListener(onClick);
		}
		return o;
	}

	/// <summary>
	/// A button that a game pad can select, with the highlight it shows while selected.
	/// </summary>
	private static MenuSelectionItem padButton(string name, Transform parent, Vector2 position, UnityAction onClick) {
		GameObject o = button(name, parent, position, onClick);
		MenuSelectionItem item = o.AddComponent<MenuSelectionItem>();
		// The highlight is 320 x 140, 20 pixels larger than the 300 x 120 button, so, centred on
		// it, it leaves a 10-pixel margin on each side.
		item.highlight = ui("Highlight", o.transform, Vector2.zero, new Vector2(320f, 140f), typeof(Image));
		return item;
	}

	private static Text text(string name, Transform parent, Vector2 position) {
		// Text boxes are 600 x 100.
		return ui(name, parent, position, new Vector2(600f, 100f), typeof(Text)).GetComponent<Text>();
	}

	/// <summary>
	/// Pad support for a menu: the items in order, and the one Action2 presses.
	/// </summary>
	private static void padSupport(GameObject menu, MenuSelectionItem backButton, params MenuSelectionItem[] items) {
		// The controller support gets the items in the order given and the back button, which may
		// be null, as it is on the start and death menus.
		MenuControllerSupport support = menu.AddComponent<MenuControllerSupport>();
		support.menuItems = items;
		support.backButton = backButton;
	}

	////////////////////////////////////////
	///            Menus
	////////////////////////////////////////

	private static StartMenuController startMenu(GameController gc, SlideInGUIItem fireControl) {
		GameObject menu = panel("StartMenu");
		StartMenuController c = menu.AddComponent<StartMenuController>();
		// The intro image starts hidden.
		c.intro = ui("Intro", menu.transform, new Vector2(540f, 1200f), new Vector2(900f, 400f), typeof(Image));
		c.intro.SetActive(false);
		MenuSelectionItem play = padButton("PlayButton", menu.transform, new Vector2(540f, 700f), gc.StartPlaying);
		// The Play button flashes yellow.
		play.gameObject.AddComponent<ButtonFlash>().flashColor = Color.yellow;
		c.playButton = play.gameObject;
		// names and actions are parallel arrays: button i gets actions[i], so both must keep the
		// same length and order.
		string[] names = { "CharactersButton", "WeaponsButton", "LootBoxButton", "CoinsButton", "SettingsButton" };
		UnityAction[] actions = { gc.OpenCharacterMenu, gc.OpenWeaponsMenu, gc.OpenLootBoxMenu, gc.OpenCoinsMenu, gc.OpenSettingsMenu };
		c.menuItems = new SlideInGUIItem[names.Length];
		// One slot more than the names, because index 0 holds Play; button i goes in slot i + 1.
		MenuSelectionItem[] items = new MenuSelectionItem[names.Length + 1];
		items[0] = play;
		for (int i = 0; i < names.Length; i++) {
			// The buttons sit 180 pixels apart at y 400: i = 0 at x 180, i = 4 at x 900. Each
			// starts inactive and gets a SlideInGUIItem that the controller keeps in menuItems.
			MenuSelectionItem item = padButton(names[i], menu.transform, new Vector2(180f + 180f * i, 400f), actions[i]);
			item.gameObject.SetActive(false);
			c.menuItems[i] = item.gameObject.AddComponent<SlideInGUIItem>();
			items[i + 1] = item;
		}
		// The only gameplay item is the fire control passed in from Build.
		c.gameplayItems = new SlideInGUIItem[] { fireControl };
		padSupport(menu, null, items);
		return c;
	}

	/// <summary>
	/// The characters stand in a row that the menu's scroll moves; choosing one selects it, as
	/// scrolling it to the centre does. A d-pad press scrolls by one character.
	/// </summary>
	private static CharacterMenuController characterMenu(GameController gc) {
		GameObject menu = panel("CharacterMenu");
		CharacterMenuController c = menu.AddComponent<CharacterMenuController>();
		c.gc = gc;
		// Each member of the row gets a MenuCharacter and a Button next to its Transform.
		ScrollBox3D box = scrollRow(menu, "Character", typeof(CharacterType), typeof(MenuCharacter), typeof(Button));
		// GetComponentsInChildren returns the characters in hierarchy order, which is the order in
		// which scrollRow made them from Enum.GetValues.
		MenuCharacter[] characters = box.GetComponentsInChildren<MenuCharacter>();
		for (int i = 0; i < characters.Length; i++) {
			MenuCharacter mc = characters[i];
			// The index is cast back to the enum, so it names the matching member only while
			// CharacterType's values run 0, 1, 2, ... in order.
			mc.characterType = (CharacterType)i;
			// The child named Locked becomes the sign that MenuCharacter shows for a locked
			// character.
			mc.lockedSign = PlayScene.Child(mc.gameObject, "Locked", Vector3.up);
			mc.GetComponent<Button>().onClick.AddListener(mc.Choose);
		}
		c.scrollBox = box;

		GameObject scroll = ui("CharacterScroll", menu.transform, new Vector2(540f, 960f), new Vector2(960f, 400f), typeof(ScrollRect), typeof(ScrollableMenuSelectionItem));
		// The scroll drives the 3D row, and on the next listener it also drives the selection.
		scroll.GetComponent<ScrollRect>().onValueChanged.AddListener(box.Scrolled);
		// The horizontal position picks the nearest character: with three characters, x = 0.6
		// gives Round(0.6 * 2) = Round(1.2) = 1, the second; x = 0 and x = 1 give the first and
		// the last.
		scroll.GetComponent<ScrollRect>().onValueChanged.AddListener(v => characters[(int)Mathf.Round(v.x * (characters.Length - 1))].Choose());
		ScrollableMenuSelectionItem scrollItem = scroll.GetComponent<ScrollableMenuSelectionItem>();
		scrollItem.scrollScale = 1000f;
		// The highlight is 20 pixels larger than the 960 x 400 scroll.
		scrollItem.highlight = ui("Highlight", scroll.transform, Vector2.zero, new Vector2(980f, 420f), typeof(Image));
		ui("UnlockedCounter", menu.transform, new Vector2(540f, 1500f), new Vector2(300f, 100f), typeof(Text), typeof(UnlockedCharactersCounter));
		MenuSelectionItem play = padButton("CharacterPlayButton", menu.transform, new Vector2(540f, 500f), c.PlayPressed);
		MenuSelectionItem back = padButton("CharacterBackButton", menu.transform, new Vector2(150f, 1800f), gc.OpenLastMenu);
		// The scroll is the first pad item, ahead of Play and Back.
		padSupport(menu, back, scrollItem, play, back);
		return c;
	}

	/// <summary>
	/// The weapons and their upgrade levels, in a row the menu can scroll.
	/// </summary>
	private static WeaponMenuController weaponMenu(GameController gc) {
		GameObject menu = panel("WeaponMenu");
		WeaponMenuController c = menu.AddComponent<WeaponMenuController>();
		// No types are passed after the enum, so the weapon row's members carry only a Transform.
		c.scrollBox = scrollRow(menu, "Weapon", typeof(WeaponType));
		MenuSelectionItem back = padButton("WeaponsBackButton", menu.transform, new Vector2(150f, 1800f), gc.OpenLastMenu);
		// The back button is the only pad item.
		padSupport(menu, back, back);
		return c;
	}

	/// <summary>
	/// A row of the enum's members, Name_MEMBER two units apart, that the menu's scroll moves.
	/// </summary>
	private static ScrollBox3D scrollRow(GameObject menu, string name, Type members, params Type[] types) {
		// The row is made with PlayScene.Make rather than ui, so it and its members have plain
		// Transforms.
		GameObject row = PlayScene.Make(name + "Row", menu.transform, typeof(ScrollBox3D));
		ScrollBox3D box = row.GetComponent<ScrollBox3D>();
		int i = 0;
		// Enum.GetValues yields the members in order of value, and concatenation uses each
		// member's name, giving names such as Character_CLOWN.
		foreach (object member in Enum.GetValues(members)) {
			Transform item = PlayScene.Make(name + "_" + member, row.transform, types).transform;
			// Members sit two units apart on x: the first at 0, the fourth at 6.
			item.localPosition = new Vector3(2f * i++, 0f, 0f);
			// firstInList takes the first member; lastInList is overwritten on each pass and ends
			// on the last. For an enum without members, both stay null.
			if (box.firstInList == null) {
				box.firstInList = item;
			}
			box.lastInList = item;
		}
		// The scroll panel is a 960 x 400 rect at the screen centre.
		box.scrollPanel = (RectTransform)ui(name + "Panel", menu.transform, new Vector2(540f, 960f), new Vector2(960f, 400f)).transform;
		return box;
	}

	/// <summary>
	/// A box's prizes: every character but the first, and a level of every upgradable pickup.
	/// </summary>
	private static LootBoxMenuController lootBoxMenu(GameController gc) {
		GameObject menu = panel("LootBoxMenu");
		LootBoxMenuController c = menu.AddComponent<LootBoxMenuController>();
		Array characters = Enum.GetValues(typeof(CharacterType));
		Array items = Enum.GetValues(typeof(UpgradeItemType));
		// One slot per character less one, because the loop below skips CLOWN, plus one per
		// upgrade item: 4 characters and 6 items would give 3 + 6 = 9 slots.
		c.trophies = new TrophyItem[characters.Length - 1 + items.Length];
		// n is the next free slot; both loops share it, so the upgrade trophies follow the
		// characters.
		int n = 0;
		foreach (CharacterType type in characters) {
			if (type != CharacterType.CLOWN) {
				TrophyItem t = trophy(menu, "Character", type.ToString());
				t.isCharacter = true;
				t.characterType = type;
				c.trophies[n++] = t;
			}
		}
		foreach (UpgradeItemType type in items) {
			// Upgrade trophies leave isCharacter at its default.
			TrophyItem t = trophy(menu, "Upgrade", type.ToString());
			t.itemType = type;
			c.trophies[n++] = t;
		}
		c.prizeText = text("PrizeText", menu.transform, new Vector2(540f, 1300f));
		// Free and Buy stand side by side at y 700, 400 pixels apart.
		MenuSelectionItem free = padButton("FreeBoxButton", menu.transform, new Vector2(340f, 700f), c.OpenFreeBox);
		c.freeBoxButton = free.gameObject;
		MenuSelectionItem buy = padButton("BuyBoxButton", menu.transform, new Vector2(740f, 700f), c.BuyBox);
		MenuSelectionItem back = padButton("LootBoxBackButton", menu.transform, new Vector2(150f, 1800f), gc.OpenLastMenu);
		padSupport(menu, back, free, buy, back);
		return c;
	}

	private static TrophyItem trophy(GameObject menu, string trophyName, string thingName) {
		// Trophies are made with PlayScene.Make, so they have plain Transforms, named Trophy_
		// followed by the thing's name.
		TrophyItem t = PlayScene.Make("Trophy_" + thingName, menu.transform, typeof(TrophyItem)).GetComponent<TrophyItem>();
		t.trophyName = trophyName;
		t.thingName = thingName;
		return t;
	}

	private static CoinsMenuController coinsMenu(GameController gc, AdsManager ads) {
		GameObject menu = panel("CoinsMenu");
		CoinsMenuController c = menu.AddComponent<CoinsMenuController>();
		c.adsManager = ads;
		// The coin text carries an AudioSource next to its CoinText, and the CoinText gets its
		// clip on the next lines.
		GameObject coins = ui("CoinText", menu.transform, new Vector2(540f, 1400f), new Vector2(400f, 120f), typeof(Text), typeof(AudioSource), typeof(CoinText));
		CoinText coinText = coins.GetComponent<CoinText>();
		coinText.coinSound = new AudioClip();
		// PlusCoins is a child of the coin text, 250 pixels to its right, and starts hidden; its
		// Text is its own child at its centre.
		GameObject plus = ui("PlusCoins", coins.transform, new Vector2(250f, 0f), new Vector2(200f, 100f), typeof(PlusCoins));
		plus.GetComponent<PlusCoins>().text = text("PlusCoinsText", plus.transform, Vector2.zero);
		plus.SetActive(false);
		coinText.plusCoins = plus.GetComponent<PlusCoins>();
		c.coinText = coinText;
		MenuSelectionItem video = padButton("VideoButton", menu.transform, new Vector2(540f, 900f), c.WatchVideo);
		c.videoButton = video.gameObject;
		MenuSelectionItem back = padButton("CoinsBackButton", menu.transform, new Vector2(150f, 1800f), gc.OpenLastMenu);
		padSupport(menu, back, video, back);
		return c;
	}

	private static DeathMenuController deathMenu(GameController gc, AdsManager ads) {
		GameObject menu = panel("DeathMenu");
		DeathMenuController c = menu.AddComponent<DeathMenuController>();
		c.adsManager = ads;
		c.scoreText = text("ScoreText", menu.transform, new Vector2(540f, 1500f));
		c.topScoreText = text("TopScoreText", menu.transform, new Vector2(540f, 1350f));
		// This uses the start menu's parallel-array scheme; Replay is the death menu's own action,
		// and the rest are GameController's.
		string[] names = { "ReplayButton", "ShareButton", "SocialVideoButton", "CharactersButton", "WeaponsButton", "LootBoxButton", "CoinsButton" };
		UnityAction[] actions = { c.Replay, gc.ShareLatestScreenshot, gc.ShowSocialVideoUI, gc.OpenCharacterMenu, gc.OpenWeaponsMenu, gc.OpenLootBoxMenu, gc.OpenCoinsMenu };
		MenuSelectionItem[] items = new MenuSelectionItem[names.Length];
		for (int i = 0; i < names.Length; i++) {
			// Three columns 360 pixels apart, rows 200 apart from y 1000: i = 4 gives x 180 + 360
			// = 540 and y 1000 - 200 = 800; the seventh button, i = 6, starts a third row alone at
			// (180, 600).
			items[i] = padButton(names[i], menu.transform, new Vector2(180f + 360f * (i % 3), 1000f - 200f * (i / 3)), actions[i]);
		}
		padSupport(menu, null, items);
		return c;
	}

	/// <summary>
	/// Opened from the title menu; its back button returns there (GameController returns to no
	/// settings or controls menu), and the controls menu's done button returns here.
	/// </summary>
	private static SettingsMenuController settingsMenu(GameController gc) {
		GameObject menu = panel("SettingsMenu");
		SettingsMenuController c = menu.AddComponent<SettingsMenuController>();
		c.soundText = text("SoundText", menu.transform, new Vector2(540f, 1500f));
		c.qualityText = text("QualityText", menu.transform, new Vector2(540f, 1400f));
		string[] names = { "SoundButton", "QualityButton", "SignInButton", "SignOutButton", "LeaderboardButton", "AchievementsButton", "ControlsButton", "SettingsBackButton" };
		// The back action is a lambda because OpenPlayMenu takes an argument, which a UnityAction
		// cannot pass.
		UnityAction[] actions = { c.ToggleSound, c.ToggleQuality, c.SignIn, c.SignOut, c.ShowLeaderboard, c.ShowAchievements, gc.OpenControlsMenu, () => gc.OpenPlayMenu(false) };
		MenuSelectionItem[] items = new MenuSelectionItem[names.Length];
		for (int i = 0; i < names.Length; i++) {
			// Two columns from x 360 and rows 150 apart from y 1200: the back button, i = 7, lands
			// at (720, 750).
			items[i] = padButton(names[i], menu.transform, new Vector2(360f + 360f * (i % 2), 1200f - 150f * (i / 2)), actions[i]);
		}
		// These indices follow names, where 2 is SignInButton and 3 is SignOutButton, so
		// reordering names means updating them.
		c.signInButton = items[2].gameObject;
		c.signOutButton = items[3].gameObject;
		padSupport(menu, items[items.Length - 1], items);
		return c;
	}

	/// <summary>
	/// The controls editor: the on-screen control (bottom-left pivot) that bigger, smaller and a drag
	/// change, kept by the editor in PlayerPrefs.
	/// </summary>
	private static ControlsMenuController controlsMenu(GameController gc) {
		GameObject menu = panel("ControlsMenu");
		ControlsMenuController c = menu.AddComponent<ControlsMenuController>();
		// The editor's rect matches the fire control's in gameplayUI: 160 x 160 at (860, 200),
		// with its pivot at the bottom-left.
		GameObject editorGO = ui("ControlsEditor", menu.transform, new Vector2(860f, 200f), new Vector2(160f, 160f), typeof(Image), typeof(ControlsEditor), typeof(EventTrigger));
		((RectTransform)editorGO.transform).pivot = Vector2.zero;
		ControlsEditor editor = editorGO.GetComponent<ControlsEditor>();
		EventTrigger.Entry drag = new EventTrigger.Entry();
		drag.eventID = EventTriggerType.Drag;
		// The drag entry drops the event data and calls OnDrag with no argument.
		drag.callback.AddListener(data => editor.OnDrag());
		editorGO.GetComponent<EventTrigger>().triggers.Add(drag);
		MenuSelectionItem bigger = padButton("BiggerButton", menu.transform, new Vector2(340f, 1000f), editor.OnBigger);
		MenuSelectionItem smaller = padButton("SmallerButton", menu.transform, new Vector2(740f, 1000f), editor.OnSmaller);
		// The done button reopens the settings menu.
		MenuSelectionItem done = padButton("ControlsDoneButton", menu.transform, new Vector2(150f, 1800f), gc.OpenSettingsMenu);
		padSupport(menu, done, bigger, smaller, done);
		return c;
	}

	////////////////////////////////////////
	///            Gameplay UI
	////////////////////////////////////////

	/// <summary>
	/// Pause and unpause, the resume countdown, the fire control (which slides in at the controls
	/// editor's place when a run starts) and the power-up meters.
	/// </summary>
	private static GameObject gameplayUI(GameController gc, MainPlayer player) {
		GameObject gameplay = panel("GameplayUI");
		// Pause is wrapped in a lambda so that it can be passed true.
		gc.pauseButton = button("PauseButton", gameplay.transform, new Vector2(980f, 1820f), () => gc.Pause(true));
		// The unpause button sits at the screen centre and starts hidden; pressing it runs the
		// pause countdown.
		gc.unpauseButton = button("UnpauseButton", gameplay.transform, new Vector2(540f, 960f), gc.RunPauseCountdown);
		gc.unpauseButton.SetActive(false);
		// The countdown is a 200 x 200 box above the centre, with its Text as a child; it gets the
		// GameController and starts hidden.
		GameObject countDown = ui("CountDown", gameplay.transform, new Vector2(540f, 1100f), new Vector2(200f, 200f), typeof(CountDown));
		countDown.GetComponent<CountDown>().gameController = gc;
		countDown.GetComponent<CountDown>().text = text("CountDownText", countDown.transform, Vector2.zero);
		countDown.SetActive(false);
		gc.countDown = countDown.GetComponent<CountDown>();

		// With its pivot at the bottom-left, the fire control's square spans (860, 200) to (1020,
		// 360); it starts hidden, and the player gets its RectTransform, which startMenu then
		// reads.
		GameObject fire = ui("FireControl", gameplay.transform, new Vector2(860f, 200f), new Vector2(160f, 160f), typeof(Image), typeof(SlideInGUIControls));
		((RectTransform)fire.transform).pivot = Vector2.zero;
		fire.SetActive(false);
		player.fireControl = (RectTransform)fire.transform;

		// The power-up panel sits near the top-left corner, at (120, 1700).
		GameObject powerups = ui("PowerupsGUI", gameplay.transform, new Vector2(120f, 1700f), new Vector2(200f, 600f), typeof(AudioSource), typeof(PowerupsGUI), typeof(UIScaler));
		PowerupsGUI gui = powerups.GetComponent<PowerupsGUI>();
		// One meter per weapon and power-up, each stored in its own PowerupsGUI field.
		gui.pistolItem = meter(powerups, "Pistol");
		gui.m16Item = meter(powerups, "M16");
		gui.shotgunItem = meter(powerups, "Shotgun");
		gui.laserItem = meter(powerups, "Laser");
		gui.rpgItem = meter(powerups, "RPG");
		gui.chainsawItem = meter(powerups, "Chainsaw");
		gui.lightningItem = meter(powerups, "Lightning");
		gui.crossbowItem = meter(powerups, "Crossbow");
		gui.speedupItem = meter(powerups, "Speed");
		gui.shieldItem = meter(powerups, "Shield");
		gui.magnetItem = meter(powerups, "Magnet");
		return gameplay;
	}

	private static PowerupGUIItem meter(GameObject gui, string name) {
		// Every meter is made at the panel's origin at 180 x 40, with a 160 x 30 Fill image that
		// the PowerupGUIItem keeps as meterFill.
		GameObject o = ui(name + "Meter", gui.transform, Vector2.zero, new Vector2(180f, 40f), typeof(PowerupGUIItem));
		PowerupGUIItem item = o.GetComponent<PowerupGUIItem>();
		item.meterFill = ui("Fill", o.transform, Vector2.zero, new Vector2(160f, 30f), typeof(Image)).GetComponent<Image>();
		return item;
	}

	/// <summary>
	/// The hop and turn hints (the turn ones sway), and the two shoot hints that flash.
	/// </summary>
	private static void tutorialHints() {
		// The hints' holder has no size and sits at the canvas origin, so its children's positions
		// are canvas pixels.
		GameObject hints = ui("TutorialHints", canvas, Vector2.zero, Vector2.zero, typeof(TutorialController));
		TutorialController t = hints.GetComponent<TutorialController>();
		// The hop hint is at x 540; the turn hints are 200 pixels to either side; all three are at
		// y 700.
		t.hopGUI = ui("HopHint", hints.transform, new Vector2(540f, 700f), new Vector2(400f, 200f), typeof(Image), typeof(TutorialGUI)).GetComponent<TutorialGUI>();
		t.turnLeftGUI = ui("TurnLeftHint", hints.transform, new Vector2(340f, 700f), new Vector2(400f, 200f), typeof(Image), typeof(TutorialGUI)).GetComponent<TutorialGUI>();
		t.turnLeftGUI.sideToSide = true;
		t.turnRightGUI = ui("TurnRightHint", hints.transform, new Vector2(740f, 700f), new Vector2(400f, 200f), typeof(Image), typeof(TutorialGUI)).GetComponent<TutorialGUI>();
		t.turnRightGUI.sideToSide = true;
		t.shootLeftFlasher = flasher(hints, "ShootLeftFlasher");
		t.shootUpFlasher = flasher(hints, "ShootUpFlasher");
	}

	private static UIFlasher flasher(GameObject parent, string name) {
		// Both flashers are centred at (940, 280), the middle of the fire control's square from
		// (860, 200) to (1020, 360).
		GameObject o = ui(name, parent.transform, new Vector2(940f, 280f), new Vector2(200f, 200f), typeof(Image), typeof(UIFlasher));
		UIFlasher f = o.GetComponent<UIFlasher>();
		f.img = o.GetComponent<Image>();
		// The normal colour is white with alpha 0, so the image stays invisible until it flashes
		// yellow; the image starts in that colour.
		f.normalColor = new Color(1f, 1f, 1f, 0f);
		f.img.color = f.normalColor;
		f.flashingColor = Color.yellow;
		return f;
	}
}
