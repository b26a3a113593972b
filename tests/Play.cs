using System;
using System.IO;
using GooglePlayGames;
using GreedyGame.Runtime.Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// One fresh game, started through the example program from an empty PlayerPrefs file and driven
/// as a user would, with what it prints kept in Out.
/// </summary>
public class Play : IDisposable {
	public readonly StringWriter Out = new StringWriter ();
	private readonly TextWriter console = Console.Out;

	/// <summary>Opens the game once (first launch), then, given progress keys, stores them and opens it again.</summary>
	public Play (params (string key, int value)[] progress) {
		string file = Path.Combine (Path.GetTempPath (), "PlayerPrefs-tests.txt");
		File.Delete (file);
		Environment.SetEnvironmentVariable ("PLAYERPREFS_FILE", file);
		Console.SetOut (Out);
		GreedyAdManager.Instance.units.Clear ();
		PlayGamesPlatform.scores.Clear ();
		PlayGamesPlatform.offline = false;
		VungleAndroid.noVideo = false;
		OnePF.OpenIAB.clearPurchases ();
		Program.Start ();
		Do ("SplahScript loadGame");
		if (progress.Length > 0) {
			foreach ((string key, int value) in progress)
				PlayerPrefs.SetInt (key, value);
			Do ("load 1");
		}
	}

	public void Dispose () {
		Console.SetOut (console);
		Assert.Empty (Engine.exceptions);
	}

	public void Do (string command) {
		Program.Command (command);
	}

	public void Wait (float seconds) {
		Engine.Play (seconds);
	}

	public T Get<T> (string name) where T : class {
		return Engine.Find (name).GetComponent<T> ();
	}

	public string Text (string name) {
		return Get<Text> (name).text;
	}

	public bool Active (string name) {
		return Engine.Find (name).activeSelf;
	}

	public int Score { get { return int.Parse (Text ("scoreText").Split (' ') [1]); } }

	/// <summary>Clicks play and waits until the players are in and the first ball is shot.</summary>
	public void StartRound () {
		Do ("MainMenuScript startGame");
		Wait (5);
	}

	/// <summary>The player the ball is heading to, read from its velocity and the players' places.</summary>
	public int Receiver () {
		Transform ball = Engine.Find ("Ball").transform;
		Vector2 v = Get<Rigidbody2D> ("Ball").velocity;
		int receiver = -1;
		float nearest = float.MaxValue;
		for (int k = 0; k < 6; k++) {
			Vector3 d = Engine.Find ("Player" + k).transform.position - ball.position;
			float across = Math.Abs (d.x * v.y - d.y * v.x) / v.magnitude;
			if (d.x * v.x + d.y * v.y > 0 && across < nearest) {
				receiver = k;
				nearest = across;
			}
		}
		return receiver;
	}

	/// <summary>Waits for the ring to settle, taps the receiver and waits for the pass to count.</summary>
	public void Pass () {
		int score = Score;
		Wait (0.15f + 0.5f / Get<Animator> ("Rotator1").speed);
		Do ("GameManager playerTapped " + Receiver ());
		Until (() => Score > score);
	}

	/// <summary>Taps no one until the ball arrives and the round ends, then waits for the game-over screen.</summary>
	public void Miss () {
		Until (() => BallScript.Instance.gameOver);
		Wait (2.4f);
	}

	public void Until (Func<bool> condition, float seconds = 10) {
		for (int frame = 0; !condition (); frame++) {
			Assert.True (frame < seconds * 60, "waited in vain");
			Engine.Frame ();
		}
	}
}
