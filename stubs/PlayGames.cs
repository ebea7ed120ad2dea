// Stand-in for the sign-in and leaderboard service: the engine's Social API and the Play Games
// platform behind it (GooglePlayGames), held in memory. Sign-in succeeds unless the host set
// noConnection; the board keeps each player's best.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.impl;

namespace UnityEngine {

	/// <summary>Routes to the active platform; before PlayGamesPlatform.Activate nobody signs in.</summary>
	public static class Social {
		internal static PlayGamesPlatform platform;
		static LocalUser nobody = new LocalUser ();

		public static LocalUser localUser { get { return platform != null ? platform.localUser : nobody; } }

		public static void ShowLeaderboardUI () {
			if (localUser.authenticated) {
				PlayGamesPlatform.boardShown++;
				Debug.Log ("[leaderboard] " + string.Join (", ", PlayGamesPlatform.board.OrderByDescending (e => e.Value).Select (e => e.Key + " " + e.Value)));
			}
		}

		public static void ReportScore (long score, string board, Action<bool> callback) {
			if (localUser.authenticated) {
				PlayGamesPlatform.board.TryGetValue (PlayGamesPlatform.playerId, out long best);
				PlayGamesPlatform.board [PlayGamesPlatform.playerId] = Math.Max (best, score);
				Debug.Log ("[leaderboard] score " + score + " reported");
			}
			callback (localUser.authenticated);
		}

		public static void ReportProgress (string id, double progress, Action<bool> callback) {
			if (localUser.authenticated && PlayGamesPlatform.achievements.Add (id)) {
				Debug.Log ("[achievement] " + id);
			}
			callback (localUser.authenticated);
		}
	}
}

namespace UnityEngine.SocialPlatforms {

	public class LocalUser {
		public bool authenticated;

		public void Authenticate (Action<bool> callback) {
			authenticated = Social.platform != null && this == Social.platform.localUser && !PlayGamesPlatform.noConnection;
			Debug.Log (authenticated ? "[sign-in] connected as " + PlayGamesPlatform.playerId : "[sign-in] no connection");
			callback (authenticated);
		}
	}
}

namespace UnityEngine.SocialPlatforms.impl {

	public class Score {
		public long value;
		public string userID;
	}
}

namespace GooglePlayGames {

	using GooglePlayGames.BasicApi;
	using UnityEngine;

	public class PlayGamesPlatform {
		// What the host sets: a failed sign-in (no connection), who signs in, the board's entries.
		public static bool noConnection;
		public static string playerId = "player";
		public static Dictionary<string, long> board = new Dictionary<string, long> ();
		public static HashSet<string> achievements = new HashSet<string> ();
		public static int boardShown;
		public static PlayGamesPlatform Instance = new PlayGamesPlatform ();
		internal LocalUser localUser = new LocalUser ();

		public static PlayGamesPlatform Activate () {
			Social.platform = Instance;
			return Instance;
		}

		public void SignOut () {
			localUser.authenticated = false;
			Debug.Log ("[sign-in] signed out");
		}

		/// <summary>The rows asked for, from the best down (PlayerCentered: around the signed-in player, none when
		/// the player has no score), and the player's own entry, null when there is none.</summary>
		public void LoadScores (string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback) {
			List<Score> rows = board.OrderByDescending (e => e.Value).Select (e => new Score { userID = e.Key, value = e.Value }).ToList ();
			Score own = rows.FirstOrDefault (s => s.userID == playerId);
			int first = start == LeaderboardStart.TopScores ? 0 : own != null ? Math.Max (0, rows.IndexOf (own) - rowCount / 2) : rows.Count;
			callback (new LeaderboardScoreData { PlayerScore = own, Scores = rows.Skip (first).Take (rowCount).ToArray () });
		}
	}
}

namespace GooglePlayGames.BasicApi {

	public enum LeaderboardStart { TopScores, PlayerCentered }
	public enum LeaderboardCollection { Public, Social }
	public enum LeaderboardTimeSpan { Daily, Weekly, AllTime }

	public class LeaderboardScoreData {
		public UnityEngine.SocialPlatforms.impl.Score PlayerScore;
		public UnityEngine.SocialPlatforms.impl.Score[] Scores;
	}
}
