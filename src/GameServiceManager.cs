/*
 * Keeps the player's score, friend scores and achievement flags, and syncs them with an online
 * game service when connected. Awake restores achievement states and the login flag from
 * PlayerPrefs and may reconnect; OnPlayerConnected then uploads pending achievements, resubmits
 * the top score and runs any refresh or UI request queued while offline. RefreshScores sets a lock
 * and asks for friend-centred scores; the refreshScores callback rebuilds friendScores around the
 * player's rank and releases the lock. Gameplay code feeds kill and attack events in, which unlock
 * achievements through one path that records 0, 1 or 2 per achievement.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameServiceManager : MonoBehaviour
{
    /// <summary>
    /// One leaderboard row: relativeRank is the row's rank minus the player's rank, so friends
    /// above are negative and the player's own entry is 0.
    /// </summary>
    public class TopScore
    {
        public long score;
        public int relativeRank;
        public GameServicePlayerTemplate playerTemplate;

        public TopScore(long score, int relativeRank, GameServicePlayerTemplate playerTemplate)
        {
            this.score = score;
            this.relativeRank = relativeRank;
            this.playerTemplate = playerTemplate;
        }
    }

    /// <summary>
    /// Width of the window around the player's rank: half of this (5) ranks above and below are
    /// read.
    /// </summary>
    private const int maxFriendScores = 10;
    /// <summary>
    /// Friend scores below this value are not shown.
    /// </summary>
    private const int scoreThreshold = 50;
    /// <summary>
    /// Upper rank bound when reading scores around the player.
    /// </summary>
    private const int maxRankToLoad = 100;
    /// <summary>
    /// Rebuilt by refreshScores and emptied on disconnect; read by ScoresAtIndex only while no
    /// refresh is in progress.
    /// </summary>
    private List<TopScore> friendScores;
    /// <summary>
    /// Never replaced after Awake: its score only rises, and its template is replaced when the
    /// player's profile is available.
    /// </summary>
    private TopScore playerScore;

    private UM_Leaderboard UMLeaderboard;

    private static GameServiceManager _instance;
    /// <summary>
    /// Set when a UI request arrives while offline; OnPlayerConnected runs the request and clears
    /// the flag.
    /// </summary>
    private bool showTopScoresOnConnect;
    private bool showAchievementsOnConnect;
    private bool refreshScoresOnConnect;
    /// <summary>
    /// Lock held from the listener registration in RefreshScores to the end of refreshScores.
    /// </summary>
    private bool refreshingScores;

    /// <summary>
    /// Each achievement field holds 0 (not obtained), 1 (obtained while offline) or 2 (uploaded),
    /// mirrored in PlayerPrefs under the same key as its service id.
    /// </summary>
    private int survivorAchievement = 0;
    private int pistolAchievement = 0;
    private int rifleAchievement = 0;
    private int twoferAchievement = 0;
    private int kaboomAchievement = 0;
    private int clearCutterAchievement = 0;
    private int assassinAchievement = 0;
    private int pacifistAchievement = 0;
    /// <summary>
    /// Reset per run by ClearChallengeStates and set by PlayerHasAttacked.
    /// </summary>
    private bool pacifistHasAttacked = false;
    private int friendKillAchievement = 0;
    private int mountieAchievement = 0;
    private int extremeSurvivorAchievement = 0;
    private int ultimateSurvivorAchievement = 0;
    private int roadRageAchievement = 0;
    private int timberAchievement = 0;
    private int nineToFiveAchievement = 0;
    private int rAndDAchievement = 0;
    private int operatorAchievement = 0;
    private int kaboomFiveAchievement = 0;
    private int manOverboardAchievement = 0;
    private int lineEmUpAchievement = 0;
    private int topMenAchievement = 0;
    private int sixtySecondsAchievement = 0;
    private int shockingAchievement = 0;

    /// <summary>
    /// Times of the latest kills, capped at five by RecordKill.
    /// </summary>
    private List<float> killTimes;
    /// <summary>
    /// Deadline set to 60 seconds after ClearChallengeStates; stays 0 until that is first called.
    /// </summary>
    private float targetTime;

    public static GameServiceManager Instance
    {
        get
        {
            // Awake does not set _instance, so the first access searches the scene and caches the
            // result; while no manager exists the search repeats on every access and returns null.
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameServiceManager>();
            }

            return _instance;
        }
    }

    void Awake()
    {
        // Survives scene loads, so the event subscriptions, cached scores and challenge state
        // persist across levels.
        DontDestroyOnLoad(gameObject);

        // Must run before any connection, because OnPlayerConnected uploads whatever non-zero
        // states were loaded here.
        LoadAchievementsState();
        killTimes = new List<float>();

        // save them player score for lookup after the fact, since the data structure is gone
        playerScore = new TopScore(PlayerPrefs.HasKey("topScore") ? PlayerPrefs.GetInt("topScore") : 0, 0, new GameServicePlayerTemplate(new GameCenterPlayerTemplate(string.Empty, "Me", "Me"), new GooglePlayerTemplate(string.Empty, "Me", string.Empty, string.Empty, "0", "0")));
        // Created before the connect below so the handlers and ClearScores always find a list.
        friendScores = new List<TopScore>();

        UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;

        // hasLoggedIn is set to 1 on connect and to 0 on disconnect, so the game reconnects
        // automatically only after a session that ended connected, and it loads friend scores once
        // that succeeds.
        if(PlayerPrefs.HasKey("hasLoggedIn") && PlayerPrefs.GetInt("hasLoggedIn") == 1)
        {
            refreshScoresOnConnect = true;
            UM_GameServiceManager.instance.Connect();
        }

        // Stays null if the settings have no leaderboard with this id; the show, post and refresh
        // paths all return early on null.
        UMLeaderboard = UltimateMobileSettings.Instance.GetLeaderboardById("Top Hop Score");
    }

    void OnPlayerConnected()
    {
        Debug.Log("GSM: OnPlayerConnected");

        PlayerPrefs.SetInt("hasLoggedIn", 1);

        // Uploads first, so achievements earned offline go online before any UI queued while
        // offline opens below.
        UploadPendingAchievements();
        UpdatePlayerInfo();

        // forceSubmit sends the stored top score even when it equals the cached one, so a score
        // earned offline reaches the leaderboard.
        PostTopScore(GameData.GetTopScore(), true);

        if(refreshScoresOnConnect)
        {
            refreshScoresOnConnect = false;
            // ShowTopScores and ShowAchievements also call RefreshScores; while this refresh is
            // pending their calls return early because of the lock.
            RefreshScores();
        }

        if(showTopScoresOnConnect)
        {
            showTopScoresOnConnect = false;
            ShowTopScores();
        }

        if(showAchievementsOnConnect)
        {
            showAchievementsOnConnect = false;
            ShowAchievements();
        }
    }

    void OnPlayerDisconnected()
    {
        Debug.Log("GSM: OnPlayerDisconnected");

        PlayerPrefs.SetInt("hasLoggedIn", 0);
        // Only friend scores are dropped; playerScore keeps its value and template for offline
        // display.
        ClearScores();

        Debug.Log("GSM: OnPlayerDisconnected state=" + UM_GameServiceManager.instance.ConnectionSate);
    }

    void ClearScores()
    {
        Debug.Log("GSM: ClearScores");
        friendScores.Clear();
    }

    public void Disconnect()
    {
        Debug.Log("GSM: Disconnect");
        UM_GameServiceManager.instance.Disconnect();
    }

    public void Connect()
    {
        Debug.Log("GSM: Connect");
        UM_GameServiceManager.instance.Connect();
    }

    /// <summary>
    /// Replaces the placeholder "Me" template with the service profile when one is available and
    /// starts loading a hi-res avatar if none is loaded yet; otherwise the previous template stays.
    /// </summary>
    private void UpdatePlayerInfo()
    {
        GooglePlayerTemplate ourGPTemplate = GooglePlayManager.instance.player;

        if(ourGPTemplate != null)
        {
            playerScore.playerTemplate = new GameServicePlayerTemplate(null, ourGPTemplate);

            if(playerScore.playerTemplate.Avatar == null && ourGPTemplate.hasHiResImage)
            {
                ourGPTemplate.LoadImage();
            }
        }

        Debug.Log("GSM: UpdatePlayerInfo: " + playerScore.playerTemplate.Name + ". " + (playerScore.playerTemplate.Avatar == null ? "Has no image." : "Has an image."));
    }

    /// <summary>
    /// Connection state comes from GooglePlayConnection alone, not from the connection state of
    /// UM_GameServiceManager.
    /// </summary>
    public bool IsConnected()
    {
        return GooglePlayConnection.CheckState();
    }

    public void ShowTopScores()
    {
        Debug.Log("GSM: ShowTopScores");

        if(!IsConnected())
        {
            Debug.Log("GSM: ShowTopScores: not connected");
            // Remembered so OnPlayerConnected opens the leaderboard once the connect attempt below
            // succeeds.
            showTopScoresOnConnect = true;
            Connect();          // try again

            return;
        }

        if(UMLeaderboard == null)
        {
            Debug.Log("GSM: ShowTopScores: not connected");
            return;
        }

        Debug.Log("GSM: ShowTopScores: showing leaderboard UI");
        UM_GameServiceManager.instance.ShowLeaderBoardUI(UMLeaderboard);

        RefreshScores();
    }

    public void ShowAchievements()
    {
        Debug.Log("GSM: ShowAchievements");
        if(!IsConnected())
        {
            Debug.Log("GSM: ShowAchievements: not connected");
            // Remembered so OnPlayerConnected opens the achievements UI after a successful
            // connect.
            showAchievementsOnConnect = true;
            Connect();          // try again
            return;
        }

        Debug.Log("GSM: ShowAchievements: showing achievement UI");
        UM_GameServiceManager.instance.ShowAchievementsUI();

        RefreshScores();
    }

    /// <summary>
    /// For example, with a cached score of 120, posting 150 stores and submits it, posting 120 does
    /// so only with forceSubmit, and posting 90 is ignored.
    /// </summary>
    public void PostTopScore(long score, bool forceSubmit = false)
    {
        Debug.Log("GSM: PostTopScore: " + score);

        // keep the score locally even if it could not be submitted online
        if(score > playerScore.score || (score == playerScore.score && forceSubmit))
        {
            // Stored before the connection check, so a later connect can resubmit it through
            // OnPlayerConnected.
            playerScore.score = score;

            if(!IsConnected() || UMLeaderboard == null)
            {
                return;
            }

            UM_GameServiceManager.instance.SubmitScore(UMLeaderboard, score);
        }
    }

    private void RefreshScores()
    {
        Debug.Log("GSM: RefreshScores");

        if(UMLeaderboard == null)
        {
            Debug.Log("GSM: RefreshScores: NULL leaderboard!");
            return;
        }

        // Keeps two concurrent requests from clearing and filling friendScores at the same time.
        if(refreshingScores)
        {
            Debug.Log("GSM: RefreshScores: Already refreshing scores (LOCK); abort");
            return;
        }

        // The handler removes the listener first, so each refresh has one.
        GooglePlayManager.instance.addEventListener("score_request_received", refreshScores);
        // Lock set before the request, so a callback that fires during the call still finds it set
        // and releases it.
        refreshingScores = true;
        Debug.Log("GSM: RefreshScores: LOCK");

        // Asks for all-time friend scores centred on the player; the results come back through the
        // score_request_received listener, not from this call.
        GooglePlayManager.instance.LoadPlayerCenteredScores(UMLeaderboard.AndroidId, GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS, 5);
    }

    /// <summary>
    /// Runs as the listener callback; the result argument is not read, and the data is taken from
    /// the leaderboard cached by GooglePlayManager.
    /// </summary>
    void refreshScores(ISN_Result res = null)
    {
        Debug.Log("GSM: refreshScores");

        // Cleared first, so any early return below leaves an empty list instead of stale rows.
        ClearScores();

        GooglePlayManager.instance.removeEventListener("score_request_received", refreshScores);

        // Every return path releases the lock, otherwise later refreshes and ScoresAtIndex would
        // stay blocked.
        if(!IsConnected() || UMLeaderboard == null)
        {
            refreshingScores = false;
            Debug.Log("GSM: refreshScores: UNLOCK");
            return;
        }

        Debug.Log("GSM: refreshScores: GetLeaderBoard");

        GPLeaderBoard leaderBoard = GooglePlayManager.instance.GetLeaderBoard(UMLeaderboard.AndroidId);
        if(leaderBoard != null)
        {
            Debug.Log("GSM: refreshScores: GetCurrentPlayerScore");
            GPScore playerCurrentScore = leaderBoard.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS);

            // A rank of -1 means the player has no ranked friend score, so friendScores stays
            // empty.
            if(playerCurrentScore != null && playerCurrentScore.rank != -1)
            {
                Debug.Log("GSM: refreshScores: score valid");

                // Keeps the higher of the local and online scores and writes it back to GameData;
                // the value is cast to int for that call.
                if(playerCurrentScore.score > playerScore.score)
                {
                    playerScore.score = playerCurrentScore.score;
                }
                GameData.SubmitScore((int)playerScore.score);
                int myRank = playerCurrentScore.rank;

                List<GPScore> scores = new List<GPScore>();

                Debug.Log("GSM: refreshScores: myScore=" + playerScore.score + ", myRank=" + playerCurrentScore.rank);

                // With myRank 3 the loop reads ranks 1 to 8 (from the maximum of 1 and -2, to the
                // minimum of 8 and 100) and skips rank 3; with myRank 98 it reads 93 to 100.
                for(int i = Mathf.Max(1, myRank - maxFriendScores / 2); i <= Mathf.Min(myRank + maxFriendScores / 2, maxRankToLoad); i++)
                {
                    if(i != myRank)
                    {
                        GPScore score = leaderBoard.GetScore(i, GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS);
                        // Missing ranks and scores under 50 are dropped, so fewer than ten rows
                        // are normal.
                        if(score != null && score.score >= scoreThreshold)
                        {
                            Debug.Log("GSM: refreshScores: Adding score " + score.playerId + ", " + score.score);

                            scores.Add(score);
                        }
                    }
                }

                foreach(GPScore score in scores)
                {
                    // Scores whose player profile is not loaded are skipped.
                    GooglePlayerTemplate player = GooglePlayManager.instance.GetPlayerById(score.playerId);
                    if(player != null)
                    {
                        Debug.Log("GSM: refreshScores: Player: " + player.name + ", " + score.score + ", " + (score.rank - myRank) + ": " + (player.icon != null));

                        // With myRank 3 a friend at rank 1 gets relativeRank -2, and one at rank 5
                        // gets 2.
                        TopScore topScore = new TopScore(score.score, score.rank - myRank, new GameServicePlayerTemplate(null, player));
                        if(topScore.playerTemplate.Avatar == null && player.hasHiResImage)
                        {
                            player.LoadImage();
                        }

                        friendScores.Add(topScore);
                    }
                }
            }
        }

        refreshingScores = false;
        Debug.Log("GSM: refreshScores: UNLOCK");
    }

    /// <summary>
    /// Returns every row whose score equals index; the player's row is added even while a refresh
    /// is in progress, but friend rows are not.
    /// </summary>
    public List<TopScore> ScoresAtIndex(int index)
    {
        List<TopScore> scores = new List<TopScore>();

        if(playerScore.score == index)
        {
            scores.Add(playerScore);
        }

        if(refreshingScores)
        {
            Debug.Log("GSM: ScoresAtIndex: LOCKED; aborting");
            return scores;
        }

        foreach(TopScore score in friendScores)
        {
            if(score.score == index)
            {
                scores.Add(score);
            }
        }

        return scores;
    }

    /// <summary>
    /// Returns the live object, so changes by the caller affect the state kept here.
    /// </summary>
    public TopScore PlayerScore()
    {
        return playerScore;
    }

    /// <summary>
    /// The id string is both the service achievement id and the PlayerPrefs key; enum values
    /// without a case leave it empty and the method does nothing.
    /// </summary>
    public void UnlockAchievement(AchievementType achievement)
    {
        string aid = string.Empty;
        switch(achievement)
        {
            case AchievementType.SURVIVOR: aid = "survivorAchievement"; break;
            case AchievementType.PISTOL: aid = "pistolAchievement"; break;
            case AchievementType.RIFLE: aid = "rifleAchievement"; break;
            case AchievementType.TWOFER: aid = "twoferAchievement"; break;
            case AchievementType.KABOOM: aid = "kaboomAchievement"; break;
            case AchievementType.CLEARCUTTER: aid = "clearCutterAchievement"; break;
            case AchievementType.ASSASSIN: aid = "assassinAchievement"; break;
            case AchievementType.PACIFIST: aid = "pacifistAchievement"; break;
            case AchievementType.FRIENDKILL: aid = "friendKillAchievement"; break;
            case AchievementType.MOUNTIE: aid = "mountieAchievement"; break;
            case AchievementType.EXTREMESURVIVOR: aid = "extremeSurvivorAchievement"; break;
            case AchievementType.ULTIMATESURVIVOR: aid = "ultimateSurvivorAchievement"; break;
            case AchievementType.ROADRAGE: aid = "roadRageAchievement"; break;
            case AchievementType.TIMBER: aid = "timberAchievement"; break;
            case AchievementType.NINETOFIVE: aid = "nineToFiveAchievement"; break;
            case AchievementType.RANDD: aid = "rAndDAchievement"; break;
            case AchievementType.OPERATOR: aid = "operatorAchievement"; break;
            case AchievementType.KABOOMFIVE: aid = "kaboomFiveAchievement"; break;
            case AchievementType.MANOVERBOARD: aid = "manOverboardAchievement"; break;
            case AchievementType.LINEEMUP: aid = "lineEmUpAchievement"; break;
            case AchievementType.TOPMEN: aid = "topMenAchievement"; break;
            case AchievementType.SIXTYSECONDS: aid = "sixtySecondsAchievement"; break;
            case AchievementType.SHOCKING: aid = "shockingAchievement"; break;
        }

        if(aid == string.Empty)
        {
            return;
        }

        int state = 0;      // default to not obtained

        if(!IsConnected())
        {
            // queue it up for later upload
            state = 1;      // obtained; awaiting upload
        }
        else
        {
            // State 2 is recorded right after this call, whatever its outcome.
            UM_GameServiceManager.instance.UnlockAchievement(aid);
            state = 2;      // obtained and uploaded
        }
        
        // We'll keep track of the ones that we've uploaded locally
        switch(achievement)
        {
            case AchievementType.SURVIVOR: survivorAchievement = state; break;
            case AchievementType.PISTOL: pistolAchievement = state; break;
            case AchievementType.RIFLE: rifleAchievement = state; break;
            case AchievementType.TWOFER: twoferAchievement = state; break;
            case AchievementType.KABOOM: kaboomAchievement = state; break;
            case AchievementType.CLEARCUTTER: clearCutterAchievement = state; break;
            case AchievementType.ASSASSIN: assassinAchievement = state; break;
            case AchievementType.PACIFIST: pacifistAchievement = state; break;
            case AchievementType.FRIENDKILL: friendKillAchievement = state; break;
            case AchievementType.MOUNTIE: mountieAchievement = state; break;
            case AchievementType.EXTREMESURVIVOR: extremeSurvivorAchievement = state; break;
            case AchievementType.ULTIMATESURVIVOR: ultimateSurvivorAchievement = state; break;
            case AchievementType.ROADRAGE: roadRageAchievement = state; break;
            case AchievementType.TIMBER: timberAchievement = state; break;
            case AchievementType.NINETOFIVE: nineToFiveAchievement = state; break;
            case AchievementType.RANDD: rAndDAchievement = state; break;
            case AchievementType.OPERATOR: operatorAchievement = state; break;
            case AchievementType.KABOOMFIVE: kaboomFiveAchievement = state; break;
            case AchievementType.MANOVERBOARD: manOverboardAchievement = state; break;
            case AchievementType.LINEEMUP: lineEmUpAchievement = state; break;
            case AchievementType.TOPMEN: topMenAchievement = state; break;
            case AchievementType.SIXTYSECONDS: sixtySecondsAchievement = state; break;
            case AchievementType.SHOCKING: shockingAchievement = state; break;
        }

        // Persisted so LoadAchievementsState can restore pending unlocks after a restart.
        PlayerPrefs.SetInt(aid, state);
        Debug.Log("********** Unlocked " + aid + "(" + state + ") **********");
    }

    /// <summary>
    /// Any non-zero state is sent again, including those already uploaded, so each connect
    /// re-unlocks every obtained achievement; each call also rewrites the state and PlayerPrefs.
    /// </summary>
    private void UploadPendingAchievements()
    {
        if(survivorAchievement != 0) { UnlockAchievement(AchievementType.SURVIVOR); }
        if(pistolAchievement != 0) { UnlockAchievement(AchievementType.PISTOL); }
        if(rifleAchievement != 0) { UnlockAchievement(AchievementType.RIFLE); }
        if(twoferAchievement != 0) { UnlockAchievement(AchievementType.TWOFER); }
        if(kaboomAchievement != 0) { UnlockAchievement(AchievementType.KABOOM); }
        if(clearCutterAchievement != 0) { UnlockAchievement(AchievementType.CLEARCUTTER); }
        if(assassinAchievement != 0) { UnlockAchievement(AchievementType.ASSASSIN); }
        if(pacifistAchievement != 0) { UnlockAchievement(AchievementType.PACIFIST); }
        if(friendKillAchievement != 0) { UnlockAchievement(AchievementType.FRIENDKILL); }
        if(mountieAchievement != 0) { UnlockAchievement(AchievementType.MOUNTIE); }
        if(extremeSurvivorAchievement != 0) { UnlockAchievement(AchievementType.EXTREMESURVIVOR); }
        if(ultimateSurvivorAchievement != 0) { UnlockAchievement(AchievementType.ULTIMATESURVIVOR); }
        if(roadRageAchievement != 0) { UnlockAchievement(AchievementType.ROADRAGE); }
        if(timberAchievement != 0) { UnlockAchievement(AchievementType.TIMBER); }
        if(nineToFiveAchievement != 0) { UnlockAchievement(AchievementType.NINETOFIVE); }
        if(rAndDAchievement != 0) { UnlockAchievement(AchievementType.RANDD); }
        if(operatorAchievement != 0) { UnlockAchievement(AchievementType.OPERATOR); }
        if(kaboomFiveAchievement != 0) { UnlockAchievement(AchievementType.KABOOMFIVE); }
        if(manOverboardAchievement != 0) { UnlockAchievement(AchievementType.MANOVERBOARD); }
        if(lineEmUpAchievement != 0) { UnlockAchievement(AchievementType.LINEEMUP); }
        if(topMenAchievement != 0) { UnlockAchievement(AchievementType.TOPMEN); }
        if(sixtySecondsAchievement != 0) { UnlockAchievement(AchievementType.SIXTYSECONDS); }
        if(shockingAchievement != 0) { UnlockAchievement(AchievementType.SHOCKING); }
    }

    /// <summary>
    /// Call at the start of a run: resets the pacifist flag and the kill window, and starts the
    /// 60-second challenge clock.
    /// </summary>
    public void ClearChallengeStates()
    {
        pacifistHasAttacked = false;

        killTimes.Clear();
        targetTime = Time.time + 60;
    }

    public void PlayerHasAttacked()
    {
        pacifistHasAttacked = true;
    }

    /// <summary>
    /// Keeps a sliding window of the last five kill times; for kills at 10, 11, 12, 13 and 14.5
    /// seconds, 14.5 - 10 = 4.5 is within 5, so the achievement unlocks.
    /// </summary>
    public void RecordKill(WeaponType weaponType)
    {
        GameData.IncrementKills(weaponType);

        killTimes.Add(Time.time);
        // Trims from the front, so the list stays in time order and holds the five most recent
        // kills.
        while(killTimes.Count > 5)
        {
            killTimes.RemoveAt(0);
        }

        if(killTimes.Count == 5 && Time.time - killTimes[0] <= 5)
        {
            UnlockAchievement(AchievementType.ASSASSIN);
        }
    }

    /// <summary>
    /// Unlocks only if PlayerHasAttacked was not called since the last ClearChallengeStates.
    /// </summary>
    public void TryPacifistAchievement()
    {
        if(pacifistHasAttacked)
        {
            return;
        }

        UnlockAchievement(AchievementType.PACIFIST);
    }

    public void TrySixtySecondsAchievement()
    {
        // Needs both conditions: the call comes within 60 seconds of ClearChallengeStates and the
        // current character is HEADLESSHORSE. Before ClearChallengeStates is first called
        // targetTime is 0, so this never passes.
        if(Time.time < targetTime && GameData.curCharacter == (int)PlayerCharacter.HEADLESSHORSE)
        {
            UnlockAchievement(AchievementType.SIXTYSECONDS);
        }
    }

    /// <summary>
    /// Keys that are absent leave the field at 0, so a fresh install starts with nothing obtained.
    /// </summary>
    private void LoadAchievementsState()
    {
        if(PlayerPrefs.HasKey("survivorAchievement")) { survivorAchievement = PlayerPrefs.GetInt("survivorAchievement"); }
        if(PlayerPrefs.HasKey("pistolAchievement")) { pistolAchievement = PlayerPrefs.GetInt("pistolAchievement"); }
        if(PlayerPrefs.HasKey("rifleAchievement")) { rifleAchievement = PlayerPrefs.GetInt("rifleAchievement"); }
        if(PlayerPrefs.HasKey("twoferAchievement")) { twoferAchievement = PlayerPrefs.GetInt("twoferAchievement"); }
        if(PlayerPrefs.HasKey("kaboomAchievement")) { kaboomAchievement = PlayerPrefs.GetInt("kaboomAchievement"); }
        if(PlayerPrefs.HasKey("clearCutterAchievement")) { clearCutterAchievement = PlayerPrefs.GetInt("clearCutterAchievement"); }
        if(PlayerPrefs.HasKey("assassinAchievement")) { assassinAchievement = PlayerPrefs.GetInt("assassinAchievement"); }
        if(PlayerPrefs.HasKey("pacifistAchievement")) { pacifistAchievement = PlayerPrefs.GetInt("pacifistAchievement"); }
        if(PlayerPrefs.HasKey("friendKillAchievement")) { friendKillAchievement = PlayerPrefs.GetInt("friendKillAchievement"); }
        if(PlayerPrefs.HasKey("mountieAchievement")) { mountieAchievement = PlayerPrefs.GetInt("mountieAchievement"); }
        if(PlayerPrefs.HasKey("extremeSurvivorAchievement")) { extremeSurvivorAchievement = PlayerPrefs.GetInt("extremeSurvivorAchievement"); }
        if(PlayerPrefs.HasKey("ultimateSurvivorAchievement")) { ultimateSurvivorAchievement = PlayerPrefs.GetInt("ultimateSurvivorAchievement"); }
        if(PlayerPrefs.HasKey("roadRageAchievement")) { roadRageAchievement = PlayerPrefs.GetInt("roadRageAchievement"); }
        if(PlayerPrefs.HasKey("timberAchievement")) { timberAchievement = PlayerPrefs.GetInt("timberAchievement"); }
        if(PlayerPrefs.HasKey("nineToFiveAchievement")) { nineToFiveAchievement = PlayerPrefs.GetInt("nineToFiveAchievement"); }
        if(PlayerPrefs.HasKey("rAndDAchievement")) { rAndDAchievement = PlayerPrefs.GetInt("rAndDAchievement"); }
        if(PlayerPrefs.HasKey("operatorAchievement")) { operatorAchievement = PlayerPrefs.GetInt("operatorAchievement"); }
        if(PlayerPrefs.HasKey("kaboomFiveAchievement")) { kaboomFiveAchievement = PlayerPrefs.GetInt("kaboomFiveAchievement"); }
        if(PlayerPrefs.HasKey("manOverboardAchievement")) { manOverboardAchievement = PlayerPrefs.GetInt("manOverboardAchievement"); }
        if(PlayerPrefs.HasKey("lineEmUpAchievement")) { lineEmUpAchievement = PlayerPrefs.GetInt("lineEmUpAchievement"); }
        if(PlayerPrefs.HasKey("topMenAchievement")) { topMenAchievement = PlayerPrefs.GetInt("topMenAchievement"); }
        if(PlayerPrefs.HasKey("sixtySecondsAchievement")) { sixtySecondsAchievement = PlayerPrefs.GetInt("sixtySecondsAchievement"); }
        if(PlayerPrefs.HasKey("shockingAchievement")) { shockingAchievement = PlayerPrefs.GetInt("shockingAchievement"); }
    }
}
