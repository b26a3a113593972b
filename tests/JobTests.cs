/*
 * Runs the game end to end through Play, with one fresh launch for each using block. Each test
 * checks what a user job leaves behind: PlayerPrefs keys, on-screen texts and sprites, active
 * objects, the current menu, printed lines, and what the stubbed services recorded. Every block
 * starts from a deleted prefs file. Any (key, value) pairs given are stored, and scene 1 is loaded
 * again before the test acts. Time only moves through Wait, Until, Pass and Miss, so each wait
 * sets how far animations and coroutines have run before an assertion. Tests run one at a time
 * because the engine, console and service stubs are shared statics.
 */
using System;
using System.IO;
using System.Linq;
using Analytics;
using GooglePlayGames;
using GreedyGame.Runtime.Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job that the game offers, run from the example program.</summary>
public class JobTests {

	[Fact]
	public void OpeningTheGameSeedsProgressAndShowsTheMenu () {
		// At first launch only team 1 is open, so team 2 shows the locked jersey. No round has
		// begun, so the main-menu float is the only ad unit.
		using (Play play = new Play ()) {
			Assert.Equal (1, PlayerPrefs.GetInt ("CurrentMission"));
			Assert.Equal (1, PlayerPrefs.GetInt ("ShowAds"));
			Assert.Equal ("Play 2 games", play.Text ("missionText"));
			Assert.Equal ("0/2", play.Text ("completedText"));
			Assert.Equal ("0", play.Text ("bestScoreText"));
			Assert.Equal ("Credits: 0", play.Text ("currencyText"));
			Assert.Equal ("RomaniaJersey", play.Get<Image> ("TeamButton1").sprite.name);
			Assert.Equal ("lockedJersey", play.Get<Image> ("TeamButton2").sprite.name);
			Assert.True (Social.localUser.authenticated);
			Assert.Equal (new[] { "float-mainmenu" }, GreedyAdManager.Instance.units);
			Assert.NotNull (OneSignal.handler);
		}
		// Progress stored without a kit opens on kit 1.
		using (Play play = new Play ()) {
			// The Play constructor put the prefs path in PLAYERPREFS_FILE. Removing the CurrentKit
			// line and starting the program again tests the case where that key is absent. GetInt
			// gives 0 for a missing key, so reading 1 proves the default was written back.
			string file = Environment.GetEnvironmentVariable ("PLAYERPREFS_FILE");
			File.WriteAllLines (file, File.ReadAllLines (file).Where (line => !line.StartsWith ("CurrentKit=")));
			Program.Start ();
			play.Do ("SplahScript loadGame");
			Assert.Equal ("Credits: 0", play.Text ("currencyText"));
			Assert.Equal ("RomaniaJersey", play.Get<Image> ("TeamButton1").sprite.name);
			Assert.Equal (1, PlayerPrefs.GetInt ("CurrentKit"));
		}
	}

	[Fact]
	public void TappedPassesScoreAndAnUntappedArrivalEndsTheRound () {
		// Tutorial 0 skips the tutorial, so StartRound leads straight into a round.
		using (Play play = new Play (("Tutorial", 0))) {
			play.StartRound ();
			Assert.Equal ("Score 0", play.Text ("scoreText"));
			// Ball speed divided by the distance to the receiver is the inverse of the time left
			// to arrival: speed 4 at distance 8 gives 0.5, which is two seconds. A larger value
			// after three passes means the ball reaches its receiver sooner.
			float first = play.Get<Rigidbody2D> ("Ball").velocity.magnitude / (play.Get<Transform> ("Player" + play.Receiver ()).position - play.Get<Transform> ("Ball").position).magnitude;
			for (int k = 0; k < 3; k++)
				play.Pass ();
			Assert.Equal ("Score 3", play.Text ("scoreText"));
			float later = play.Get<Rigidbody2D> ("Ball").velocity.magnitude / (play.Get<Transform> ("Player" + play.Receiver ()).position - play.Get<Transform> ("Ball").position).magnitude;
			Assert.True (later > first);
			// Miss taps nobody, so the ball arrives untapped and the round ends.
			play.Miss ();
			Assert.True (BallScript.Instance.gameOver);
			Assert.Equal ("GameOver", MainMenuScript.Instance.currentMenu);
		}
	}

