// Stand-in for the Google Play Games plug-in: signs in a local player, keeps scores and achievements
// in memory and prints them when their screens are asked for.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {

	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		/// <summary>For the tests only: sign-in fails.</summary>
		internal static bool offline;
		public static readonly Dictionary<string, long> scores = new Dictionary<string, long> ();
		public static readonly Dictionary<string, double> achievements = new Dictionary<string, double> ();
		private bool signedIn;

		public static void Activate () {
			Social.Active = new PlayGamesPlatform ();
		}

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return signedIn; } }

		public void Authenticate (Action<bool> callback) {
			signedIn = !offline;
			callback (signedIn);
		}

		public void ReportScore (long score, string board, Action<bool> callback) {
			long best;
			if (!scores.TryGetValue (board, out best) || score > best)
				scores [board] = score;
			callback (true);
		}

		public void ReportProgress (string achievementID, double progress, Action<bool> callback) {
			achievements [achievementID] = progress;
			callback (true);
		}

		public void ShowLeaderboardUI () {
			Console.WriteLine ("[leaderboards]");
			foreach (KeyValuePair<string, long> s in scores)
				Console.WriteLine ("  " + s.Key + ": " + s.Value);
		}

		public void ShowAchievementsUI () {
			Console.WriteLine ("[achievements]");
			foreach (KeyValuePair<string, double> a in achievements)
				Console.WriteLine ("  " + a.Key + ": " + a.Value + "%");
		}
	}
}

namespace GooglePlayGames.BasicApi { }
