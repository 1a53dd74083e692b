// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms, the sign-in and leaderboard service.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface IUserProfile {
	}

	public interface IAchievement {
	}

	public interface IAchievementDescription {
	}

	/// <summary>The local player: signing in always succeeds; there are no friends.</summary>
	public class LocalUser : IUserProfile {
		public bool authenticated { get; private set; }
		public IUserProfile[] friends => new IUserProfile[0];

		public void Authenticate(Action<bool> callback) {
			authenticated = true;
			Debug.Log("signed in to the leaderboard service");
			callback(true);
		}

		public void LoadFriends(Action<bool> callback) => callback(true);
	}
}

namespace UnityEngine {
	/// <summary>Records what is reported, prints it and calls back true; the UI calls print what was recorded.</summary>
	public static class Social {
		public static LocalUser localUser { get; } = new LocalUser();
		public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		/// <summary>
		/// Both loads call back with empty arrays whatever ReportProgress recorded; Unity passes
		/// what the platform returns.
		/// </summary>
		public static void LoadAchievements(Action<IAchievement[]> callback) => callback(new IAchievement[0]);
		public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) => callback(new IAchievementDescription[0]);

		public static void ReportProgress(string achievementId, double value, Action<bool> callback) {
			progress[achievementId] = value;
			Debug.Log("achievement " + achievementId + ": " + value);
			callback(true);
		}

		public static void ReportScore(long score, string leaderboardId, Action<bool> callback) {
			scores[leaderboardId] = score;
			Debug.Log("leaderboard " + leaderboardId + ": score " + score + " reported");
			callback(true);
		}

		public static void ShowLeaderboardUI() => Debug.Log("leaderboard shown: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
		public static void ShowAchievementsUI() => Debug.Log("achievements shown: " + string.Join(", ", progress.Select(p => p.Key + " " + p.Value)));
	}
}
