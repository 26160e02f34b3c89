// Stand-in for UnityEngine.Social (namespace UnityEngine, kept here with the SocialPlatforms types) and the
// sign-in service behind it (Google Play Games once activated): no service is reached. Authenticate signs
// in a local player at once; the player's reported achievement progress and best scores are kept in
// persistentDataPath/social.json (the service's records of this player), LoadAchievements gives back what was
// reported, and the Show*UI calls print the records with Debug.Log.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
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

		public static ILocalUser localUser {
			get { return s_localUser; }
		}

		// The records: {"achievements": {id: {"percent", "date"}}, "scores": {board: best}}.
		private static string FilePath {
			get { return Path.Combine(Application.persistentDataPath, "social.json"); }
		}

		private static JObject Records()
		{
			if (File.Exists(FilePath))
				return JObject.Parse(File.ReadAllText(FilePath));
			return new JObject { ["achievements"] = new JObject(), ["scores"] = new JObject() };
		}

		private static void Keep(JObject records)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, records.ToString());
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			var list = new List<IAchievement>();
			if (s_localUser.authenticated)
				foreach (JProperty a in Records()["achievements"])
					list.Add(new Achievement { id = a.Name, percentCompleted = (double)a.Value["percent"], lastReportedDate = (DateTime)a.Value["date"] });
			if (callback != null)
				callback(list.ToArray());
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = s_localUser.authenticated;
			if (ok) {
				JObject records = Records();
				JToken old = records["achievements"][achievementID];
				double percent = old != null ? Math.Max((double)old["percent"], progress) : progress;
				records["achievements"][achievementID] = new JObject { ["percent"] = percent, ["date"] = DateTime.Now };
				Keep(records);
			}
			if (callback != null)
				callback(ok);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = s_localUser.authenticated;
			if (ok) {
				JObject records = Records();
				JToken best = records["scores"][board];
				if (best == null || score > (long)best) {
					records["scores"][board] = score;
					Keep(records);
				}
			}
			if (callback != null)
				callback(ok);
		}

		public static void ShowAchievementsUI()
		{
			JObject achievements = (JObject)Records()["achievements"];
			Debug.Log("Achievements: " + achievements.Count);
			foreach (JProperty a in achievements.Properties())
				Debug.Log("  " + a.Name + " " + (double)a.Value["percent"] + "%");
		}

		public static void ShowLeaderboardUI()
		{
			JObject scores = (JObject)Records()["scores"];
			Debug.Log("Leaderboards: " + scores.Count);
			foreach (JProperty s in scores.Properties())
				Debug.Log("  " + s.Name + " " + (long)s.Value);
		}
	}
}
