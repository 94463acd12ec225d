// Stand-in for Stan's Assets' game-service plug-ins (Ultimate Mobile and Google Play): sign-in that
// always succeeds (completing on the next frame), achievements unlocked, and leaderboard tables ranked
// by score holding the signed-in player's submitted best and the other players' entries, which are
// read from a plain text file whose path the host names (GooglePlayManager.ScoresFile).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public enum UM_ConnectionState {
	UNDEFINED,
	CONNECTING,
	CONNECTED,
	DISCONNECTED
}

public enum GPBoardTimeSpan {
	ALL_TIME
}

public enum GPCollectionType {
	FRIENDS
}

public class UM_Leaderboard {
	public string AndroidId { get; private set; }

	internal UM_Leaderboard(string androidId) {
		AndroidId = androidId;
	}
}

public class UltimateMobileSettings {
	private UltimateMobileSettings() {
	}

	public static UltimateMobileSettings Instance { get; } = new UltimateMobileSettings();

	// Any id names a leaderboard; its Google Play id is the same id.
	public UM_Leaderboard GetLeaderboardById(string id) {
		return new UM_Leaderboard(id);
	}
}

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager> {
	public static event Action OnPlayerConnected;
	public static event Action OnPlayerDisconnected;

	private readonly HashSet<string> unlockedAchievements = new HashSet<string>();

	public UM_ConnectionState ConnectionSate { get; private set; }

	public HashSet<string> UnlockedAchievements {
		get { return unlockedAchievements; }
	}

	public int AchievementsUIShownCount { get; private set; }
	public int LeaderBoardUIShownCount { get; private set; }

	// Sign-in always succeeds; it completes in this component's next Update.
	public void Connect() {
		if (ConnectionSate == UM_ConnectionState.CONNECTED || ConnectionSate == UM_ConnectionState.CONNECTING) {
			Debug.Log("GameService: Connect ignored, already " + ConnectionSate);
			return;
		}
		ConnectionSate = UM_ConnectionState.CONNECTING;
		Debug.Log("GameService: connecting");
	}

	void Update() {
		if (ConnectionSate == UM_ConnectionState.CONNECTING) {
			ConnectionSate = UM_ConnectionState.CONNECTED;
			Debug.Log("GameService: player connected");
			if (OnPlayerConnected != null) {
				OnPlayerConnected();
			}
		}
	}

	public void Disconnect() {
		ConnectionSate = UM_ConnectionState.DISCONNECTED;
		Debug.Log("GameService: player disconnected");
		if (OnPlayerDisconnected != null) {
			OnPlayerDisconnected();
		}
	}

	// The signed-in player's entry on the board keeps the best score submitted.
	public void SubmitScore(UM_Leaderboard board, long score) {
		if (board == null || !IsSignedIn("SubmitScore")) {
			return;
		}
		long best;
		bool hadBest = GooglePlayManager.playerBest.TryGetValue(board.AndroidId, out best);
		if (!hadBest || score > best) {
			GooglePlayManager.playerBest[board.AndroidId] = score;
			Debug.Log("GameService: score " + score + " submitted to " + board.AndroidId + ", new best");
		}
		else {
			Debug.Log("GameService: score " + score + " submitted to " + board.AndroidId + ", best stays " + best);
		}
	}

	/// <summary>
	/// Adds the id to a local set and logs it, unlike the real call, which sends the unlock to the
	/// platform's game service.
	/// </summary>
	public void UnlockAchievement(string id) {
		if (!IsSignedIn("UnlockAchievement")) {
			return;
		}
		if (unlockedAchievements.Add(id)) {
			Debug.Log("GameService: achievement " + id + " unlocked");
		}
		else {
			Debug.Log("GameService: achievement " + id + " was already unlocked");
		}
	}

	/// <summary>
	/// Only counts and logs, unlike the real call, which opens the platform's achievements screen.
	/// </summary>
	public void ShowAchievementsUI() {
		if (!IsSignedIn("ShowAchievementsUI")) {
			return;
		}
		AchievementsUIShownCount++;
		Debug.Log("GameService: achievements UI shown (" + unlockedAchievements.Count + " unlocked)");
	}

	/// <summary>
	/// Only counts and logs, unlike the real call, which opens the platform's leaderboard screen
	/// for the board.
	/// </summary>
	public void ShowLeaderBoardUI(UM_Leaderboard board) {
		if (board == null || !IsSignedIn("ShowLeaderBoardUI")) {
			return;
		}
		LeaderBoardUIShownCount++;
		Debug.Log("GameService: leaderboard UI shown for " + board.AndroidId);
	}

	private bool IsSignedIn(string call) {
		if (ConnectionSate != UM_ConnectionState.CONNECTED) {
			Debug.Log("GameService: " + call + " ignored, no player signed in");
			return false;
		}
		return true;
	}

	internal static new void Reset() {
		OnPlayerConnected = null;
		OnPlayerDisconnected = null;
		SA_Singleton<UM_GameServiceManager>.Reset();
	}
}

