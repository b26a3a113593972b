/*
 * Connects to Google Play Games at startup and exposes calls that show the leaderboard and
 * achievement screens and report team unlocks and scores. Start activates PlayGamesPlatform so the
 * Social API routes to it, then begins sign-in. Later calls read Social.localUser.authenticated to
 * decide whether to act. Team numbers select the ids in PlayIds through matching switch statements
 * in submitAchievement and submitScore, and a static Instance gives other scripts access to the
 * live component.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
public class PlayServicesScript : MonoBehaviour {

	/// <summary>
	/// Set in Start and cleared in OnDestroy. Start does not check for an existing instance, so the
	/// most recently started component replaces it.
	/// </summary>
	public static PlayServicesScript Instance;
	/// <summary>
	/// Set to true inside the sign-in callback, whose success argument is not read; the methods
	/// below check Social.localUser.authenticated rather than this field.
	/// </summary>
	public bool connected;

	// Use this for initialization
	void Start () {
		Instance = this;
		connected = false;
		// Activate must run before Authenticate so that Social.localUser refers to the Play Games
		// user.
		GooglePlayGames.PlayGamesPlatform.Activate();
		Social.localUser.Authenticate((bool success) => {
			connected = true;
		});
	}
	
	public void displayLeaderboard () {
		if (Social.localUser.authenticated){
			Social.ShowLeaderboardUI();
		}
		else{
			// Without a signed-in user, an error dialog is shown instead of the native screen.
			MNAndroidMessage.Create("Error","Not connected");
		}
	}

	public void displayAchievements () {
		if (Social.localUser.authenticated){
			Social.ShowAchievementsUI();
		}
		else{
			MNAndroidMessage.Create("Error","Not connected");
		}
	}

	/// <summary>
	/// Teams 2 to 14 each log a TeamUnlocked analytics event naming the team, then report progress
	/// 100, which the Social API treats as a full unlock. Team 1 and any other value do nothing.
	/// Unlike the other calls here, this method has no sign-in check, and its result callbacks are
	/// empty, so the outcome is not read.
	/// </summary>
	public void submitAchievement (int team){
		switch (team){
		case 2:
			Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("TeamUnlocked", new Dictionary<string, string>{{"Team", "France"}});
			Social.ReportProgress(PlayIds.achievement_france, 100, (bool success) => {});
			break;
		case 3:
			Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("TeamUnlocked", new Dictionary<string, string>{{"Team", "Brazil"}});
			Social.ReportProgress(PlayIds.achievement_brazil, 100, (bool success) => {});
			break;
		case 4:
			Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("TeamUnlocked", new Dictionary<string, string>{{"Team", "Colombia"}});
			Social.ReportProgress(PlayIds.achievement_colombia, 100, (bool success) => {});
			break;
		case 5:
			Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("TeamUnlocked", new Dictionary<string, string>{{"Team", "Croatia"}});
			Social.ReportProgress(PlayIds.achievement_croatia, 100, (bool success) => {});
			break;
		case 6:
			Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("TeamUnlocked", new Dictionary<string, string>{{"Team", "Spain"}});
			Social.ReportProgress(PlayIds.achievement_spain, 100, (bool success) => {});
			break;
		case 7:
			Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("TeamUnlocked", new Dictionary<string, string>{{"Team", "Argentina"}});
			Social.ReportProgress(PlayIds.achievement_argentina, 100, (bool success) => {});
			break;
		case 8:
			Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("TeamUnlocked", new Dictionary<string, string>{{"Team", "Netherlands"}});
			Social.ReportProgress(PlayIds.achievement_netherlands, 100, (bool success) => {});
			break;
		case 9:
			Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("TeamUnlocked", new Dictionary<string, string>{{"Team", "Uruguay"}});
			Social.ReportProgress(PlayIds.achievement_uruguay, 100, (bool success) => {});
			break;
		case 10:
			Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("TeamUnlocked", new Dictionary<string, string>{{"Team", "England"}});
			Social.ReportProgress(PlayIds.achievement_england, 100, (bool success) => {});
			break;
		case 11:
			Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("TeamUnlocked", new Dictionary<string, string>{{"Team", "Portugal"}});
			Social.ReportProgress(PlayIds.achievement_portugal, 100, (bool success) => {});
			break;
		case 12:
			Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("TeamUnlocked", new Dictionary<string, string>{{"Team", "Chile"}});
			Social.ReportProgress(PlayIds.achievement_chile, 100, (bool success) => {});
			break;
		case 13:
			Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("TeamUnlocked", new Dictionary<string, string>{{"Team", "Italy"}});
			Social.ReportProgress(PlayIds.achievement_italy, 100, (bool success) => {});
			break;
		case 14:
			Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("TeamUnlocked", new Dictionary<string, string>{{"Team", "Germany"}});
			Social.ReportProgress(PlayIds.achievement_germany, 100, (bool success) => {});
			break;
		}
	}

	/// <summary>
	/// Reports only when signed in and otherwise returns silently. Teams 1 to 14 map to a
	/// leaderboard, including team 1 for Romania, and any other value is ignored; for example,
	/// submitScore(6, 250) sends 250 to the Spain leaderboard.
	/// </summary>
	public void submitScore (int team, int score){
		if (Social.localUser.authenticated){
			switch (team){
			case 1:
				Social.ReportScore(score, PlayIds.leaderboard_romania, (bool success) => {});
				break;
			case 2:
				Social.ReportScore(score, PlayIds.leaderboard_france, (bool success) => {});
				break;
			case 3:
				Social.ReportScore(score, PlayIds.leaderboard_brazil, (bool success) => {});
				break;
			case 4:
				Social.ReportScore(score, PlayIds.leaderboard_colombia, (bool success) => {});
				break;
			case 5:
				Social.ReportScore(score, PlayIds.leaderboard_croatia, (bool success) => {});
				break;
			case 6:
				Social.ReportScore(score, PlayIds.leaderboard_spain, (bool success) => {});
				break;
			case 7:
				Social.ReportScore(score, PlayIds.leaderboard_argentina, (bool success) => {});
				break;
			case 8:
				Social.ReportScore(score, PlayIds.leaderboard_netherlands, (bool success) => {});
				break;
			case 9:
				Social.ReportScore(score, PlayIds.leaderboard_uruguay, (bool success) => {});
				break;
			case 10:
				Social.ReportScore(score, PlayIds.leaderboard_england, (bool success) => {});
				break;
			case 11:
				Social.ReportScore(score, PlayIds.leaderboard_portugal, (bool success) => {});
				break;
			case 12:
				Social.ReportScore(score, PlayIds.leaderboard_chile, (bool success) => {});
				break;
			case 13:
				Social.ReportScore(score, PlayIds.leaderboard_italy, (bool success) => {});
				break;
			case 14:
				Social.ReportScore(score, PlayIds.leaderboard_germany, (bool success) => {});
				break;
			}
		}
	}

	/// <summary>
	/// Clearing Instance keeps other scripts from calling into a destroyed component.
	/// </summary>
	void OnDestroy (){
		Instance = null;
	}
}
