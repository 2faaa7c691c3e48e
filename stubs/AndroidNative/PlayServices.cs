// Stand-in for the Android Native plug-in's Google Play game services: GooglePlayConnection, GooglePlayManager,
// GooglePlayerTemplate, GooglePlayConnectionResult and their enums. Sign-in connects a local player named after
// the machine's user; leaderboard scores and achievements are kept in a file under Application.persistentDataPath.
// Connection answers come in the next frame (see SA_Singleton).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public enum GPConnectionState
{
	STATE_DISCONNECTED,
	STATE_CONNECTED,
}

public enum GP_ConnectionResultCode
{
	SUCCESS,
}

public enum GPBoardTimeSpan
{
	ALL_TIME,
}

public enum GPCollectionType
{
	GLOBAL,
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	static GPConnectionState m_state = GPConnectionState.STATE_DISCONNECTED;

	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };

	public static GPConnectionState state { get { return m_state; } }

	public void connect()
	{
		connect(Environment.UserName);
	}

	public void connect(string account)
	{
		Debug.Log("[PlayServices] connect " + account);
		// Sign-in always succeeds here, unlike the plug-in, which can fail. state becomes
		// connected only in this delayed callback, so reading it right after connect still gives
		// disconnected.
		Later(delegate {
			GooglePlayManager.instance.SetPlayer(new GooglePlayerTemplate(account));
			m_state = GPConnectionState.STATE_CONNECTED;

			GooglePlayConnectionResult result = new GooglePlayConnectionResult(GP_ConnectionResultCode.SUCCESS);
			ActionConnectionResultReceived(result);
			dispatch("connection_result_received");
			dispatch("player_connected");
		});
	}

	public void disconnect()
	{
		Debug.Log("[PlayServices] disconnect");
		Later(delegate {
			m_state = GPConnectionState.STATE_DISCONNECTED;
			GooglePlayManager.instance.SetPlayer(null);
			dispatch("player_disconnected");
		});
	}
}

public class GooglePlayConnectionResult
{
	public readonly GP_ConnectionResultCode code;

	public GooglePlayConnectionResult(GP_ConnectionResultCode code) { this.code = code; }

	public bool IsSuccess { get { return code == GP_ConnectionResultCode.SUCCESS; } }
}

public class GooglePlayerTemplate
{
	public readonly string name;

	public GooglePlayerTemplate(string name) { this.name = name; }

	/// <summary>A local player has no portrait.</summary>
	public bool hasIconImage { get { return false; } }
	public Texture2D icon { get { return null; } }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public static event Action<string> ActionOAuthTokenLoaded = delegate { };
	public static event Action<List<string>> ActionAvailableDeviceAccountsLoaded = delegate { };

	GooglePlayerTemplate m_player;
	List<string> m_accounts = new List<string>() { Environment.UserName };
	Dictionary<string, long> m_scores = new Dictionary<string, long>();
	List<string> m_achievements = new List<string>();

	/// <summary>The signed-in player, null while disconnected.</summary>
	public GooglePlayerTemplate player { get { return m_player; } }

	/// <summary>The device's accounts: the machine's user.</summary>
	public List<string> deviceGoogleAccountList { get { return m_accounts; } }

	/// <summary>
	/// A made-up token is available at once, and ActionOAuthTokenLoaded is never raised. The
	/// plug-in has a token only after it loads one.
	/// </summary>
	public string loadedAuthToken { get { return "local-token-" + SystemInfo.deviceUniqueIdentifier; } }

	internal void SetPlayer(GooglePlayerTemplate player)
	{
		m_player = player;
	}

	/// <summary>Keeps the better of the stored and the given score.</summary>
	public void SubmitScoreById(string leaderboardId, long score)
	{
		Load();
		long best;
		// A higher score counts as better, and it is kept only in the local file; the plug-in
		// sends it to Google Play Games.
		if (!m_scores.TryGetValue(leaderboardId, out best) || score > best)
			m_scores[leaderboardId] = score;
		Save();
		Debug.Log("[PlayServices] SubmitScoreById " + leaderboardId + " " + score);
	}

	/// <summary>Re-reads the stored scores.</summary>
	public void UpdatePlayerScore(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection)
	{
		Load();
		long best;
		m_scores.TryGetValue(leaderboardId, out best);
		Debug.Log("[PlayServices] UpdatePlayerScore " + leaderboardId + " (" + span + ", " + collection + "): " + best);
	}

	public void ShowLeaderBoardById(string leaderboardId)
	{
		Load();
		long best;
		string name = m_player != null ? m_player.name : Environment.UserName;
		// No leaderboard window opens, unlike the plug-in; one line with this player's best is
		// logged instead.
		if (m_scores.TryGetValue(leaderboardId, out best))
			Debug.Log("[PlayServices] Leaderboard " + leaderboardId + ": 1. " + name + " " + best);
		else
			Debug.Log("[PlayServices] Leaderboard " + leaderboardId + ": no scores");
	}

	public void ShowAchievementsUI()
	{
		Load();
		// No achievements window opens, unlike the plug-in; the unlocked IDs read from the file
		// are logged.
		Debug.Log("[PlayServices] Achievements: " + (m_achievements.Count > 0 ? string.Join(", ", m_achievements) : "none unlocked"));
	}

	public void UnlockAchievementById(string achievementId)
	{
		Load();
		if (!m_achievements.Contains(achievementId))
			m_achievements.Add(achievementId);
		Save();
		Debug.Log("[PlayServices] UnlockAchievementById " + achievementId);
	}

	public void ResetAchievement(string achievementId)
	{
		Load();
		m_achievements.Remove(achievementId);
		Save();
		Debug.Log("[PlayServices] ResetAchievement " + achievementId);
	}

	// The file: a line "score <id> <value>" per leaderboard and "achievement <id>" per unlocked achievement.
	static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "PlayGames", "board.txt"); }
	}

	void Load()
	{
		m_scores.Clear();
		m_achievements.Clear();
		if (!File.Exists(FilePath))
			return;
		foreach (string line in File.ReadAllLines(FilePath))
		{
			string[] part = line.Split(' ');
			if (part[0] == "score")
				m_scores[part[1]] = long.Parse(part[2], CultureInfo.InvariantCulture);
			else if (part[0] == "achievement")
				m_achievements.Add(part[1]);
		}
	}

	void Save()
	{
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, long> score in m_scores)
			lines.Add("score " + score.Key + " " + score.Value.ToString(CultureInfo.InvariantCulture));
		foreach (string id in m_achievements)
			lines.Add("achievement " + id);
		Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
		File.WriteAllLines(FilePath, lines);
	}
}