	[Fact]
	public void AWrongTapEndsTheRoundAndSavesItsScore () {
		using (Play play = new Play (("Tutorial", 0), ("Currency", 7), ("Score", 1))) {
			play.StartRound ();
			play.Pass ();
			play.Pass ();
			// Waits for the ring to settle, as Pass does. For every r from 0 to 5, (r + 3) % 6
			// names a player other than r.
			play.Wait (0.8f);
			play.Do ("GameManager playerTapped " + (play.Receiver () + 3) % 6);
			// Score 2 beats the stored best of 1 and replaces it. The 2 points are also added to
			// the 7 credits, giving 9.
			Assert.Equal (2, PlayerPrefs.GetInt ("Score"));
			Assert.Equal (9, PlayerPrefs.GetInt ("Currency"));
			Assert.Equal ("Credits: 9", play.Text ("currencyText"));
			Assert.Equal (2, PlayGamesPlatform.scores [PlayIds.leaderboard_romania]);
			// The game-over canvas is still hidden at once. It appears, with the boo sound
			// printed, 2.4 seconds later.
			Assert.False (play.Get<Canvas> ("gameOverCanvas").enabled);
			play.Wait (2.4f);
			Assert.Contains ("[sound] crowdBoo", play.Out.ToString ());
			Assert.True (play.Get<Canvas> ("gameOverCanvas").enabled);
			Assert.Equal ("2", play.Text ("gameOverScoreText"));
			Assert.Equal ("2", play.Text ("bestScoreText"));
		}
	}

	[Fact]
	public void TheTutorialWaitsForItsTapsThenStartsARound () {
		// No Tutorial key is stored, so this round runs the tutorial steps.
		using (Play play = new Play ()) {
			play.StartRound ();
			Assert.True (play.Active ("Tutorial0"));
			play.Wait (3.8f);
			Assert.True (play.Active ("Tutorial1"));
			// Tutorial1 is still up two seconds later, because it waits for the tap on player 3
			// and does not move on by time.
			play.Wait (2);
			Assert.True (play.Active ("Tutorial1"));
			play.Do ("GameManager playerTapped 3");
			play.Until (() => play.Active ("Tutorial2"));
			play.Wait (2);
			Assert.True (play.Active ("Tutorial2"));
			play.Do ("GameManager playerTapped 5");
			play.Until (() => play.Active ("Tutorial4"));
			// Either powerup may appear, so the test collects whichever one is active.
			string powerup = play.Active ("FreePassPowerup") ? "FreePassPowerup" : "GodModePowerup";
			play.Do ("GameManager " + (powerup == "FreePassPowerup" ? "collectFreePass " : "collectGodMode ") + powerup);
			Assert.True (play.Active ("Tutorial5"));
			play.Wait (8);
			Assert.True (play.Active ("Tutorial6"));
			Assert.Equal ("Get ready!", Engine.Find ("Tutorial6").GetComponents<Text> () [1].text);
			// The tutorial stores Tutorial 0 when it ends, after which the free pass count reads 0
			// and an ordinary pass scores.
			play.Until (() => PlayerPrefs.HasKey ("Tutorial"));
			Assert.Equal (0, PlayerPrefs.GetInt ("Tutorial"));
			Assert.False (GameManager.Instance.tutorialOn);
			Assert.Equal ("0", play.Text ("freePassCount"));
			play.Pass ();
			Assert.Equal ("Score 1", play.Text ("scoreText"));
		}
	}

	[Fact]
	public void APowerupSpawnsOnACollectionMissionAndIsCollected () {
		// Mission 13 is met by collecting a powerup. Twenty passes are expected to bring one onto
		// the pitch. Collecting it raises its on-screen count, and once the round ends, its stored
		// key and the mission number (14) are saved.
		using (Play play = new Play (("Tutorial", 0), ("CurrentMission", 13))) {
			play.StartRound ();
			for (int k = 0; k < 20; k++)
				play.Pass ();
			string powerup = play.Active ("FreePassPowerup") ? "FreePass" : "GodMode";
			Assert.True (play.Active (powerup + "Powerup"));
			play.Do ("GameManager collect" + powerup + " " + powerup + "Powerup");
			Assert.False (play.Active (powerup + "Powerup"));
			Assert.Equal ("1", play.Text (powerup == "FreePass" ? "freePassCount" : "godModeCount"));
			play.Miss ();
			Assert.Equal (1, PlayerPrefs.GetInt (powerup));
			Assert.Equal (14, PlayerPrefs.GetInt ("CurrentMission"));
		}
	}

