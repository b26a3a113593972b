/*
 * Holds the ball's round state, which other scripts change through tap, toggleFreePass and
 * toggleGodMode. Each pass that is carried on calls GameManager in a fixed order: next position,
 * then score, then the shot. A tap covers one pass only, and a free pass is spent only when
 * neither a tap nor god mode carried the ball. reset returns the ball to where it stood at Start
 * and clears every flag except godMode.
 */
using UnityEngine;

public class BallScript : MonoBehaviour {

	public static BallScript Instance;

	public bool gameOver;
	public bool tutorialOn;

	private bool tapped;
	private bool freePass;
	private bool godMode;
	private Vector3 startPosition;

	void Start () {
		Instance = this;
		startPosition = transform.position;
	}

	/// <summary>
	/// The ball has reached a player: a tapped pass, god mode or an armed free pass carries it on,
	/// anything else ends the round.
	/// </summary>
	void OnTriggerEnter2D (Collider2D other) {
		// Once the round is over, later overlaps are ignored until reset clears gameOver.
		if (gameOver)
			return;
		if (tutorialOn) {
			stop ();
			GameManager.Instance.continueTutorial = true;
		} else if (tapped || godMode || freePass) {
			stop ();
			other.enabled = false;
			if (!tapped && !godMode) {
				freePass = false;
				GameManager.Instance.toggleFreePass ();
			}
			tapped = false;
			GameManager.Instance.setNextPosition ();
			GameManager.Instance.incrementScore ();
			GameManager.Instance.shootBall ();
		} else {
			gameOver = true;
			GameManager.Instance.gameOver ();
		}
	}

	public void tap () {
		tapped = true;
	}

	public void stop () {
		GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
	}

	public void reset () {
		transform.position = startPosition;
		stop ();
		GetComponent<TrailRenderer> ().enabled = true;
		tapped = false;
		gameOver = false;
		tutorialOn = false;
		freePass = false;
	}

	public void toggleFreePass () {
		freePass = !freePass;
	}

	public void toggleGodMode () {
		godMode = !godMode;
	}

	void OnDestroy () {
		Instance = null;
	}
}
