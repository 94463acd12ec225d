/*
 * Sets up and switches the game's screens: one scene instance registers itself as a static handle,
 * then picks the start menu a second after launch and swaps between the menus, the gameplay UI and
 * the paused state. Every Open method hides the other panels, shifts curMenuType into lastMenuType
 * and opens its own panel, so that Escape in the menus can return through OpenLastMenu.
 * GameData.gameState is shared with other code and decides whether Escape, pausing and app resume
 * do anything. The controller also reports analytics events, schedules local Android notifications
 * and scales a touch threshold to the screen DPI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using UnityEngine.EventSystems;

public class GameController : MonoBehaviour {

    /// <summary>
    /// Set only by the first instance to run Awake; later instances do not replace it.
    /// </summary>
    public static GameController gc;

    public FadeUIImage titleBG;

    public StartMenuController startMenu;
    public CharacterMenuController characterMenu;
    public WeaponMenuController weaponMenu;
    public LootBoxMenuController lootBoxMenu;
    public CoinsMenuController coinsMenu;
    public DeathMenuController deathMenu;
    public SettingsMenuController settingsMenu;
    public ControlsMenuController controlsMenuController;

    public GameObject gameplayUI;

    public GameObject pauseButton;
    public GameObject unpauseButton;
    public CountDown countDown;

    public GameObject button;

    public GameObject initialBackground;

    public static MenuType curMenuType;
    public static MenuType lastMenuType;

    /// <summary>
    /// Set when the player dies and cleared by the next OpenPlayMenu, which then plays the intro
    /// even if it was called without one.
    /// </summary>
    private bool wasDeath;

    private static bool isGCSet = false;

    /// <summary>
    /// StartPlaying flips this on its first call and starts a run only from the second call onward.
    /// </summary>
    private bool started = false;

    private int numRuns = 0;

    /// <summary>
    /// Starts at 15 and is recalculated from the screen DPI in Start.
    /// </summary>
    public static int stationarySensitivity = 15;

    /// <summary>
    /// The isGCSet guard makes the first registration final, so a second GameController in a later
    /// scene leaves gc pointing at the first one.
    /// </summary>
    private static void SetGC(GameController gameCont) {
        if (!isGCSet) {
            gc = gameCont;
            isGCSet = true;
        }
    }

    /// <summary>
    /// Returns null and logs a message if no instance has run Awake yet.
    /// </summary>
    public static GameController GetGameController() {
        if (isGCSet) return gc;
        else {
            Debug.Log("WIZZ: Game controller is not set. Cannot call GetGameController!");
            return null;
        }
    }

    void Awake() {
        SetGC(this);
        GameData.gameState = GameState.MENUS;
    }

	void Start() {
        // Sends a submit event to the assigned button as soon as the scene starts.
        ExecuteEvents.Execute(button, new BaseEventData(EventSystem.current), ExecuteEvents.submitHandler);

        // The two reminders are scheduled only in the first session: one after 240 seconds (4
        // minutes) and one after 172800 seconds (48 hours).
        if(GameData.numSessions <= 1) {
            ScheduleNotification("Free Loot Box ready now!", 240);
            ScheduleNotification("Free apocalypse-survival Loot Crate!", 172800);
        }

        // The start menu opens one second later through the coroutine, while the sensitivity is
        // fixed at once.
        StartCoroutine(WaitAndOpenPlayMenu());
        FixStationarySensitivity();
    }

    private static void FixStationarySensitivity() {
        float dpi = Screen.dpi;
        // Keeps the default of 15 when the platform reports no usable DPI.
        if (dpi <= 0) {
            return;
        }

        // Converts 0.05 inch into pixels, for example 0.05 × 400 dpi = 20; the cast truncates, so
        // 0.05 × 326 = 16.3 becomes 16.
        stationarySensitivity = (int)(0.05f * dpi);
        Debug.Log("WIZ: Setting stationary sensitivity to " + stationarySensitivity + "(0.05\" on a " + dpi + "dpi display");
    }


    // Update is called once per frame
	void Update() {
        // Escape is read only while in menus, so it does not open menus during play or pause.
        if(GameData.gameState == GameState.MENUS) {
            if(Input.GetKeyDown(KeyCode.Escape)) {
                OpenLastMenu();
            }
        }
	}

    private IEnumerator WaitAndOpenPlayMenu() {
        yield return new WaitForSeconds(1);

        OpenPlayMenu(true);

        // The placeholder background is removed only after the start menu is active, so the screen
        // is never left blank.
        Destroy(initialBackground);
    }

    #region Menu Functionality

    public void PlayerHasDied() {
        GameData.gameState = GameState.MENUS;
        // The score is submitted before the analytics event, which reports both the current and
        // the top score.
        GameData.SubmitScore(GameData.GetScore());

        // Makes the next OpenPlayMenu play the intro.
        wasDeath = true;

        string simpleEventName = "death";
        Dictionary<string, object> @params = new Dictionary<string, object>();
        @params.Add("score", GameData.GetScore());
        @params.Add("topScore", GameData.GetTopScore());
        @params.Add("numRuns", numRuns);

        UnityAnalytics.CustomEvent(simpleEventName, @params);

        OpenDeathMenu();
    }

    public void StartPlaying() {
        // The first call only sets the flag; from the second call on, each call begins a run,
        // hides the start menu, shows the gameplay UI and counts the run.
        if (!started) {
            started = true;
        }
        else {
            GameData.gameState = GameState.PLAYING;
            startMenu.Dismiss();
            unpauseButton.SetActive(false);
            // enable Game UI
            gameplayUI.SetActive(true);

            numRuns++;

            string simpleEventName = "newRun";
            Dictionary<string, object> @params = new Dictionary<string, object>();
            @params.Add("numRuns", numRuns);

            UnityAnalytics.CustomEvent(simpleEventName, @params);
        }
    }

    /// <summary>
    /// Changes the game state, swaps the pause and unpause buttons, and pauses or resumes the
    /// recording to match.
    /// </summary>
    public void Pause(bool pausing) {
        if (pausing) {
            GameData.gameState = GameState.PAUSED;
            pauseButton.SetActive(false);
            unpauseButton.SetActive(true);

            RecordingManager.Instance.PauseRecording();
        }
        else {
            GameData.gameState = GameState.PLAYING;
            unpauseButton.SetActive(false);
            pauseButton.SetActive(true);

            RecordingManager.Instance.ResumeRecording();
        }
    }

    public void RunPauseCountdown() {
        countDown.gameObject.SetActive(true);
        countDown.Go();
    }

    /// <summary>
    /// With an intro, or after a death, master audio is muted and the title image is shown before
    /// the intro runs.
    /// </summary>
    public void OpenPlayMenu(bool withIntro) {
        lastMenuType = curMenuType;
        curMenuType = MenuType.START;
        startMenu.gameObject.SetActive(true);

        if (withIntro || wasDeath) {
            AudioListener.volume = 0;
            titleBG.EnableImage();
            startMenu.RunWithIntro();
            wasDeath = false;
        }
        else {
            startMenu.Run();
        }

        // The other panels are hidden after the start menu is turned on, unlike the other Open
        // methods, which hide panels first.
        weaponMenu.gameObject.SetActive(false);
        characterMenu.gameObject.SetActive(false);
        lootBoxMenu.gameObject.SetActive(false);
        coinsMenu.gameObject.SetActive(false);
        deathMenu.gameObject.SetActive(false);
        settingsMenu.gameObject.SetActive(false);
        controlsMenuController.gameObject.SetActive(false);
        gameplayUI.SetActive(false);
    }

    public void OpenCharacterMenu() {
        startMenu.gameObject.SetActive(false);
        weaponMenu.gameObject.SetActive(false);
        lootBoxMenu.gameObject.SetActive(false);
        coinsMenu.gameObject.SetActive(false);
        deathMenu.gameObject.SetActive(false);
        settingsMenu.gameObject.SetActive(false);
        controlsMenuController.gameObject.SetActive(false);
        gameplayUI.SetActive(false);

        lastMenuType = curMenuType;
        curMenuType = MenuType.CHARACTERS;
        characterMenu.gameObject.SetActive(true);
        characterMenu.Open();
    }

    public void OpenWeaponsMenu() {
        startMenu.gameObject.SetActive(false);
        characterMenu.gameObject.SetActive(false);
        lootBoxMenu.gameObject.SetActive(false);
        coinsMenu.gameObject.SetActive(false);
        deathMenu.gameObject.SetActive(false);
        settingsMenu.gameObject.SetActive(false);
        controlsMenuController.gameObject.SetActive(false);
        gameplayUI.SetActive(false);

        lastMenuType = curMenuType;
        curMenuType = MenuType.WEAPONS;
        weaponMenu.gameObject.SetActive(true);
        weaponMenu.Open();
    }

    public void OpenLootBoxMenu() {
        startMenu.gameObject.SetActive(false);
        characterMenu.gameObject.SetActive(false);
        weaponMenu.gameObject.SetActive(false);
        coinsMenu.gameObject.SetActive(false);
        deathMenu.gameObject.SetActive(false);
        settingsMenu.gameObject.SetActive(false);
        controlsMenuController.gameObject.SetActive(false);
        gameplayUI.SetActive(false);

        lastMenuType = curMenuType;
        curMenuType = MenuType.LOOTBOX;
        lootBoxMenu.gameObject.SetActive(true);
        lootBoxMenu.Open();
    }

    public void OpenCoinsMenu() {
        startMenu.gameObject.SetActive(false);
        characterMenu.gameObject.SetActive(false);
        weaponMenu.gameObject.SetActive(false);
        lootBoxMenu.gameObject.SetActive(false);
        deathMenu.gameObject.SetActive(false);
        settingsMenu.gameObject.SetActive(false);
        controlsMenuController.gameObject.SetActive(false);
        gameplayUI.SetActive(false);

        lastMenuType = curMenuType;
        curMenuType = MenuType.COINS;
        coinsMenu.gameObject.SetActive(true);
        coinsMenu.Open();
    }

    public void OpenDeathMenu() {
        startMenu.gameObject.SetActive(false);
        characterMenu.gameObject.SetActive(false);
        weaponMenu.gameObject.SetActive(false);
        lootBoxMenu.gameObject.SetActive(false);
        coinsMenu.gameObject.SetActive(false);
        settingsMenu.gameObject.SetActive(false);
        controlsMenuController.gameObject.SetActive(false);
        gameplayUI.SetActive(false);

        // lastMenuType is set to the previous screen only while the death menu opens with it;
        // afterwards both values are DEATH, so an Escape press in the menus reopens the death
        // menu.
        lastMenuType = curMenuType;
        curMenuType = MenuType.DEATH;
        deathMenu.gameObject.SetActive(true);
        deathMenu.Open(lastMenuType);
        lastMenuType = curMenuType;
    }

    public void OpenSettingsMenu() {
        startMenu.gameObject.SetActive(false);
        characterMenu.gameObject.SetActive(false);
        weaponMenu.gameObject.SetActive(false);
        lootBoxMenu.gameObject.SetActive(false);
        coinsMenu.gameObject.SetActive(false);
        deathMenu.gameObject.SetActive(false);
        gameplayUI.SetActive(false);
        controlsMenuController.gameObject.SetActive(false);

        lastMenuType = curMenuType;
        curMenuType = MenuType.SETTINGS;
        settingsMenu.gameObject.SetActive(true);
        settingsMenu.Open();
    }

    public void OpenControlsMenu() {
        startMenu.gameObject.SetActive(false);
        characterMenu.gameObject.SetActive(false);
        weaponMenu.gameObject.SetActive(false);
        lootBoxMenu.gameObject.SetActive(false);
        coinsMenu.gameObject.SetActive(false);
        deathMenu.gameObject.SetActive(false);
        gameplayUI.SetActive(false);
        settingsMenu.gameObject.SetActive(false);

        lastMenuType = curMenuType;
        curMenuType = MenuType.CONTROLS;
        controlsMenuController.gameObject.SetActive(true);
        controlsMenuController.Open();
    }

    /// <summary>
    /// Only characters, weapons, death and start have a case; any other last menu makes Escape do
    /// nothing.
    /// </summary>
    public void OpenLastMenu() {
        switch(lastMenuType) {
            case MenuType.CHARACTERS:
            OpenCharacterMenu();
            break;
            case MenuType.WEAPONS:
            OpenWeaponsMenu();
            break;
            case MenuType.DEATH:
            OpenDeathMenu();
            break;
            case MenuType.START:
            OpenPlayMenu(false);
            break;
        }
    }
    
    private void OnApplicationPause(bool paused) {
        // Runs when the app comes back to the foreground during play: the game is shown paused
        // instead of continuing at once, and on Amazon TV a countdown is started too.
        if(!paused && GameData.gameState == GameState.PLAYING) {
            Pause(true);

            if(GameData.platform == Platform.AMAZON_TV) {
                RunPauseCountdown();
            }
        }
    }
    #endregion

    public void ShowSocialVideoUI() {
        Everyplay.ShowWithPath("/feed/game");
    }

    public void ShareLatestScreenshot() {
        RecordingManager.Instance.ShareScreenshot(ShareType.GENERAL);
    }

    #region Notifications
    /// <summary>
    /// Counts up from zero each launch, so every notification in one session gets its own ID.
    /// </summary>
    private static int notificationID = 0;

    public static void ScheduleNotification(string message, int seconds) {
        // The delay is passed in seconds along with the fixed title and the given message.
        AndroidNotificationBuilder notif = new AndroidNotificationBuilder(notificationID++,
                                                                               "Crossing Dead",
                                                                                message,
                                                                                seconds);
        notif.SetIconName("notification_icon_white");
        notif.SetLargeIcon("notification_icon_color");

        AndroidNotificationManager.instance.ScheduleLocalNotification(notif);
    }
    #endregion
}