	[Fact]
	public void CompletingTheFifthMissionUnlocksATeam () {
		// Mission 5 is a single game (its text is Play a game), so one missed round completes it.
		// Reaching mission 6 unlocks the second team, France.
		using (Play play = new Play (("Tutorial", 0), ("CurrentMission", 5))) {
			play.StartRound ();
			play.Miss ();
			Assert.Equal (6, PlayerPrefs.GetInt ("CurrentMission"));
			Assert.Equal ("Play 2 games as France", play.Text ("missionText"));
			Assert.Equal ("FranceJersey", play.Get<Image> ("TeamButton2").sprite.name);
			Assert.Equal ("France", play.Text ("newTeamUnlockedText"));
			Assert.Equal (100, PlayGamesPlatform.achievements [PlayIds.achievement_france]);
			Assert.True (play.Active ("newTeamCanvas"));
			Assert.Contains ("[particles] confetti1", play.Out.ToString ());
			// The new-team canvas comes first; the game-over canvas appears only after
			// missionCompleteTapped closes it.
			Assert.False (play.Get<Canvas> ("gameOverCanvas").enabled);
			play.Do ("GameManager missionCompleteTapped");
			Assert.False (play.Active ("newTeamCanvas"));
			Assert.True (play.Get<Canvas> ("gameOverCanvas").enabled);
		}
	}

	[Fact]
	public void SkippingAMissionCostsCreditsAndRevealsItsTeam () {
		// 450 credits fall 50 short, so a first skip costs 500. With one mission already skipped
		// the shown cost is 550, and 1000 - 550 leaves 450.
		using (Play play = new Play (("Currency", 450))) {
			play.Do ("MainMenuScript openConfirmSkip");
			Assert.True (play.Active ("insufficientCreditsPanel"));
			Assert.Equal ("You need 50 more credits", play.Text ("moreCreditsText"));
		}
		using (Play play = new Play (("Currency", 1000), ("CurrentMission", 5), ("MissionsSkipped", 1))) {
			play.Do ("MainMenuScript openConfirmSkip");
			Assert.True (play.Active ("confirmSkipPanel"));
			Assert.Equal ("550", play.Text ("costText"));
			play.Do ("MainMenuScript skipMission");
			Assert.Equal (450, PlayerPrefs.GetInt ("Currency"));
			Assert.Equal (6, PlayerPrefs.GetInt ("CurrentMission"));
			Assert.Equal (2, PlayerPrefs.GetInt ("MissionsSkipped"));
			Assert.Equal ("Play 2 games as France", play.Text ("missionText"));
			// Skipping mission 5 reaches mission 6 and unlocks France, just as completing it does.
			Assert.Equal ("FranceJersey", play.Get<Image> ("TeamButton2").sprite.name);
			Assert.False (play.Active ("confirmSkipPanel"));
		}
	}

	[Fact]
	public void ALockedTeamAsksForMissionsAndAnUnlockedOneIsPlayed () {
		using (Play play = new Play (("CurrentMission", 6))) {
			// At mission 6, team 3 is still locked and asks for 5 more missions. Team 2 is open,
			// so choosing it enables the play button and stores CurrentKit 2 at once.
			play.Do ("MainMenuScript changeTeam 3");
			Assert.True (play.Active ("lockedPanel"));
			Assert.Equal ("Complete 5 more missions to unlock this team", play.Text ("targetMissionsText"));
			Assert.False (play.Get<Button> ("playNewTeamButton").interactable);
			play.Do ("MainMenuScript changeTeam 2");
			Assert.True (play.Get<Button> ("playNewTeamButton").interactable);
			Assert.Equal (2, PlayerPrefs.GetInt ("CurrentKit"));
			play.Do ("MainMenuScript playWithChangedTeam");
			// A short wait lets the France kit and the RunIn trigger reach the players.
			play.Wait (0.1f);
			Animator player = play.Get<Animator> ("Player4");
			Assert.Equal ("FranceKit", player.runtimeAnimatorController.name);
			Assert.Contains ("RunIn", player.triggers);
		}
	}

	[Fact]
	public void AWatchedVideoContinuesTheRoundKeepingItsScore () {
		using (Play play = new Play (("Tutorial", 0))) {
			play.StartRound ();
			// One pass gives score 1. After the video the round resumes from that score, so one
			// more pass shows Score 2.
			play.Pass ();
			play.Miss ();
			play.Do ("GameManager continue_WatchVideo");
			Assert.True (play.Active ("Tutorial7"));
			Assert.False (play.Get<Canvas> ("gameOverCanvas").enabled);
			// The continue shows its own countdown screens, Tutorial7 then Tutorial10, and the
			// game canvas returns about four seconds later.
			play.Wait (3);
			Assert.True (play.Active ("Tutorial10"));
			play.Wait (1);
			Assert.True (play.Get<Canvas> ("gameCanvas").enabled);
			play.Pass ();
			Assert.Equal ("Score 2", play.Text ("scoreText"));
			// The scene was loaded twice: only the live GameManager handles the video.
			Assert.Single (play.Out.ToString ().Split ('\n'), line => line.Contains ("Viewed"));
		}
	}

