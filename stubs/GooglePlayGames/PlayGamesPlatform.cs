// Stand-in for the Google Play Games plugin's PlayGamesPlatform: no service is reached. It fronts the local
// sign-in and records kept by UnityEngine.Social (stubs/UnityEngine/SocialPlatforms/Social.cs).
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		private static PlayGamesPlatform s_instance;

		public static PlayGamesPlatform Instance {
			get {
				if (s_instance == null)
					s_instance = new PlayGamesPlatform();
				return s_instance;
			}
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			s_instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			return Instance;
		}

		public bool IsAuthenticated()
		{
			return Social.localUser.authenticated;
		}

		public void ShowAchievementsUI()
		{
			Social.ShowAchievementsUI();
		}

		public void ShowLeaderboardUI()
		{
			Social.ShowLeaderboardUI();
		}
	}
}
