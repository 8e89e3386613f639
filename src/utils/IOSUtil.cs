/*
 * Connects to the platform's social service through Unity's Social API. Creating the singleton
 * starts authentication, and on success the local user's entry on the journey leaderboard is
 * loaded into _Score, which starts at "0". ReportScore adds a gained amount to that stored score,
 * reports the total and keeps it as the new stored score.
 * The UI and progress methods act only when the user is authenticated, and the handlers only log
 * results.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace com.selredor.utils {
	public class IOSUtil {

		private const string JOURNEY_RANKING_LIST_ID = "com.selredor.waterdropman.journeyrankinglist";

		private static IOSUtil _instance;

		private static readonly object lockHelper = new object();

		public bool GameCenterState;

		public string userInfo;

		private string _Score = "0";

		/// <summary>
		/// Because authentication starts here, the first Instance call is what signs the user in.
		/// </summary>
		public IOSUtil()
		{
			Social.localUser.Authenticate(HandleAuthenticated);
		}

		public static IOSUtil Instance()
		{
			if (_instance == null) {
				lock (lockHelper) {
					if (_instance == null) {
						_instance = new IOSUtil ();
					}
				}
			}
			return _instance;
		}

		private void HandleAuthenticated(bool success) 
		{
			GameCenterState = success;
			Debug.Log("*** HandleAuthenticated: success = " + success);
			
			if (success) 
			{
				userInfo = "Username: " + Social.localUser.userName + 
					"\nUser ID: " + Social.localUser.id +
						"\nIsUnderage: " + Social.localUser.underage;

				// Scores arrive in a callback. _Score takes the formatted value of the entry whose
				// userID matches the local user and stays "0" if none matches.
				Social.LoadScores (JOURNEY_RANKING_LIST_ID, delegate(IScore[] scores) {
					if(scores.Length > 0)
					{
						foreach(IScore score in scores)
						{
							if(score.userID == Social.localUser.id)
							{
								_Score = score.formattedValue;
							}
						}
					}
				});
				Debug.Log(userInfo + "==" + _Score);
			} 
			else 
			{
			}
		}
		

		public void ShowAchievementsUI() 
		{
			if(Social.localUser.authenticated)
			{
				Social.ShowAchievementsUI();
			}
		}
		
		public void ShowLeaderboardUI() 
		{
			if(Social.localUser.authenticated)
			{
				Social.ShowLeaderboardUI();
			}
		}

		public void ReportScore(int score) 
		{
			if (Social.localUser.authenticated) 
			{
				try{
					// Reports a running total: with _Score "120" and score 30, the board receives
					// 150, which becomes the stored score.
					long totalScore = long.Parse(_Score) + score;
					Social.ReportScore( totalScore, JOURNEY_RANKING_LIST_ID, HandleScoreReported);
					_Score = totalScore.ToString();
				}catch{
					
				}
			}
		}
		
		public void ReportProgress(int progress, string achievementId) 
		{
			if (Social.localUser.authenticated) 
			{
				try{
					Social.ReportProgress(achievementId, progress, HandleProgressReported);
				}catch{

				}
			}
		}
		
		public void HandleScoreReported(bool success) 
		{
			Debug.Log("*** HandleScoreReported: success = " + success);
		}
		
		private void HandleProgressReported(bool success) 
		{
			Debug.Log("*** HandleProgressReported: success = " + success);
		}

		private void HandleAchievementsLoaded(IAchievement[] achievements) 
		{
			Debug.Log("* HandleAchievementsLoaded");
			foreach (IAchievement achievement in achievements) 
			{
				Debug.Log("* achievement = " + achievement.ToString());
			}
		}
		
		private void HandleAchievementDescriptionsLoaded(IAchievementDescription[] achievementDescriptions) 
		{
			Debug.Log("*** HandleAchievementDescriptionsLoaded");
			foreach (IAchievementDescription achievementDescription in achievementDescriptions) 
			{
				Debug.Log("* achievementDescription = " + achievementDescription.ToString());
			}
		}

	}
}