public static class GooglePlayConnection {
	public static bool CheckState() {
		return UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED;
	}
}

public class ISN_Result {
}

public class GPScore {
	public string playerId { get; private set; }
	public int rank { get; private set; }
	public long score { get; private set; }

	internal GPScore(string playerId, int rank, long score) {
		this.playerId = playerId;
		this.rank = rank;
		this.score = score;
	}
}

public class GPLeaderBoard {
	private readonly List<GPScore> ranked = new List<GPScore>();

	internal GPLeaderBoard() {
	}

	// entries in file order with the player's entry last; sorted by score, highest first, ties kept
	// in that order, and ranked 1, 2, 3, ...
	internal void SetEntries(List<KeyValuePair<string, long>> entries) {
		List<KeyValuePair<string, long>> sorted = new List<KeyValuePair<string, long>>();
		foreach (KeyValuePair<string, long> entry in entries) {
			int at = sorted.Count;
			while (at > 0 && sorted[at - 1].Value < entry.Value) {
				at--;
			}
			sorted.Insert(at, entry);
		}
		ranked.Clear();
		for (int i = 0; i < sorted.Count; i++) {
			ranked.Add(new GPScore(sorted[i].Key, i + 1, sorted[i].Value));
		}
	}

	internal int Count {
		get { return ranked.Count; }
	}

	// The signed-in player's entry, or rank -1 and score 0 when the player has none.
	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan span, GPCollectionType collection) {
		foreach (GPScore entry in ranked) {
			if (entry.playerId == GooglePlayManager.SignedInPlayerId) {
				return entry;
			}
		}
		return new GPScore(GooglePlayManager.SignedInPlayerId, -1, 0);
	}

	public GPScore GetScore(int rank, GPBoardTimeSpan span, GPCollectionType collection) {
		if (rank < 1 || rank > ranked.Count) {
			return null;
		}
		return ranked[rank - 1];
	}
}

public class GooglePlayerTemplate {
	public string name { get; private set; }

	// No player here has an image: every template is made with the image flags "0".
	public Texture2D icon { get { return null; } }
	public bool hasHiResImage { get { return false; } }

	public GooglePlayerTemplate(string id, string name, string iconUrl, string hiResImageUrl, string hasIconImage, string hasHiResImage) {
		this.name = name;
	}

	/// <summary>
	/// Only logs, unlike the real template, which downloads the player's icon from its image link.
	/// </summary>
	public void LoadImage() {
		Debug.Log("GooglePlay: " + name + " has no image to load");
	}
}

public class GameCenterPlayerTemplate {
	internal string alias { get; private set; }

	public GameCenterPlayerTemplate(string id, string alias, string displayName) {
		this.alias = alias;
	}
}

public class GameServicePlayerTemplate {
	private readonly GameCenterPlayerTemplate gameCenterPlayer;
	private readonly GooglePlayerTemplate googlePlayer;

	public GameServicePlayerTemplate(GameCenterPlayerTemplate gc, GooglePlayerTemplate gp) {
		gameCenterPlayer = gc;
		googlePlayer = gp;
	}

	public string Name {
		get {
			if (googlePlayer != null) {
				return googlePlayer.name;
			}
			if (gameCenterPlayer != null) {
				return gameCenterPlayer.alias;
			}
			return string.Empty;
		}
	}

