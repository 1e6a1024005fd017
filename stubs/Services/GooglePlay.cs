// Stand-in for the Google Play games plug-in: no Google account here; sign-in succeeds on a later
// frame (unless a test makes it refuse), and each leaderboard keeps its best score in memory.
using System;
using System.Collections.Generic;

public class GooglePlayConnectionResult
{
	public bool IsSuccess { get; }

	public GooglePlayConnectionResult(bool success)
	{
		IsSuccess = success;
	}
}

public class GooglePlayConnection
{
	public static readonly GooglePlayConnection instance = new GooglePlayConnection();

	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

	// Only the tests set this, to make the sign-in fail.
	public static bool refuse;

	internal static void Reset()
	{
		refuse = false;
		ActionConnectionResultReceived = null;
	}

	public void connect()
	{
		bool success = !refuse;
		Console.WriteLine("[signin] " + (success ? "signed in" : "refused"));
		var result = new GooglePlayConnectionResult(success);
		UnityEngine.Host.Later(() => ActionConnectionResultReceived?.Invoke(result));
	}
}

public class GooglePlayManager
{
	public static GooglePlayManager instance { get; private set; } = new GooglePlayManager();

	readonly Dictionary<string, int> best = new Dictionary<string, int>();

	internal static void Reset()
	{
		instance = new GooglePlayManager();
	}

	public void SubmitScoreById(string leaderboardId, int score)
	{
		if (!best.TryGetValue(leaderboardId, out int old) || score > old)
			best[leaderboardId] = score;
		Console.WriteLine("[leaderboard] " + leaderboardId + ": submitted " + score + ", best " + best[leaderboardId]);
	}

	public void ShowLeaderBoardById(string leaderboardId)
	{
		string shown = best.TryGetValue(leaderboardId, out int score) ? "best " + score : "no score yet";
		Console.WriteLine("[leaderboard] " + leaderboardId + ": " + shown);
	}
}
