// Stand-in for UnityEngine.Social (namespace UnityEngine, kept here with the SocialPlatforms types) and the
// sign-in service behind it (Google Play Games once activated): no service is reached. Authenticate signs
// in a local player at once; reported achievement progress and scores are kept in memory for this run,
// LoadAchievements gives back what was reported, and the Show*UI calls print the records with Debug.Log.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		private class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }
			public string id { get { return authenticated ? "local-player" : "0"; } }
			public string userName { get { return authenticated ? "Local Player" : ""; } }
			public bool underage { get { return false; } }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				if (callback != null)
					callback(true);
			}
		}

		private class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed { get { return percentCompleted >= 100.0; } }
			public DateTime lastReportedDate { get; set; }
		}

		private static readonly LocalUser s_localUser = new LocalUser();
		private static readonly Dictionary<string, Achievement> s_achievements = new Dictionary<string, Achievement>();
		private static readonly Dictionary<string, long> s_scores = new Dictionary<string, long>();

		public static ILocalUser localUser {
			get { return s_localUser; }
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			var list = new List<IAchievement>();
			if (s_localUser.authenticated)
				list.AddRange(s_achievements.Values);
			if (callback != null)
				callback(list.ToArray());
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = s_localUser.authenticated;
			if (ok) {
				Achievement a;
				if (!s_achievements.TryGetValue(achievementID, out a)) {
					a = new Achievement { id = achievementID };
					s_achievements.Add(achievementID, a);
				}
				a.percentCompleted = Math.Max(a.percentCompleted, progress);
				a.lastReportedDate = DateTime.Now;
			}
			if (callback != null)
				callback(ok);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = s_localUser.authenticated;
			if (ok) {
				long best;
				if (!s_scores.TryGetValue(board, out best) || score > best)
					s_scores[board] = score;
			}
			if (callback != null)
				callback(ok);
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("Achievements: " + s_achievements.Count);
			foreach (Achievement a in s_achievements.Values)
				Debug.Log("  " + a.id + " " + a.percentCompleted + "%");
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("Leaderboards: " + s_scores.Count);
			foreach (KeyValuePair<string, long> s in s_scores)
				Debug.Log("  " + s.Key + " " + s.Value);
		}
	}
}