	[Fact]
	public void RestartPlaysAgainAndMainMenuReloadsTheScene () {
		using (Play play = new Play (("Tutorial", 0))) {
			play.StartRound ();
			play.Pass ();
			play.Miss ();
			// Restart sets the score back to 0 without leaving the game. quitToMain reloads the
			// scene, so a new GameManager replaces the old one.
			play.Do ("GameManager restart");
			Assert.Equal ("Score 0", play.Text ("scoreText"));
			Assert.Equal ("InGame", MainMenuScript.Instance.currentMenu);
			play.Pass ();
			GameManager before = GameManager.Instance;
			play.Do ("GameManager quitToMain");
			Assert.NotSame (before, GameManager.Instance);
			Assert.Equal ("Main", MainMenuScript.Instance.currentMenu);
			Assert.True (play.Get<Canvas> ("mainCanvas").enabled);
		}
	}

	[Fact]
	public void MenusSlideByDragsButtonsAndTheBackKey () {
		using (Play play = new Play ()) {
			// Moving the mouse 100 units left between startDrag and endDrag slides to TeamSelect.
			// The menu changes only after the 0.5 second slide.
			play.Do ("mouse 300 100");
			play.Do ("MainMenuScript startDrag");
			play.Do ("mouse 200 100");
			play.Do ("MainMenuScript endDrag");
			Assert.Equal ("Main", MainMenuScript.Instance.currentMenu);
			play.Wait (0.5f);
			Assert.Equal ("TeamSelect", MainMenuScript.Instance.currentMenu);
			play.Do ("MainMenuScript openSettings");
			play.Wait (0.5f);
			Assert.Equal ("Settings", MainMenuScript.Instance.currentMenu);
			play.Do ("MainMenuScript openCredits");
			// The first Escape closes Credits and leaves Settings; the second slides back to
			// TeamSelect.
			play.Do ("key Escape");
			Assert.Equal ("Settings", MainMenuScript.Instance.currentMenu);
			play.Do ("key Escape");
			play.Wait (0.5f);
			Assert.Equal ("TeamSelect", MainMenuScript.Instance.currentMenu);
			play.Do ("MainMenuScript moveRight");
			play.Wait (0.5f);
			Assert.Equal ("Language", MainMenuScript.Instance.currentMenu);
			play.Do ("MainMenuScript closeLanguagesORTeamSelect");
			play.Wait (0.5f);
			play.Do ("key Escape");
			play.Wait (0.5f);
			Assert.Equal ("Main", MainMenuScript.Instance.currentMenu);
			play.Do ("MainMenuScript openMoreGames");
			Assert.True (play.Active ("moreGamesPanel"));
			play.Do ("key Escape");
			Assert.Equal ("Main", MainMenuScript.Instance.currentMenu);
			// rateUs opens the game's store page. The Application stub only prints links, so both
			// show up in Out.
			play.Do ("SocialScript rateUs");
			play.Do ("MainMenuScript openLink https://example.org/more");
			Assert.Contains ("[link opened] https://play.google.com/store/apps/details?id=com.telvetor.totaltikitaka", play.Out.ToString ());
			Assert.Contains ("[link opened] https://example.org/more", play.Out.ToString ());
		}
	}

	[Fact]
	public void SoundPlaysOnlyWhileItIsOn () {
		using (Play play = new Play (("Tutorial", 0))) {
			play.StartRound ();
			// The whistle prints as the round starts, and the looping cheer half a second later.
			Assert.Contains ("[sound] whistle", play.Out.ToString ());
			play.Wait (0.5f);
			Assert.Contains ("[sound] crowdCheer (loop)", play.Out.ToString ());
			play.Miss ();
			// Sound is switched off, and the captured output is cleared so that earlier sound
			// lines do not count.
			play.Do ("MainMenuScript toggleAudio");
			play.Out.GetStringBuilder ().Clear ();
			play.Do ("GameManager restart");
			play.Miss ();
			Assert.DoesNotContain ("[sound]", play.Out.ToString ());
		}
	}

	[Fact]
	public void ChangingTheLanguageSwitchesEveryTextAndIsKept () {
		using (Play play = new Play ()) {
			// Language 1 turns the texts Spanish at once, except the mission text, which changes
			// after half a second. Reloading scene 1 keeps Spanish, so the choice is stored.
			play.Do ("TranslatorScript changeLanguage 1");
			Assert.Equal ("Ajustes", play.Text ("SettingsText"));
			Assert.Equal ("Agradecimientos", play.Text ("SpecialThanksText"));
			Assert.Equal ("Créditos: 0", play.Text ("currencyText"));
			play.Wait (0.5f);
			Assert.Equal ("Juega 2 partidos", play.Text ("missionText"));
			play.Do ("load 1");
			Assert.Equal ("Ajustes", play.Text ("SettingsText"));
		}
	}

