/*
 * Runs the ball-passing game among six players: after an intro, a ball is launched from the holder
 * toward a random receiver, and the receiver must be tapped before the ball arrives. Passes
 * outside god mode raise speed and can spawn a powerup. shootBall picks the receiver and sometimes
 * aims at a neighbouring slot while the ring rotates. playerTapped, incrementScore and gameOver
 * all read and move ballPosition and nextBallPosition. After game over, gameOverCoroutine shows
 * the end screens, and continueGame (after a rewarded video) or restart resumes play. A scripted
 * tutorial runs first, until it stores Tutorial as 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using GreedyGame.Runtime.Common;
using Analytics;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Set in Start and cleared in OnDestroy, so other scripts reach this object through it only
	/// while the scene is loaded.
	/// </summary>
	public static GameManager Instance;

	public Animator rotator1;
	public Animator rotator2;
	public GameObject[] spotlights;

	public GameObject[] players;

	public GameObject[] powerups;
	public bool powerupCollectionMission;
	public GameObject[] tutorialTexts;
	public bool tutorialOn;
	public GameObject ball;
	public GameObject gameCanvas_2;
	public GameObject continueButton;
	public bool continueTutorial;
	public GameObject newTeamCanvas;
	public GameObject missionCompleteMessage;
	public Image freePassImage;
	public ParticleSystem confetti1;
	public ParticleSystem confetti2;

	public Canvas gameCanvas;
	public Canvas gameOverCanvas;

	public PlayerScript[] playerScripts;
	public Sprite freePassDeactivated;
	public Sprite freePassActivated;

	public Text scoreText;
	public Text bestScoreText;
	public Text gameOverScoreText;
	public Text missionText;
	public Text freePassCount;
	public Text godModeCount;
	public Text newTeamText;

	private bool isGameOver;
	private bool godMode;
	/// <summary>
	/// True while a free pass is armed; it stays true after the pass has absorbed one wrong tap,
	/// and freePassImage showing freePassDeactivated then marks the pass as spent.
	/// </summary>
	private bool freePass;
	/// <summary>
	/// Set by a correct tap or a powerup pickup during the tutorial; the tutorial clears it and
	/// waits for it, and while it is set playerTapped ignores further correct taps.
	/// </summary>
	private bool continueTutorialTap;
	/// <summary>
	/// Set by missionCompleteTapped; when a mission was completed, gameOverCoroutine holds the
	/// game-over screen back until this is true.
	/// </summary>
	private bool showGameOver;

	private int godmodes;
	private int freepasses;
	/// <summary>
	/// Index in players of the current holder, while nextBallPosition is the receiver chosen by
	/// shootBall.
	/// </summary>
	private int ballPosition;
	private int nextBallPosition;
	private int score;
	/// <summary>
	/// Passes made outside god mode since the last gameinit or continue; the powerup schedule in
	/// incrementScore counts these.
	/// </summary>
	private int spawnPasses;
	/// <summary>
	/// Random powerups spawned this run; selects the threshold incrementScore uses, and
	/// continueGame does not reset it.
	/// </summary>
	private int powerupsSpawned;
	private int currentSpawnedPowerup;

	/// <summary>
	/// Scale on the aim vector given to AddForce: 30 at start, +1.25 per pass outside god mode,
	/// tripled during god mode.
	/// </summary>
	private float difficultyMultiplier;

	/// <summary>
	/// Kept in a field so OnDestroy can remove the same delegate from the static ad event.
	/// </summary>
	private System.Action<AdFinishedEventArgs> adFinishedHandler;

	/// <summary>
	/// For position p, Left holds p+1..p+3 and Right holds p+3..p+5 modulo 6, so together they list
	/// every other position, with p+3 in both; e.g. for p = 4, Left is {5,0,1} and Right is
	/// {1,2,3}.
	/// </summary>
	private List<int>[] 
		opposites_Left = new List<int>[6],
		opposites_Right = new List<int>[6];

	void Start () {
		Instance = this;

		opposites_Left [0] = new List<int>() {1, 2, 3};
		opposites_Left [1] = new List<int>() {2, 3, 4};
		opposites_Left [2] = new List<int>() {3, 4, 5};
		opposites_Left [3] = new List<int>() {4, 5, 0};
		opposites_Left [4] = new List<int>() {5, 0, 1};
		opposites_Left [5] = new List<int>() {0, 1, 2};
		opposites_Right [0] = new List<int>() {3, 4, 5};
		opposites_Right [1] = new List<int>() {4, 5, 0};
		opposites_Right [2] = new List<int>() {5, 0, 1};
		opposites_Right [3] = new List<int>() {0, 1, 2};
		opposites_Right [4] = new List<int>() {1, 2, 3};
		opposites_Right [5] = new List<int>() {2, 3, 4};

		MissionManager.Instance.setMissionText ();

		// PlayerPrefs.GetInt returns 0 when the key is absent, so the best score starts at 0.
		bestScoreText.text = PlayerPrefs.GetInt ("Score").ToString ();

		VungleAndroid.init ("YOUR_VUNGLE_APP_ID", Vungle.VersionInfo);
		// When a rewarded video finishes, the countdown coroutine and then continueGame resume the
		// run.
		adFinishedHandler = (AdFinishedEventArgs timeWatched) => {
			Debug.Log(" ********** Viewed ************* " );
			StartCoroutine(continueCountdown());
		};
		VungleManager.OnAdFinishedEvent += adFinishedHandler;

	}

	public void playersEnter(){
		rotator1.speed = 1;
		rotator2.speed = 1;
		MainMenuScript.Instance.dotsCanvas.SetActive (false);
		StartCoroutine (gameStartCoroutine ());
	}

	/// <summary>
	/// Zoom for 1 s, players enter over 3 s, take positions over 1 s, then the game canvas and
	/// gameinit; each wait gives the matching animation time to play.
	/// </summary>
	private IEnumerator gameStartCoroutine(){
		MainMenuScript.Instance.confetti.SetActive (false);
		Camera.main.GetComponent<Animator> ().SetTrigger ("Zoom");
		yield return new WaitForSeconds (1f);
		rotator1.SetTrigger ("PlayersEnter");
		rotator2.SetTrigger ("Reset");
		yield return new WaitForSeconds (3f);
		for (int x = 0; x < 6; x++) {
			// Each player's slot and facing are reset to its own index, so rotations start from a
			// known layout.
			playerScripts [x].currentPos = x;
			playerScripts [x].facePos = x;
			players [x].GetComponent<Animator>().SetTrigger ("TakePosition");
		}
		yield return new WaitForSeconds (1f);
		gameCanvas.enabled = true;
		gameinit ();
	}

	private void gameinit()
    {
		MainMenuScript.Instance.confetti.SetActive (false);
		freepasses = PlayerPrefs.GetInt ("FreePass");
		freePassCount.text = freepasses.ToString ();
		godmodes = PlayerPrefs.GetInt ("GodMode");
		godModeCount.text = godmodes.ToString ();
		rotator1.speed = 0.8f;
		rotator2.speed = 0.8f;

		// The old holder's collider is switched off here and back on 0.3 s later; the coroutine
		// receives the index before ballPosition is reset to 0.
		players [ballPosition].GetComponent<CircleCollider2D> ().enabled = false;

		scoreText.text = TranslatorScript.Instance.Score + ' ' + 0;
		isGameOver = false;
		godMode = false;
		newTeamText.text = TranslatorScript.Instance.MissionComplete;
		continueTutorialTap = false;
		powerupCollectionMission = false;
		freePass = false;
		showGameOver = false;
		spawnPasses = 0;
		powerupsSpawned = 0;
		score = 0;
		StartCoroutine (enablePreviousCollider (ballPosition));
		ballPosition = 0;
		difficultyMultiplier = 30f;

		// Runs the tutorial when the key is missing or 1; the tutorial writes 0 and then calls
		// gameinit again, which takes the else branch.
		if (!PlayerPrefs.HasKey ("Tutorial") || PlayerPrefs.GetInt ("Tutorial") == 1) {
			StartCoroutine (tutorial ());
		} else {
			MainMenuScript.Instance.startCrowdCheer ();
			shootBall ();
			MissionManager.Instance.reset ();
			MissionManager.Instance.sessionStart ();
		}

		AdControllerScript.Instance.ShowInGameFloat ();
	}

	/// <summary>
	/// Hides the game-over canvas, shows tutorialTexts 7 to 10 for one second each as a countdown,
	/// then calls continueGame.
	/// </summary>
	private IEnumerator continueCountdown(){

		GreedyAdManager.Instance.RemoveAllAdHead ();
        MonoSingleton<Flurry>.Instance.LogEvent("Continue");
        gameOverCanvas.enabled = false;
		tutorialTexts [7].SetActive (true);
		yield return new WaitForSeconds (1f);
		tutorialTexts [7].SetActive (false);
		tutorialTexts [8].SetActive (true);
		yield return new WaitForSeconds (1f);
		tutorialTexts [8].SetActive (false);
		tutorialTexts [9].SetActive (true);
		yield return new WaitForSeconds (1f);
		tutorialTexts [9].SetActive (false);
		tutorialTexts [10].SetActive (true);
		yield return new WaitForSeconds (1f);
		tutorialTexts [10].SetActive (false);
		continueGame ();
	}

	/// <summary>
	/// Keeps score, difficultyMultiplier and rotator speeds from the failed run; only spawnPasses
	/// restarts, so the next powerup threshold is counted from zero again while powerupsSpawned
	/// stays.
	/// </summary>
	public void continueGame(){
		
		players [ballPosition].GetComponent<CircleCollider2D> ().enabled = false;

		BallScript.Instance.reset ();

		isGameOver = false;
		newTeamText.text = TranslatorScript.Instance.MissionComplete;
		godMode = false;
		freePass = false;
		showGameOver = false;
		gameOverCanvas.enabled = false;
		gameCanvas.enabled = true;
		MainMenuScript.Instance.dotsCanvas.SetActive (false);
		spawnPasses = 0;
        StartCoroutine (enablePreviousCollider (ballPosition));
		ballPosition = 0;
		shootBall ();
		MissionManager.Instance.sessionStart ();
		MissionManager.Instance.Continued ();

	}

	public void shootBall(){
		int nextPosition;
		// The loop rejects the holder, so players needs at least two entries for it to end.
		do {
			nextPosition = Random.Range (0, players.Length);
		} while(nextPosition == ballPosition);
		Vector3 v;
		// rand is 0..5; the values 1 and 2 give a one in three chance of a rotation shot.
		int rand = Random.Range (0, 6);

		if (!godMode) {

			// With six players the two lists together contain every receiver; god mode skips all
			// this and aims straight.
			if (opposites_Left [ballPosition].Contains (nextPosition) || opposites_Right [ballPosition].Contains (nextPosition)) {
				if (rand == 1 || rand == 2) {
					// Left is tested first, so the opposite slot p+3, which is in both lists,
					// always rotates left. Example: holder 0, receiver 2 aims at players[3] and
					// rotates left; receiver 5 (right list only) aims at players[4] and rotates
					// right.
					if (opposites_Left [ballPosition].Contains (nextPosition)) {
						if (nextPosition == 5) {
							v = players [0].transform.position - ball.transform.position;
						} else {
							v = players [nextPosition + 1].transform.position - ball.transform.position;
						}
						StartCoroutine (rotateLeft ());
					} else {
						if (nextPosition == 0) {
							v = players [5].transform.position - ball.transform.position;
						} else {
							v = players [nextPosition - 1].transform.position - ball.transform.position;
						}
						StartCoroutine (rotateRight ());
					}
				} else {
					v = players [nextPosition].transform.position - ball.transform.position;
				}
			} else {
				v = players [nextPosition].transform.position - ball.transform.position;
			}

		} else {
			v = players [nextPosition].transform.position - ball.transform.position;
		}

		// The force grows with distance and difficultyMultiplier; at 30, a vector of (2,1) gives a
		// force of (60,30).
		ball.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (v.x, v.y) * difficultyMultiplier);

		nextBallPosition = nextPosition;


		// The thrower's collider comes back on 0.3 s after launch.
		StartCoroutine (enablePreviousCollider (ballPosition));

	}

	/// <summary>
	/// After 0.1 s both animators and every PlayerScript rotate one step, then stopMovement halts
	/// the player animations.
	/// </summary>
	private IEnumerator rotateLeft(){
		yield return new WaitForSeconds (0.1f);
		rotator1.SetTrigger ("RotateLeft");
		rotator2.SetTrigger ("RotateLeft");
		for (int x = 0; x < 6; x++)
			playerScripts [x].rotateLeft ();

		StartCoroutine (stopMovement ());
	}

	private IEnumerator rotateRight(){
		yield return new WaitForSeconds (0.1f);
		rotator1.SetTrigger ("RotateRight");
		rotator2.SetTrigger ("RotateRight");
		for (int x = 0; x < 6; x++)
			playerScripts [x].rotateRight ();
		StartCoroutine (stopMovement ());
	}

	private IEnumerator stopMovement(){
		// The wait scales inversely with animator speed: 0.625 s at 0.8 and 0.5 s at 1.
		yield return new WaitForSeconds (0.5f / rotator1.speed);
		for(int x = 0; x < 6; x++)
			players [x].GetComponent<Animator> ().SetTrigger ("Stop");
	}

	private IEnumerator enablePreviousCollider(int x){
		yield return new WaitForSeconds (0.3f);
		players [x].GetComponent<CircleCollider2D> ().enabled = true;
	}

	void Update () {
	}

	public void playerTapped(int i){
		if (!isGameOver) {
			// A tap counts only on the receiver, when no tutorial tap is pending, and when an
			// armed free pass has not already been spent.
			if (i == nextBallPosition && !continueTutorialTap && !(freePass == true && freePassImage.sprite == freePassDeactivated)) {
				spotlights [i].SetActive (true);
				BallScript.Instance.tap ();
				ballPosition = nextBallPosition;
				if (tutorialOn) {
					continueTutorialTap = true;
				}
			} else if (godMode == false && tutorialOn == false) {
				// Ends the game when no pass is armed, or when the pass is spent and the tap
				// missed; otherwise the armed pass absorbs this miss and only switches to the
				// deactivated sprite.
				if ((freePass == false) || (freePass == true && freePassImage.sprite == freePassDeactivated && i != nextBallPosition)) {
					BallScript.Instance.gameOver = true;
					gameOver ();
				} else if (freePass == true) {

					freePassImage.sprite = freePassDeactivated;
				}
			}
		}
	}

	public void incrementScore(){
		score++;
		
		spotlights [nextBallPosition].SetActive (false);
		if (godMode == false) {
			spawnPasses++;
			// 25f/20 is 1.25, so after 20 passes the multiplier is 55 and the rotator speed,
			// starting from 0.8, is 1.05. Skipping these in god mode lets godModeCountdown divide
			// its tripling back out exactly.
			difficultyMultiplier += 25f/20;
			rotator1.speed += 0.0125f;
			rotator2.speed += 0.0125f;
		}

		if (powerupCollectionMission) {
			// In a powerup collection mission a powerup appears at every 20 points of score (20,
			// 40, 60…) and powerupsSpawned is not advanced.
			if (score % 20 == 0) {
				// Started by name so the collect methods can stop it with StopCoroutine by name;
				// the argument 0 or 1 picks which powerup.
				StartCoroutine ("spawnPowerup", Random.Range (0, 2));
			}
		} else if (powerupsSpawned == 0) {
			// The first powerup becomes possible from pass 25; the range 0..(11 - k) shrinks each
			// pass, so the odds of hitting 0 rise, e.g. 1 in 11 at pass 25, 1 in 2 at pass 34 and
			// certain at pass 35.
			int passesPastThreshold = spawnPasses - 25;
			if (passesPastThreshold >= 0 && Random.Range (0, 11 - passesPastThreshold) == 0) {
				powerupsSpawned++;
				StartCoroutine ("spawnPowerup", Random.Range (0, 2));
			}
		} else if (powerupsSpawned == 1) {
			// Second powerup: possible from pass 35 at 1 in 16, certain at pass 50.
			int passesPastThreshold = spawnPasses - 35;
			if (passesPastThreshold >= 0 && Random.Range (0, 16 - passesPastThreshold) == 0) {
				powerupsSpawned++;
				StartCoroutine ("spawnPowerup", Random.Range (0, 2));
			}
		} else {
			// Third and later powerups: thresholds 50, 70, 90 and so on, each certain 20 passes
			// after its threshold; e.g. the third arrives by pass 70.
			int passesPastThreshold = spawnPasses - 50 - 20 * (powerupsSpawned - 2);
			if (passesPastThreshold >= 0 && Random.Range (0, 21 - passesPastThreshold) == 0) {
				powerupsSpawned++;
				StartCoroutine ("spawnPowerup", Random.Range (0, 2));
			}
		}


		scoreText.text = TranslatorScript.Instance.Score + ' ' + score;
	}

	public void gameOver(){
		// isGameOver makes repeated calls do nothing until a continue or restart clears it.
		if (!isGameOver) {
			MainMenuScript.Instance.currentMenu = "GameOver";
			spotlights [nextBallPosition].SetActive (false);
			BallScript.Instance.stop ();
			isGameOver = true;
			gameCanvas.enabled = false;
			ballPosition = nextBallPosition;
			gameOverScoreText.text = score.ToString ();

			MissionManager.Instance.setPasses (score);
			// sessionComplete is called once per game over; its result decides whether mission
			// screens appear.
			StartCoroutine (gameOverCoroutine (MissionManager.Instance.sessionComplete ()));
			for(int x = 0; x < 6; x++){
				if (x == nextBallPosition)
					continue;
				// Every player except the receiver swears with a chance of 1 in 3.
				if (Random.Range (0, 3) == 0)
					playerScripts [x].swear ();
			}

			PlayServicesScript.Instance.submitScore (PlayerPrefs.GetInt ("CurrentKit"), score);
			if (PlayerPrefs.GetInt ("Score") < score) {
				bestScoreText.text = score.ToString ();
				PlayerPrefs.SetInt ("Score", score);
			}
			// The run's score is added to Currency on every game over, best or not.
			PlayerPrefs.SetInt ("Currency", PlayerPrefs.GetInt ("Currency") + score);
			MissionManager.Instance.setMissionText ();

			// Hides the last spawned powerup; currentSpawnedPowerup keeps the last index and is 0
			// before any spawn.
			powerups [currentSpawnedPowerup].SetActive (false);

			MainMenuScript.Instance.startCrowdBooing ();
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("Score", score.ToString());
            MonoSingleton<Flurry>.Instance.LogEvent("Score", parameters);
		}
	}

	public void missionCompleteTapped(){
		showGameOver = true;
	}

	private IEnumerator gameOverCoroutine(bool missionComplete){
        // Powerup counts are stored as soon as the run ends, before the delay.
        PlayerPrefs.SetInt("FreePass", freepasses);
		PlayerPrefs.SetInt ("GodMode", godmodes);
		yield return new WaitForSeconds (2.3f);
		if (missionComplete) {
			// For example, CurrentMission 6 or 11 leaves remainder 0 and shows the new-team
			// canvas.
			if ((PlayerPrefs.GetInt("CurrentMission") - 1) % 5 == 0) {
				newTeamCanvas.SetActive (true);
			} else {
				missionCompleteMessage.SetActive (true);
			}
		}

		// Waits frame by frame for missionCompleteTapped; without a completed mission it passes
		// straight on.
		while (missionComplete && !showGameOver) {
			yield return null;
		}

		AdControllerScript.Instance.increaseGameCount ();
		AdControllerScript.Instance.ShowGameOverFloat ();
		missionCompleteMessage.SetActive (false);
		newTeamCanvas.SetActive (false);
		gameOverCanvas.enabled = true;
		MainMenuScript.Instance.dotsCanvas.SetActive (true);
	}

	public void restart(){
        MonoSingleton<Flurry>.Instance.LogEvent("Restart");
        MainMenuScript.Instance.dotsCanvas.SetActive (false);
		BallScript.Instance.reset ();
		isGameOver = false;
		gameOverCanvas.enabled = false;
		gameCanvas.enabled = true;
		// Shows the continue button again for the new run.
		continueButton.SetActive (true);
		gameinit ();
		MainMenuScript.Instance.currentMenu = "InGame";
	}

	public void quitToMain(){
        MonoSingleton<Flurry>.Instance.LogEvent("MainMenu");
        GreedyAdManager.Instance.RemoveAllAdHead();
		// Loads the scene at build index 1.
		Application.LoadLevel (1);
	}

	public void toggleFreePass(){
		// Arms a pass only when none is armed and one is in stock; any other call disarms it, and
		// the pass spent on arming is not returned.
		if (!freePass && freepasses > 0) {
			freePassImage.sprite = freePassActivated;
			freepasses--;
			BallScript.Instance.toggleFreePass ();
			freePass = true;
			MissionManager.Instance.PowerupUsed ();
			freePassCount.text = freepasses.ToString ();
		}
		else {

			freePassImage.sprite = freePassDeactivated;
			freePass = false;
		}
	}

	public void setNextPosition(){
		ballPosition = nextBallPosition;
	}

	public void setGodMode(){
		// Only one god mode runs at a time; it is stopped and started by name so the countdown can
		// be found.
		if (!godMode && godmodes > 0) {
			godmodes--;
			BallScript.Instance.toggleGodMode ();
			godMode = true;

			MissionManager.Instance.PowerupUsed ();
			StopCoroutine("godModeCountdown");
			godModeCount.text = godmodes.ToString();
			StartCoroutine ("godModeCountdown");
		}
	}

	/// <summary>
	/// Triples ball velocity, multiplier and rotator speeds for 5 s, then divides them back. With
	/// timeScale 0.3, the 0.3 s scaled wait lasts about 1 s of real time.
	/// </summary>
	private IEnumerator godModeCountdown(){
		ball.GetComponent<Rigidbody2D> ().velocity *= 3;
		difficultyMultiplier *= 3;
		rotator1.speed *= 3;
		rotator2.speed *= 3;
		yield return new WaitForSeconds (5);
		difficultyMultiplier /= 3;
		ball.GetComponent<Rigidbody2D> ().velocity /= 3;
		rotator1.speed /= 3;
		rotator2.speed /= 3;
		Time.timeScale = 0.3f;
		yield return new WaitForSeconds (0.3f);
		Time.timeScale = 1;
		godMode = false;
		BallScript.Instance.toggleGodMode ();
	}

	/// <summary>
	/// The parameter shadows the field, hence this; the powerup hides itself once five more points
	/// have been scored.
	/// </summary>
	private IEnumerator spawnPowerup(int currentSpawnedPowerup){
		powerups [currentSpawnedPowerup].SetActive (true);
		this.currentSpawnedPowerup = currentSpawnedPowerup;
		int scoreAtSpawn = score;
		while (score < scoreAtSpawn + 5) {
			yield return null;
		}
		powerups [currentSpawnedPowerup].SetActive (false);
	}

	public void collectFreePass(GameObject powerup){
		// Stops the named spawn timer; the collected powerup is hidden directly here.
		StopCoroutine ("spawnPowerup");
		powerup.SetActive (false);
		// During the tutorial, a pickup only advances the tutorial and grants nothing.
		if (!tutorialOn) {
			freepasses++;
			MissionManager.Instance.PowerupCollected ();
			freePassCount.text = freepasses.ToString ();
		} else {
			continueTutorialTap = true;
		}
	}

	public void collectGodMode(GameObject powerup){
		StopCoroutine ("spawnPowerup");
		powerup.SetActive (false);
		if (!tutorialOn) {
			godmodes++;
			MissionManager.Instance.PowerupCollected ();
			godModeCount.text = godmodes.ToString ();
		} else {
			continueTutorialTap = true;
		}
	}

	public void continue_WatchVideo(){
		// Plays the video when one is available; its completion arrives through adFinishedHandler.
		if (VungleAndroid.isVideoAvailable ()) {
			VungleAndroid.playAd (true, "");
		} else {
			MNAndroidMessage.Create (TranslatorScript.Instance.Sorry, TranslatorScript.Instance.VideoUnavailable);
		}
	}

	public void enableConfetti(){
		StartCoroutine (confettiCoroutine ());
	}

	private IEnumerator confettiCoroutine(){
		// After 2.2 s the new-team text and both confetti systems start.
		yield return new WaitForSeconds (2.2f);
		newTeamText.text = TranslatorScript.Instance.MissionComplete + "\n" + TranslatorScript.Instance.NewTeamUnlocked;
		confetti1.Play ();
		confetti2.Play ();
	}

	private IEnumerator tutorial(){
		rotator1.SetTrigger ("PlayersReset");
		rotator2.SetTrigger ("Reset");
		for (int x = 0; x < 6; x++) {
			playerScripts [x].currentPos = x;
			playerScripts [x].facePos = x;
			players [x].GetComponent<Animator>().SetTrigger ("TakePosition");
		}
		gameCanvas_2.SetActive (false);
		rotator1.speed = 1;
		rotator2.speed = 1;
		tutorialOn = true;
		BallScript.Instance.tutorialOn = true;
		tutorialTexts [0].SetActive (true);
		yield return new WaitForSeconds (3);
		tutorialTexts [0].SetActive (false);
		Vector3 v = players [3].transform.position - ball.transform.position;
		ball.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (v.x, v.y) * difficultyMultiplier);
		nextBallPosition = 3;

		yield return new WaitForSeconds (0.7f);
		tutorialTexts [1].SetActive (true);
		spotlights [3].SetActive (true);
		// Time.timeScale 0 freezes the ball. WaitForSeconds runs on scaled time and would not
		// finish while frozen, so the waits use yield null loops, which still run every frame.
		Time.timeScale = 0;
		continueTutorialTap = false;

		while (!continueTutorialTap) {
			yield return null;
		}
		tutorialTexts [1].SetActive (false);
		Time.timeScale = 1;
		continueTutorial = false;
		// BallScript sets continueTutorial when the ball reaches the receiver.
		while (!continueTutorial) {
			yield return null;
		}
		spotlights [3].SetActive (false);
		// Receiver 5 but aimed at players[0] with a left rotation: the same neighbour shot
		// shootBall makes for a left-list receiver.
		nextBallPosition = 5;
		v = players [0].transform.position - ball.transform.position;
		ball.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (v.x, v.y) * difficultyMultiplier);
		yield return new WaitForSeconds(0.6f);
		StartCoroutine (rotateLeft ());
		yield return new WaitForSeconds (0.4f);
		Time.timeScale = 0;
		tutorialTexts [2].SetActive (true);
		spotlights [5].SetActive (true);
		continueTutorialTap = false;
		while (!continueTutorialTap) {
			yield return null;
		}
		tutorialTexts [2].SetActive (false);
		Time.timeScale = 1;
		continueTutorial = false;
		while (!continueTutorial) {
			yield return null;
		}
		spotlights [5].SetActive (false);
		v = players [4].transform.position - ball.transform.position;
		ball.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (v.x, v.y) * difficultyMultiplier);
		nextBallPosition = 4;
		tutorialTexts [3].SetActive (true);
		yield return new WaitForSeconds(5);
		// The wait for a tap that follows is satisfied when this powerup is collected.
		StartCoroutine (spawnPowerup (Random.Range (0, 2)));
		tutorialTexts [3].SetActive (false);
		Time.timeScale = 0;
		tutorialTexts [4].SetActive (true);
		continueTutorialTap = false;
		while (!continueTutorialTap) {
			yield return null;
		}
		Time.timeScale = 1;
		tutorialTexts [4].SetActive (false);
		tutorialTexts [5].SetActive (true);

		yield return new WaitForSeconds (6);
		BallScript.Instance.gameObject.GetComponent<TrailRenderer> ().enabled = false;
		tutorialTexts [5].SetActive (false);
		tutorialTexts [6].SetActive (true);
		yield return new WaitForSeconds (5);
		tutorialTexts [6].SetActive (false);
		tutorialTexts [7].SetActive (true);
		yield return new WaitForSeconds (1);
		tutorialTexts [7].SetActive (false);
		tutorialTexts [8].SetActive (true);
		yield return new WaitForSeconds (1);
		tutorialTexts [8].SetActive (false);
		tutorialTexts [9].SetActive (true);
		yield return new WaitForSeconds (1);
		tutorialTexts [9].SetActive (false);
		tutorialTexts [10].SetActive (true);
		yield return new WaitForSeconds (1);

		// Stores 0 so the gameinit below and later runs skip the tutorial.
		PlayerPrefs.SetInt ("Tutorial", 0);
		tutorialOn = false;
		BallScript.Instance.reset ();
		gameinit ();
		gameCanvas_2.SetActive (true);
		tutorialTexts [10].SetActive (false);
	}

	void OnDestroy()
	{
		Instance = null;
		// The static ad event would otherwise keep calling into this destroyed object.
		VungleManager.OnAdFinishedEvent -= adFinishedHandler;
	}
		
}
