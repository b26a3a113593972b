/*
 * Checks the rules behind the jobs, each block through a fresh Play. It covers how each kind of
 * mission counts toward completion and resets its counters, and how team unlocks follow the
 * mission number. It also covers how the free pass and god mode change a round, when ads and
 * purchases apply, and that the MissionManager and TranslatorScript singletons keep their first
 * instance. Progress is set through stored keys and read back from PlayerPrefs and the on-screen
 * texts.
 */
using System.Linq;
using GreedyGame.Runtime.Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests {

	[Fact]
	public void PassMissionsCountOneGameTotalsAcrossGamesAndScore () {
		// Mission 4 counts passes in one game: four in a game leave it open, and five complete it.
		using (Play play = new Play (("Tutorial", 0), ("CurrentMission", 4))) {
			play.StartRound ();
			for (int k = 0; k < 4; k++)
				play.Pass ();
			play.Miss ();
			Assert.Equal (4, PlayerPrefs.GetInt ("CurrentMission"));
			play.Do ("GameManager restart");
			for (int k = 0; k < 5; k++)
				play.Pass ();
			play.Miss ();
			Assert.Equal (5, PlayerPrefs.GetInt ("CurrentMission"));
		}
		// Mission 2 totals passes across games. 3 passes, then 2 more after a continue, make 5 of
		// 10. Five more in the next game complete it, and TotalPasses goes back to 0.
		using (Play play = new Play (("Tutorial", 0), ("CurrentMission", 2))) {
			play.StartRound ();
			for (int k = 0; k < 3; k++)
				play.Pass ();
			play.Miss ();
			play.Do ("GameManager continue_WatchVideo");
			play.Wait (4);
			play.Pass ();
			play.Pass ();
			play.Miss ();
			Assert.Equal (5, PlayerPrefs.GetInt ("TotalPasses"));
			Assert.Equal ("5/10", play.Text ("completedText"));
			play.Do ("GameManager restart");
			for (int k = 0; k < 5; k++)
				play.Pass ();
			play.Miss ();
			Assert.Equal (3, PlayerPrefs.GetInt ("CurrentMission"));
			Assert.Equal (0, PlayerPrefs.GetInt ("TotalPasses"));
		}
		// Mission 23 needs a score of 45. God mode is switched on before each pass, drawing on the
		// nine stored.
		using (Play play = new Play (("Tutorial", 0), ("CurrentMission", 23), ("GodMode", 9))) {
			play.StartRound ();
			while (play.Score < 45) {
				play.Do ("GameManager setGodMode");
				play.Pass ();
			}
			play.Miss ();
			Assert.Equal (24, PlayerPrefs.GetInt ("CurrentMission"));
		}
	}

	[Fact]
	public void TimeMissionsAddUpPlayedSeconds () {
		// Mission 3 adds up seconds played. One short round leaves 1 to 3 seconds, which is not
		// enough. A second round with two passes completes it, and TotalTime resets to 0.
		using (Play play = new Play (("Tutorial", 0), ("CurrentMission", 3))) {
			play.StartRound ();
			play.Miss ();
			Assert.InRange (PlayerPrefs.GetFloat ("TotalTime"), 1, 3);
			Assert.Equal (3, PlayerPrefs.GetInt ("CurrentMission"));
			play.Do ("GameManager restart");
			play.Pass ();
			play.Pass ();
			play.Miss ();
			Assert.Equal (4, PlayerPrefs.GetInt ("CurrentMission"));
			Assert.Equal (0, PlayerPrefs.GetFloat ("TotalTime"));
		}
		// For mission 9 the first missed round is not enough. Passing for four more seconds after
		// a continue completes it.
		using (Play play = new Play (("Tutorial", 0), ("CurrentMission", 9))) {
			play.StartRound ();
			for (int k = 0; k < 3; k++)
				play.Pass ();
			play.Miss ();
			Assert.Equal (9, PlayerPrefs.GetInt ("CurrentMission"));
			play.Do ("GameManager continue_WatchVideo");
			play.Wait (4);
			for (float start = Time.time; Time.time - start < 4;)
				play.Pass ();
			play.Miss ();
			Assert.Equal (10, PlayerPrefs.GetInt ("CurrentMission"));
		}
	}

	[Fact]
	public void KitGamesAndMistakesCountGamesStarted () {
		// Mission 6 counts games played as team 2. A game with the default kit adds nothing; two
		// games as France complete it.
		using (Play play = new Play (("Tutorial", 0), ("CurrentMission", 6))) {
			play.StartRound ();
			play.Miss ();
			Assert.Equal (0, PlayerPrefs.GetInt ("RequiredKitSessions"));
			play.Do ("MainMenuScript changeTeam 2");
			play.Do ("MainMenuScript playWithChangedTeam");
			play.Wait (5);
			play.Miss ();
			Assert.Equal ("1/2", play.Text ("completedText"));
			play.Do ("GameManager restart");
			play.Miss ();
			Assert.Equal (7, PlayerPrefs.GetInt ("CurrentMission"));
		}
		// Mission 8 counts games started: two rounds show 2/3, the third completes it, and
		// TotalMistakes resets to 0.
		using (Play play = new Play (("Tutorial", 0), ("CurrentMission", 8))) {
			play.StartRound ();
			play.Miss ();
			play.Do ("GameManager restart");
			play.Miss ();
			Assert.Equal ("2/3", play.Text ("completedText"));
			play.Do ("GameManager restart");
			play.Miss ();
			Assert.Equal (9, PlayerPrefs.GetInt ("CurrentMission"));
			Assert.Equal (0, PlayerPrefs.GetInt ("TotalMistakes"));
		}
	}

	[Fact]
	public void PowerupUseAndContinueMissions () {
		// Mission 44 counts free passes used across games: one per game gives 1/2, and the second
		// reaches mission 45.
		using (Play play = new Play (("Tutorial", 0), ("CurrentMission", 44), ("FreePass", 2))) {
			play.StartRound ();
			play.Do ("GameManager toggleFreePass");
			play.Miss ();
			Assert.Equal ("1/2", play.Text ("completedText"));
			play.Do ("GameManager restart");
			play.Do ("GameManager toggleFreePass");
			play.Miss ();
			Assert.Equal (45, PlayerPrefs.GetInt ("CurrentMission"));
		}
		// Mission 30 is completed by a single continue.
		using (Play play = new Play (("Tutorial", 0), ("CurrentMission", 30))) {
			play.StartRound ();
			play.Miss ();
			Assert.Equal (30, PlayerPrefs.GetInt ("CurrentMission"));
			play.Do ("GameManager continue_WatchVideo");
			play.Wait (4);
			play.Miss ();
			Assert.Equal (31, PlayerPrefs.GetInt ("CurrentMission"));
		}
	}

	[Fact]
	public void ProgressShowsTheTargetThatCompletesTheMission () {
		// Mission 32 shows its total target, 40, against the 25 stored passes. Mission 22 shows no
		// progress text.
		using (Play play = new Play (("CurrentMission", 32), ("TotalPasses", 25))) {
			Assert.Equal ("Make 40 passes in total", play.Text ("missionText"));
			Assert.Equal ("25/40", play.Text ("completedText"));
		}
		using (Play play = new Play (("CurrentMission", 22), ("TotalMistakes", 3))) {
			Assert.Equal ("", play.Text ("completedText"));
		}
	}

	[Fact]
	public void TeamsUnlockEveryFiveMissions () {
		// At mission 11 three teams are open and team 4 still needs five more missions, so a team
		// opens every five missions.
		using (Play play = new Play (("CurrentMission", 11), ("Currency", 500))) {
			Assert.Equal ("BrazilJersey", play.Get<Image> ("TeamButton3").sprite.name);
			Assert.Equal ("lockedJersey", play.Get<Image> ("TeamButton4").sprite.name);
			play.Do ("MainMenuScript changeTeam 4");
			Assert.Equal ("Complete 5 more missions to unlock this team", play.Text ("targetMissionsText"));
		}
		// Skipping mission 4 only reaches 5. Team 2 opens when mission 5 itself is completed or
		// skipped.
		using (Play play = new Play (("CurrentMission", 4), ("Currency", 500))) {
			play.Do ("MainMenuScript skipMission");
			Assert.Equal (5, PlayerPrefs.GetInt ("CurrentMission"));
			Assert.Equal ("lockedJersey", play.Get<Image> ("TeamButton2").sprite.name);
		}
		// Mission 66 has no text: teams up to 14 are open, the mission box is hidden and the
		// mission text is a single space.
		using (Play play = new Play (("CurrentMission", 66))) {
			Assert.Equal ("GermanyJersey", play.Get<Image> ("TeamButton14").sprite.name);
			Assert.False (play.Active ("missionBox1"));
			Assert.Equal (" ", play.Text ("missionText"));
		}
	}

	[Fact]
	public void AFreePassAbsorbsOneMissAndTheNextEndsTheRound () {
		using (Play play = new Play (("Tutorial", 0), ("FreePass", 1))) {
			play.StartRound ();
			// The toggle spends the stored free pass at once, so the count shows 0. The first
			// wrong tap is absorbed and the next scoring pass resets the sprite. A second wrong
			// tap then ends the round.
			play.Do ("GameManager toggleFreePass");
			Assert.Equal ("freePassActivated", play.Get<Image> ("freePassImage").sprite.name);
			Assert.Equal ("0", play.Text ("freePassCount"));
			play.Wait (0.8f);
			play.Do ("GameManager playerTapped " + (play.Receiver () + 2) % 6);
			Assert.False (BallScript.Instance.gameOver);
			play.Do ("GameManager playerTapped " + play.Receiver ());
			play.Until (() => play.Score == 1);
			Assert.Equal ("freePassDeactivated", play.Get<Image> ("freePassImage").sprite.name);
			play.Wait (0.8f);
			play.Do ("GameManager playerTapped " + (play.Receiver () + 2) % 6);
			Assert.True (BallScript.Instance.gameOver);
			Assert.Equal (0, PlayerPrefs.GetInt ("FreePass"));
		}
	}

	[Fact]
	public void GodModePassesWithoutTapsForFiveSeconds () {
		using (Play play = new Play (("Tutorial", 0), ("GodMode", 1))) {
			play.StartRound ();
			// God mode triples the ball speed, ignores a wrong tap and passes on its own: at least
			// five points in 4.9 seconds. The round still ends afterwards.
			float speed = play.Get<Rigidbody2D> ("Ball").velocity.magnitude;
			play.Do ("GameManager setGodMode");
			Assert.Equal (3 * speed, play.Get<Rigidbody2D> ("Ball").velocity.magnitude, 3);
			play.Do ("GameManager playerTapped " + (play.Receiver () + 2) % 6);
			play.Wait (4.9f);
			Assert.False (BallScript.Instance.gameOver);
			Assert.True (play.Score >= 5);
			play.Until (() => BallScript.Instance.gameOver);
			Assert.Equal ("0", play.Text ("godModeCount"));
		}
	}

	[Fact]
	public void TheGameOverAdShowsEveryThirdRound () {
		// Mission 4 needs five passes in one game, so these empty rounds complete nothing. The
		// float-gameover ad is absent through the first two rounds and present once three have
		// ended.
		using (Play play = new Play (("Tutorial", 0), ("CurrentMission", 4))) {
			play.StartRound ();
			for (int round = 1; round <= 3; round++) {
				Assert.DoesNotContain ("float-gameover", GreedyAdManager.Instance.units);
				play.Miss ();
				play.Do ("GameManager restart");
			}
			Assert.Contains ("float-gameover", GreedyAdManager.Instance.units);
		}
	}

	[Fact]
	public void APaidPurchaseTurnsAdsOffAndIsRestored () {
		using (Play play = new Play ()) {
			// Adding the purchase to the OpenIAB stub first makes the store answer paid.
			OnePF.OpenIAB.addPurchase ("totaltikitaka_noads");
			play.Do ("IAPManager purchase totaltikitaka_noads");
			Assert.Equal (0, PlayerPrefs.GetInt ("ShowAds"));
			Assert.Empty (GreedyAdManager.Instance.units);
			Assert.False (play.Get<Button> ("buyNoAdsButton").interactable);
			play.Do ("IAPManager restorePurchases");
			Assert.Equal ("Success", MNAndroidMessage.last.title);
			Assert.Equal ("Your purchase is restored: no more ads.", MNAndroidMessage.last.message);
		}
	}

	[Fact]
	public void WithNoVideoTheRoundIsNotContinued () {
		using (Play play = new Play (("Tutorial", 0))) {
			// Set after the constructor, because Play clears noVideo.
			VungleAndroid.noVideo = true;
			play.StartRound ();
			play.Miss ();
			play.Do ("GameManager continue_WatchVideo");
			Assert.Equal ("Sorry", MNAndroidMessage.last.title);
			Assert.Equal ("No video is available right now.", MNAndroidMessage.last.message);
			// No continue takes place: five seconds later the game-over canvas is still shown.
			play.Wait (5);
			Assert.True (play.Get<Canvas> ("gameOverCanvas").enabled);
		}
	}

	[Fact]
	public void ASecondMissionManagerOrTranslatorIsDestroyedAndTheFirstStays () {
		using (Play play = new Play ()) {
			MissionManager missions = MissionManager.Instance;
			TranslatorScript translator = TranslatorScript.Instance;
			// Two more instances are added. Within the short wait both are removed, and Instance
			// still names the first.
			new GameObject ("MissionManager2").AddComponent<MissionManager> ();
			new GameObject ("TranslatorScript2").AddComponent<TranslatorScript> ();
			play.Wait (0.1f);
			Assert.Null (Engine.Find ("MissionManager2"));
			Assert.Null (Engine.Find ("TranslatorScript2"));
			Assert.Same (missions, MissionManager.Instance);
			Assert.Same (translator, TranslatorScript.Instance);
		}
	}

	[Fact]
	public void AMissionWithNoTextLooksUpNothing () {
		using (Play play = new Play ()) {
			// Mission 66 has no text and looks up null, while mission 5 reads Play a game.
			Assert.Null (TranslatorScript.Instance.getMissionText (66));
			Assert.Equal ("Play a game", TranslatorScript.Instance.getMissionText (5));
		}
	}
}