	[Fact]
	public void TheNoAdsPurchaseIsAnsweredUnpaidAndRestoreFindsNothing () {
		using (Play play = new Play ()) {
			// No purchase was added to the OpenIAB stub, so the store answers unpaid and ads stay
			// on.
			play.Do ("IAPManager purchase totaltikitaka_noads");
			Assert.Equal (1, PlayerPrefs.GetInt ("ShowAds"));
			Assert.True (play.Get<Button> ("buyNoAdsButton").interactable);
			// After a reload, restoring shows No purchase found exactly once and leaves the
			// main-menu ad in place.
			play.Do ("load 1");
			play.Do ("IAPManager restorePurchases");
			Assert.Equal ("No purchase found!", MNAndroidMessage.last.message);
			Assert.Single (play.Out.ToString ().Split ('\n'), line => line.Contains ("No purchase found!"));
			Assert.Equal (1, PlayerPrefs.GetInt ("ShowAds"));
			Assert.Contains ("float-mainmenu", GreedyAdManager.Instance.units);
		}
	}

	[Fact]
	public void FloatAdsShowWhileShowAdsIsOne () {
		using (Play play = new Play (("Tutorial", 0))) {
			play.StartRound ();
			// Starting a round replaces the main-menu float ad with the in-game one.
			Assert.Equal (new[] { "float-ingame" }, GreedyAdManager.Instance.units);
		}
		// With ShowAds 0 stored, the no-ads button is disabled and no float unit is shown at all.
		using (Play play = new Play (("Tutorial", 0), ("ShowAds", 0))) {
			Assert.False (play.Get<Button> ("buyNoAdsButton").interactable);
			play.StartRound ();
			Assert.Empty (GreedyAdManager.Instance.units);
		}
	}

	[Fact]
	public void LeaderboardsShowWhenSignedInOnly () {
		using (Play play = new Play (("Tutorial", 0))) {
			play.StartRound ();
			play.Pass ();
			play.Miss ();
			// One pass and then a miss report 1 to the Romania leaderboard, which the display
			// prints while signed in.
			play.Do ("PlayServicesScript displayLeaderboard");
			Assert.Contains ("YOUR_LEADERBOARD_ROMANIA_ID: 1", play.Out.ToString ());
			play.Do ("PlayServicesScript displayAchievements");
			Assert.Contains ("[achievements]", play.Out.ToString ());
			// Going offline and reloading makes both displays answer Not connected. last is
			// cleared in between, so the second check sees a new message.
			PlayGamesPlatform.offline = true;
			play.Do ("load 1");
			play.Do ("PlayServicesScript displayLeaderboard");
			Assert.Equal ("Not connected", MNAndroidMessage.last.message);
			MNAndroidMessage.last = null;
			play.Do ("PlayServicesScript displayAchievements");
			Assert.Equal ("Not connected", MNAndroidMessage.last.message);
		}
	}

	[Fact]
	public void TheReloaderSceneLoadsTheGameAfresh () {
		using (Play play = new Play ()) {
			MainMenuScript before = MainMenuScript.Instance;
			// Scene 2 is the reloader: it hands over to a fresh game scene and removes itself.
			play.Do ("load 2");
			Assert.Null (Engine.Find ("LevelReloader"));
			Assert.NotNull (MainMenuScript.Instance);
			Assert.NotSame (before, MainMenuScript.Instance);
			Assert.Equal ("Play 2 games", play.Text ("missionText"));
		}
	}

	[Fact]
	public void AnalyticsReceiveEachEventWithItsParameters () {
		using (Play play = new Play (("Tutorial", 0))) {
			// The one-second wait lets the session start event go out before play begins.
			play.Wait (1);
			play.StartRound ();
			play.Pass ();
			play.Miss ();
			play.Do ("GameManager restart");
			Engine.Quit ();
			var events = MonoSingleton<Flurry>.Instance.events;
			// Events arrive in order: session start, the round's Score (1, from the one pass),
			// Restart, then GameExit from Engine.Quit.
			Assert.Equal (new[] { "SessionStart", "Score", "Restart", "GameExit" }, events.Select (e => e.Key));
			Assert.Equal ("1", events [1].Value ["Score"]);
		}
	}
}