	public Texture2D Avatar {
		get { return googlePlayer != null ? googlePlayer.icon : null; }
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager> {
	internal const string SignedInPlayerId = "me";
	private const string ScoreRequestReceived = "score_request_received";

	// Host hook: path of the other players' scores file (one "score name" a line); null for none.
	public static string ScoresFile;

	// The signed-in player's best submitted score per board id (written by UM_GameServiceManager).
	internal static readonly Dictionary<string, long> playerBest = new Dictionary<string, long>();

	private readonly Dictionary<string, List<Action<ISN_Result>>> listeners = new Dictionary<string, List<Action<ISN_Result>>>();
	private readonly Dictionary<string, GPLeaderBoard> leaderBoards = new Dictionary<string, GPLeaderBoard>();
	private readonly Dictionary<string, GooglePlayerTemplate> players = new Dictionary<string, GooglePlayerTemplate>();
	private GooglePlayerTemplate signedInPlayer;

	// The signed-in player while connected, otherwise null.
	public GooglePlayerTemplate player {
		get {
			if (!GooglePlayConnection.CheckState()) {
				return null;
			}
			if (signedInPlayer == null) {
				signedInPlayer = new GooglePlayerTemplate(SignedInPlayerId, "Me", string.Empty, string.Empty, "0", "0");
			}
			return signedInPlayer;
		}
	}

	public void addEventListener(string name, Action<ISN_Result> listener) {
		List<Action<ISN_Result>> list;
		if (!listeners.TryGetValue(name, out list)) {
			list = new List<Action<ISN_Result>>();
			listeners.Add(name, list);
		}
		list.Add(listener);
	}

	public void removeEventListener(string name, Action<ISN_Result> listener) {
		List<Action<ISN_Result>> list;
		if (listeners.TryGetValue(name, out list)) {
			list.Remove(listener);
		}
	}

	// Null until that board's scores were first loaded.
	public GPLeaderBoard GetLeaderBoard(string id) {
		GPLeaderBoard board;
		return leaderBoards.TryGetValue(id, out board) ? board : null;
	}

	public GooglePlayerTemplate GetPlayerById(string id) {
		if (id == SignedInPlayerId) {
			return player;
		}
		GooglePlayerTemplate template;
		return players.TryGetValue(id, out template) ? template : null;
	}

	// Rebuilds the board from the scores file (read afresh) and the player's submitted best, then
	// answers every "score_request_received" listener at once.
	public void LoadPlayerCenteredScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults) {
		// The real manager sends a network request and answers later with up to maxResults entries
		// around the player. Here the whole file is read at once, span and collection are ignored,
		// and maxResults appears only in the log.
		List<KeyValuePair<string, long>> entries = ReadScoresFile();
		foreach (KeyValuePair<string, long> entry in entries) {
			if (!players.ContainsKey(entry.Key)) {
				players.Add(entry.Key, new GooglePlayerTemplate(entry.Key, entry.Key, string.Empty, string.Empty, "0", "0"));
			}
		}
		long best;
		if (playerBest.TryGetValue(leaderboardId, out best)) {
			entries.Add(new KeyValuePair<string, long>(SignedInPlayerId, best));
		}

		GPLeaderBoard board = GetLeaderBoard(leaderboardId);
		if (board == null) {
			board = new GPLeaderBoard();
			leaderBoards.Add(leaderboardId, board);
		}
		board.SetEntries(entries);
		Debug.Log("GooglePlay: scores of " + leaderboardId + " loaded (" + board.Count + " entries, asked for " + maxResults + " around the player)");

		List<Action<ISN_Result>> list;
		if (listeners.TryGetValue(ScoreRequestReceived, out list)) {
			ISN_Result result = new ISN_Result();
			foreach (Action<ISN_Result> listener in new List<Action<ISN_Result>>(list)) {
				listener(result);
			}
		}
	}

	private static List<KeyValuePair<string, long>> ReadScoresFile() {
		List<KeyValuePair<string, long>> entries = new List<KeyValuePair<string, long>>();
		if (ScoresFile == null) {
			return entries;
		}
		if (!File.Exists(ScoresFile)) {
			Debug.Log("GooglePlay: scores file " + ScoresFile + " not found, no other players");
			return entries;
		}
		foreach (string line in File.ReadAllLines(ScoresFile)) {
			string[] parts = line.Split(' ', 2);
			entries.Add(new KeyValuePair<string, long>(parts[1], long.Parse(parts[0], CultureInfo.InvariantCulture)));
		}
		return entries;
	}

	internal static new void Reset() {
		playerBest.Clear();
		SA_Singleton<GooglePlayManager>.Reset();
	}
}
