/*
 * Stand-in for Unity's Social API over Game Center (UnityEngine.Social and
 * UnityEngine.SocialPlatforms), a sign-in service that is not rebuilt here: a local player who
 * signs in at once, scores kept in memory per board, reports that answer success, and screens
 * that are only announced.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		bool underage { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IScore
	{
		string userID { get; }
		string formattedValue { get; }
	}

	public interface IAchievement
	{
	}

	public interface IAchievementDescription
	{
	}
}

namespace UnityEngine
{
	public static class Social
	{
		private class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }
			public bool underage { get { return false; } }
			public string userName { get { return "Player"; } }
			public string id { get { return "local"; } }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				callback(true);
			}
		}

		private class Score : IScore
		{
			public string userID { get; set; }
			public long value { get; set; }
			public string formattedValue { get { return value.ToString(); } }
		}

		private static readonly LocalUser _LocalUser = new LocalUser();
		private static readonly Dictionary<string, List<IScore>> _Boards = new Dictionary<string, List<IScore>>();

		public static ILocalUser localUser { get { return _LocalUser; } }

		public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			List<IScore> scores;
			callback(_Boards.TryGetValue(leaderboardID, out scores) ? scores.ToArray() : new IScore[0]);
		}

		/// <summary>Keeps the local player's latest score on the board.</summary>
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!_Boards.ContainsKey(board)) {
				_Boards[board] = new List<IScore>();
			}
			_Boards[board].RemoveAll(s => s.userID == _LocalUser.id);
			_Boards[board].Add(new Score { userID = _LocalUser.id, value = score });
			callback(true);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			callback(true);
		}

		public static void ShowAchievementsUI() { Console.WriteLine("Game Center: the achievements screen would open"); }

		public static void ShowLeaderboardUI() { Console.WriteLine("Game Center: the leaderboard screen would open"); }
	}
}
