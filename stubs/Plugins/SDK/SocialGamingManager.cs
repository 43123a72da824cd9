// Stand-in for the publisher SDK (headless): social gaming. One local player signs in; achievement progress and
// scores are kept here (readable back) and acknowledged; the service's screens show nothing.
using System.Collections.Generic;
using miberen;

namespace galrerel
{
	public class SocialGamingManager : AbstractManager<SocialGamingManager, SocialGamingConnector, SocialGamingManager.Delegate>
	{
		public class PlayerProfile { }
		public class ScoreEntry { }
		public class Achievement { }
		public class Quest { }
		public class Request { }

		public enum LeaderboardContext { FRIENDS }
		public enum LeaderboardTimescope { COMPLETE }

		public interface Delegate
		{
			void OnLogin(string moduleIdentifier, PlayerProfile player);
			void OnLoginFailed(string moduleIdentifier);
			void OnLogout(string moduleIdentifier);
			void OnScoreSubmitted(string moduleIdentifier, string leaderboardIdentifier, long score);
			void OnFailedToSubmitScore(string moduleIdentifier, string leaderboardIdentifier, long score);
			void OnScoresReceived(string moduleIdentifier, string leaderboardIdentifier, List<ScoreEntry> scoreList);
			void OnFailedToReceiveScores(string moduleIdentifier, string leaderboardIdentifier);
			void OnAchievementsReceived(string moduleIdentifier, List<Achievement> achievementList);
			void OnFailedToReceiveAchievements(string moduleIdentifier);
			void OnAchievementUnlocked(string moduleIdentifier, string achievementIdentifier);
			void OnAchievementSubmitted(string moduleIdentifier, string achievementIdentifier);
			void OnFailedToSubmitAchievement(string moduleIdentifier, string achievementIdentifier);
			void OnQuestsLoaded(string moduleIdentifier, List<Quest> questList);
			void OnFailedToLoadQuests(string moduleIdentifier);
			void OnQuestAccepted(string moduleIdentifier, Quest quest);
			void OnFailedToAcceptQuest(string moduleIdentifier, string questIdentifier);
			void OnQuestCompleted(string moduleIdentifier, Quest quest);
			void OnQuestClaimed(string moduleIdentifier, Quest quest);
			void OnFailedToClaimQuest(string moduleIdentifier, string questIdentifier);
			void OnRequestSent(string moduleIdentifier);
			void OnFailedToSendRequest(string moduleIdentifier, bool userCancelled);
			void OnRequestAccepted(string moduleIdentifier, Request request);
			void OnFailedToAcceptRequest(string moduleIdentifier, Request request);
			void OnRequestDismissed(string moduleIdentifier, Request request);
			void OnFailedToDismissRequest(string moduleIdentifier, Request request);
			void OnReceivedRequests(string moduleIdentifier, List<Request> requestList);
			void OnFailedToReceiveRequests(string moduleIdentifier);
			void OnRequestReceived(string moduleIdentifier, Request request);
			void OnRequestRemoved(string moduleIdentifier, Request request);
			void OnRequestsSelected(string moduleIdentifier, List<Request> requestList);
			void OnSocialGamingUIClosed(string moduleIdentifier);
		}

		PlayerProfile player;
		/// <summary>Last progress reported per achievement id.</summary>
		public readonly Dictionary<string, int> AchievementProgress = new Dictionary<string, int>();
		/// <summary>Achievement ids whose progress reached their maximum.</summary>
		public readonly HashSet<string> UnlockedAchievements = new HashSet<string>();
		/// <summary>Last score sent per leaderboard id.</summary>
		public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

		public PlayerProfile GetActivePlayer(string moduleIdentifier)
		{
			return player;
		}

		public void Login(string moduleIdentifier)
		{
			if (player == null)
				player = new PlayerProfile();
			Answer(moduleIdentifier, (d, m) => d.OnLogin(m, player));
		}

		public void SendScore(string leaderboardIdentifier, int score, string moduleIdentifier)
		{
			Scores[leaderboardIdentifier] = score;
			Answer(moduleIdentifier, (d, m) => d.OnScoreSubmitted(m, leaderboardIdentifier, score));
		}

		public void SetAchievementProgress(string achievementIdentifier, int currentProgress, int maxProgress, bool showNotification, string moduleIdentifier)
		{
			AchievementProgress[achievementIdentifier] = currentProgress;
			Answer(moduleIdentifier, (d, m) => d.OnAchievementSubmitted(m, achievementIdentifier));
			if (currentProgress >= maxProgress && UnlockedAchievements.Add(achievementIdentifier))
				Answer(moduleIdentifier, (d, m) => d.OnAchievementUnlocked(m, achievementIdentifier));
		}

		public void ShowAchievements(string moduleIdentifier)
		{
			Answer(moduleIdentifier, (d, m) => d.OnSocialGamingUIClosed(m));
		}

		public void ShowLeaderboard(string leaderboardIdentifier, LeaderboardContext context, LeaderboardTimescope timescope, string moduleIdentifier)
		{
			Answer(moduleIdentifier, (d, m) => d.OnSocialGamingUIClosed(m));
		}

		/// <summary>Also signs the player out and forgets the kept progress and scores.</summary>
		public override void Dispose()
		{
			base.Dispose();
			player = null;
			AchievementProgress.Clear();
			UnlockedAchievements.Clear();
			Scores.Clear();
		}
	}
}
