// Stand-in for the Unity engine's Social API: it forwards every call to the active platform.
using System;

namespace UnityEngine {

	public static class Social {
		/// <summary>
		/// Null until assigned, so every call here throws until a platform is set; Unity falls back
		/// to a default platform.
		/// </summary>
		public static SocialPlatforms.ISocialPlatform Active;

		public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }

		public static void ShowLeaderboardUI () { Active.ShowLeaderboardUI (); }
		public static void ShowAchievementsUI () { Active.ShowAchievementsUI (); }
		public static void ReportProgress (string achievementID, double progress, Action<bool> callback) { Active.ReportProgress (achievementID, progress, callback); }
		public static void ReportScore (long score, string board, Action<bool> callback) { Active.ReportScore (score, board, callback); }
	}
}

namespace UnityEngine.SocialPlatforms {

	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ShowLeaderboardUI ();
		void ShowAchievementsUI ();
		void ReportProgress (string achievementID, double progress, Action<bool> callback);
		void ReportScore (long score, string board, Action<bool> callback);
	}
}
