/*
 * Drives the main menu of a football game: it moves between named menu states (Main, TeamSelect,
 * Language, Settings, Credits, MoreGames, GameOver, InGame), locks and unlocks teams from mission
 * progress, swaps the players' kits, and plays crowd and whistle sounds. State is kept in
 * PlayerPrefs keys such as CurrentKit, CurrentMission, Currency, MissionsSkipped and FXOn. A swipe
 * or back press sets the transition flag and fires a menu animator trigger. The flag blocks
 * further input until swipeLeftComplete or swipeRightComplete clears it and works out the new
 * currentMenu. Kit and team indices are 1-based in PlayerPrefs and 0-based in the arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GreedyGame.Runtime.Common;


public class MainMenuScript : MonoBehaviour {

	/// <summary>
	/// Set in Start and cleared in OnDestroy, so it refers to the live menu object only while one
	/// exists.
	/// </summary>
	public static MainMenuScript Instance;

	public Animator menuAnimator;
	public Animator playersMainAnimator;
	public Animator bgLinesAnimator;
	public Animator teamSelectionCanvasAnimator;
	public Animator gameoverCanvasAnimator;
	public Animator[] playerAnimators;
	public AnimatorOverrideController[] teamAnimators;

	public AudioClip crowdCheer;
	public AudioClip crowdBoo;
	public AudioSource whistleSource;

	public Button playNewTeamButton;
	public Canvas mainCanvas;
	public Canvas menudotsCanvas;
	public Canvas teamSelectionCanvas;
	public Canvas gameCanvas;
	public Canvas skipCanvas;
	public Canvas languagesCanvas;
	public Canvas settingsCanvas;
	public Canvas tutorialCanvas;
	public Canvas gameOverCanvas;
	public GameObject continueButton;
	public GameObject creditsPanel;
	public GameObject confirmSkipPanel;
	public GameObject insufficientCreditsPanel;
	public GameObject tutorialResetPanel;
	public GameObject titlePanel;
	public GameObject settingsPanel;
	public GameObject moreGamesPanel;
	public GameObject dotsCanvas;
	public GameObject confetti;
	public GameObject missionBox1;
	public GameObject missionBox2;
	public GameObject lockedPanel;
	public Image playNewTeamButtonSprite;
	public Image newTeamUnlockedSprite;		// sprite (image) which feeds into the image present in 'newTeamUnlocked' panel i.e., NEW TEAM UNLOCKED FRAME.
	public Image[] teamButtons;	// array of images, displayed at the bottm of the team selection menu.
	/// <summary>
	/// Name of the menu on screen. Update, the swipe methods and the completion callbacks branch on
	/// these exact strings, so a renamed value must change everywhere.
	/// </summary>
	public string currentMenu;
	public Sprite lockSprite;	// padlock symbol present in the middle of play button of team selection panel when a team is locked.
	public Sprite playSprite;	// sprite of play button present in team selection panel.
	public Sprite[] teamDisplaySprites;		// Array of jersey sprites of all the teams.
	public Text currencyText, moreCreditsText, costText;
	public Text newTeamUnlockedText, missionAndNewTeamUnlockedText, targetMissionsText;
	private AudioSource audio;

	/// <summary>
	/// True from the moment a swipe animation is triggered until its completion callback runs.
	/// While it is set, drags, back presses and settings buttons are ignored.
	/// </summary>
	private bool transition;
	/// <summary>
	/// Marks a pending swipe toward Settings, so that swipeLeftComplete lands on Settings instead
	/// of Language.
	/// </summary>
	private bool transitionSettings;

	/// <summary>
	/// Holds the pointer x at drag start, then the signed drag distance, and is set back to 0 at
	/// the end of each drag.
	/// </summary>
	private float drag;
	/// <summary>
	/// 1-based number of the team highlighted in team selection. Index teamButtons with
	/// prevSelected - 1.
	/// </summary>
	private int prevSelected;

	private void enableAllCanvases() {
		mainCanvas.enabled = true;
		menudotsCanvas.enabled = true;
		tutorialCanvas.enabled = true;
		settingsCanvas.enabled = true;
		languagesCanvas.enabled = true;
		skipCanvas.enabled = true;
		teamSelectionCanvas.enabled = true;
	}

	void Start () {

		Instance = this;

		OneSignal.Init("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);

		transitionSettings = false;
		transition = false;
		currentMenu = "Main";
		audio = GetComponent<AudioSource>();

		if(!PlayerPrefs.HasKey("FXOn")) {	// if FXOn key doesn't exist in PlayerPrefs, set it to 1 (FX is 'ON')
			PlayerPrefs.SetInt("FXOn",1);
		}

		// Kit 1 is the default, as MissionManager seeds it on first launch.
		if(!PlayerPrefs.HasKey("CurrentKit")) {
			PlayerPrefs.SetInt("CurrentKit",1);
		}

		// Get the stored current kit and highlight that jersey's image in the 'Team Select' panel.
		prevSelected = PlayerPrefs.GetInt("CurrentKit");
		// CurrentKit is 1-based while teamButtons is 0-based.
		teamButtons[prevSelected - 1].color = Color.white;

		// display stored credits on the 'Current credits' text field.
		currencyText.text = TranslatorScript.Instance.TotalPasses + " " + (PlayerPrefs.GetInt("Currency")).ToString();


		// unlock teams 
		int teamNo, currentMission = PlayerPrefs.GetInt("CurrentMission");
		// Unlocks one team per started block of five missions. For example, CurrentMission 7
		// unlocks teams 0 and 1, because 7 > 0 and 7 > 5 but not 7 > 10.
		for(teamNo = 0; currentMission > 5 * teamNo; teamNo++) {
			teamButtons[teamNo].sprite = teamDisplaySprites[teamNo];
		}

		// Beyond mission 65 every mission is done, so the mission boxes are hidden and both
		// canvases play their completion state.
		if(currentMission > 65) {
			missionBox1.SetActive(false);
			missionBox2.SetActive(false);
			teamSelectionCanvasAnimator.SetTrigger("MissionsComplete");
			gameoverCanvasAnimator.SetTrigger("MissionsComplete");
		}

	}

	static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {
	}

	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape)) {	// if android device back button (escape key) is pressed...
			// Back presses during a running swipe are dropped, so the completion callback never
			// sees a menu state that changed mid-animation.
			if(!transition) {
				if(currentMenu == "Settings") {
					closeSettings();
				}
				else if(currentMenu == "TeamSelect") {
					// TeamSelect and Language both swipe right. swipeRightComplete then decides
					// whether the swipe ends on Main, GameOver or TeamSelect.
					transition = true;
					menuAnimator.SetTrigger("SwipeRight");
				}
				else if(currentMenu == "Language") {
					transition = true;
					menuAnimator.SetTrigger("SwipeRight");
				}
				else if(currentMenu == "MoreGames") {
				    closeMoreGames();
				}
				else if(currentMenu == "Credits") {
					closeCredits();
				}
			}
		}

	}

	public void startGame () {
		// Starts only on a tap: a nonzero drag means a swipe is still being measured between
		// startDrag and endDrag.
		if(drag == 0f) {
			GreedyAdManager.Instance.RemoveAllAdHead();	// remove ADMOB ADs through GREEDYGAME
			kitChange(PlayerPrefs.GetInt("CurrentKit")); //To be used only for now-set kit
			GameManager.Instance.playersEnter();
			// Disabling mainCanvas is how swipeRightComplete later tells the game-over flow apart
			// from the main menu.
			mainCanvas.enabled = false;
			currentMenu = "InGame";
		}
	}

	public void moveRight() {	// Swipe left
		if(currentMenu == "Main" || currentMenu == "GameOver" || currentMenu == "TeamSelect") {

			transition = true;
			menuAnimator.SetTrigger("SwipeLeft");
			// The background fade and ad removal happen only when entering team selection from
			// Main or GameOver, not when moving on from TeamSelect.
			if (currentMenu != "TeamSelect") {
				GreedyAdManager.Instance.RemoveAllAdHead();	// remove ADMOB ADs through GREEDYGAME

				bgLinesAnimator.SetTrigger("FadeOut");
			}
		}
	}

	public void moveLeft() {	// Swipe Right
		if(currentMenu == "TeamSelect" || currentMenu == "Language") {
			transition = true;
			menuAnimator.SetTrigger("SwipeRight");
			if (currentMenu == "TeamSelect") {
				bgLinesAnimator.SetTrigger("FadeIn");
			}
		}
	}

	public void startDrag() {
		drag = Input.mousePosition.x;
	}

	public void endDrag() {
		// Turns the stored start x into a signed distance. For example, start 300 and end 250 give
		// -50, which passes the -40 threshold and calls moveRight.
		drag = Input.mousePosition.x - drag;

		if(drag < -40f && !transition) {
			moveRight();
		}
		else if(drag > 40f && !transition) {
			moveLeft();
		}

		// Resetting to 0 lets startGame accept the next tap.
		drag = 0f;
	}

	public void swipeLeftComplete() {	// Called by MenuController
		transition = false;
		// Main and GameOver lead to TeamSelect. From TeamSelect the same swipe animation leads on
		// to Settings or Language, chosen by transitionSettings.
		if(currentMenu == "Main" || currentMenu == "GameOver") {
			currentMenu = "TeamSelect";

		}
		
		else if(currentMenu == "TeamSelect") {
			if (transitionSettings) {
				transitionSettings = false;
				currentMenu = "Settings";
			} else {
				currentMenu = "Language";
			}
		}
	}

	public void swipeRightComplete() {	// Called by MenuController
		transition = false;
		// Settings and Language go back to TeamSelect. TeamSelect goes back to Main if mainCanvas
		// is still enabled, otherwise to GameOver, and shows the matching ad.
		if(currentMenu != "Main" && currentMenu != "GameOver") {

			if(currentMenu == "TeamSelect") {
				if(mainCanvas.enabled) {
					AdControllerScript.Instance.ShowMainMenuAd();
					currentMenu = "Main";
				} else {
					AdControllerScript.Instance.ShowGameOverFloat();
					currentMenu = "GameOver";
				}
			}

			else {
				currentMenu = "TeamSelect";
			}
		}
	}

	public void openCredits() {
		currentMenu = "Credits";
		settingsPanel.SetActive(false);
		creditsPanel.SetActive(true);
		creditsPanel.GetComponent<Animator>().SetTrigger("Roll");
	}

	public void closeCredits() {
		currentMenu = "Settings";
		creditsPanel.SetActive(false);
		settingsPanel.SetActive(true);
	}

	public void openSettings() {
		if(!transition) {
			Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("Settings");
			// Uses the Settings-specific swipe trigger and flags the swipe, so swipeLeftComplete
			// sets currentMenu to Settings.
			transitionSettings = true;
			transition = true;
			menuAnimator.SetTrigger("SwipeLeftSettings");
		}
	}

	public void closeSettings() {
		if(!transition) {
			transition = true;
			menuAnimator.SetTrigger("SwipeRightSettings");
		}
	}

	public void closeLanguagesORTeamSelect() {
		if(!transition) {
			transition = true;
			menuAnimator.SetTrigger("SwipeRight");
		}
	}


	public void nextTeamUnlocked() {
		// Integer division gives the index of the team that the current mission count unlocks. For
		// example, CurrentMission 10 gives 2, which shows the Brazil name.
		int teamNo = PlayerPrefs.GetInt("CurrentMission");
		teamNo /= 5;
		teamButtons[teamNo].sprite = teamDisplaySprites[teamNo];	// set the sprite of the team button.
		newTeamUnlockedSprite.sprite = teamDisplaySprites[teamNo];
		missionAndNewTeamUnlockedText.text = TranslatorScript.Instance.MissionComplete + "\n" + TranslatorScript.Instance.NewTeamUnlocked;
		switch(teamNo) {
			case 1:
				newTeamUnlockedText.text = TranslatorScript.Instance.France;
				break;
			case 2:
				newTeamUnlockedText.text = TranslatorScript.Instance.Brazil;
				break;
			case 3:
				newTeamUnlockedText.text = TranslatorScript.Instance.Colombia;
				break;
			case 4:
				newTeamUnlockedText.text = TranslatorScript.Instance.Croatia;
				break;
			case 5:
				newTeamUnlockedText.text = TranslatorScript.Instance.Spain;
				break;
			case 6:
				newTeamUnlockedText.text = TranslatorScript.Instance.Argentina;
				break;
			case 7:
				newTeamUnlockedText.text = TranslatorScript.Instance.Netherlands;
				break;
			case 8:
				newTeamUnlockedText.text = TranslatorScript.Instance.Uruguay;
				break;
			case 9:
				newTeamUnlockedText.text = TranslatorScript.Instance.England;
				break;
			case 10:
				newTeamUnlockedText.text = TranslatorScript.Instance.Portugal;
				break;
			case 11:
				newTeamUnlockedText.text = TranslatorScript.Instance.Chile;
				break;
			case 12:
				newTeamUnlockedText.text = TranslatorScript.Instance.Italy;
				break;
			case 13:
				newTeamUnlockedText.text = TranslatorScript.Instance.Germany;
				break;
		}
		
		
		// Index 13 is the last team in the switch, so unlocking it hides the mission boxes exactly
		// as Start does beyond mission 65.
		if(teamNo == 13) {
			missionBox1.SetActive(false);
			missionBox2.SetActive(false);
			teamSelectionCanvasAnimator.SetTrigger("MissionsComplete");
			gameoverCanvasAnimator.SetTrigger("MissionsComplete");
		}
	}

	public void changeTeam(int i) {
		// Greys out the previously highlighted button before the new one is highlighted at the
		// end.
		teamButtons[prevSelected - 1].color = Color.grey;
		prevSelected = i;

		if(i ==  PlayerPrefs.GetInt("CurrentKit")) {
			// currenty selected team is same as PLAY team.
			playNewTeamButton.interactable = true;
			playNewTeamButtonSprite.sprite = playSprite;
		}
		else {
			// A team counts as unlocked when its button already shows its jersey sprite, as set by
			// Start, nextTeamUnlocked or skipMission.
			if(teamButtons[i-1].sprite == teamDisplaySprites[i-1]) {	// If selected team is unlocked
				// CurrentKit is saved at once only when the main camera's orthographic size is
				// above 6. Otherwise it waits for playWithChangedTeam.
				if(Camera.main.orthographicSize > 6f) {
					PlayerPrefs.SetInt("CurrentKit", i);
				}
				playNewTeamButton.interactable = true;
				playNewTeamButtonSprite.sprite = playSprite;
			}
			else {
				// Missions still needed for team i. For example, i = 4 with CurrentMission 7 gives
				// 3 * 5 - 7 + 1 = 9.
				targetMissionsText.text = TranslatorScript.Instance.Complete + " " + ((i-1) * 5 - PlayerPrefs.GetInt("CurrentMission") + 1) + " " + TranslatorScript.Instance.MoreToUnlock;
				lockedPanel.SetActive(true);
				playNewTeamButton.interactable = false;
				playNewTeamButtonSprite.sprite = lockSprite;
			}
		}

		teamButtons[i-1].color = Color.white;

	}

	public void closeLockedPanel() {
		lockedPanel.SetActive(false);
	}

	public void playWithChangedTeam() {
		playNewTeamButtonSprite.sprite = playSprite;
		PlayerPrefs.SetInt("CurrentKit",prevSelected);
		StartCoroutine(restartNewTeam());
	}

	/// <summary>
	/// Order matters. Players are sent out and re-entered first, the kit is swapped after a short
	/// wait, and after two seconds the ball is reset and team selection is re-enabled.
	/// </summary>
	IEnumerator restartNewTeam() {
		bgLinesAnimator.SetTrigger("FadeIn");	// animate the background line animation.

		playersMainAnimator.SetTrigger("PlayersResetOut");	// exit players from middle of the field.
		teamSelectionCanvas.enabled = false;
		gameOverCanvas.enabled = false;
		menuAnimator.SetTrigger("SwipeRight");	// return to main menu panel
		Camera.main.GetComponent<Animator>().SetTrigger("ZoomOut");	// zoom out the main camera.
		
		if(mainCanvas.enabled) {
			mainCanvas.enabled = false;
		}

		GameManager.Instance.playersEnter();	// players enter again.

		// The one-frame-scale wait puts kitChange after playersEnter has started, so the RunIn
		// trigger set by kitChange is not overridden.
		yield return new WaitForSeconds(0.01f);
		kitChange(prevSelected);	// change the kit.

		yield return new WaitForSeconds(2f);
		BallScript.Instance.reset();	// reset ball.

		teamSelectionCanvas.enabled = true;
	}

	public void toggleAudio() {
		if(PlayerPrefs.GetInt("FXOn") == 1) {	// FX is On
			PlayerPrefs.SetInt("FXOn",0);
		}
		else {	// FX is Off
			PlayerPrefs.SetInt("FXOn",1);
		}
	}

	public void startCrowdCheer() {
		if(PlayerPrefs.GetInt("FXOn") == 1) {
			audio.clip = crowdCheer;
			audio.loop = true;
			blowWhistle();
			// The crowd clip starts 0.47 s after the whistle, so the two sounds don't overlap at
			// the start.
			audio.PlayDelayed(0.47f);
		}
	}

	public void startCrowdBooing() {
		if(PlayerPrefs.GetInt("FXOn") == 1) {
			audio.clip = crowdBoo;
			audio.loop = false;
			blowWhistle();
			audio.PlayDelayed(0.47f);
		}
		// Refreshes the credits display whether or not sound effects are on.
		currencyText.text = TranslatorScript.Instance.TotalPasses + " " + (PlayerPrefs.GetInt("Currency")).ToString();
	}

	public void blowWhistle() {
		if(PlayerPrefs.GetInt("FXOn") == 1) {
			whistleSource.Play();
		}
	}

	private void kitChange(int newTeam) {	// Called during player switch
		// Updates exactly six player animators, each given the team's override controller (newTeam
		// is 1-based) and its own FacePos index 0 to 5.
		for(int k = 0; k < 6; k++) {
			playerAnimators[k].runtimeAnimatorController = teamAnimators[newTeam-1];
			playerAnimators[k].ResetTrigger("TakePosition");
			playerAnimators[k].SetInteger("FacePos", k);
			playerAnimators[k].SetTrigger("RunIn");
		}
	}

	public void resetTutorial() {
		Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("ResetTutorial");
		tutorialResetPanel.SetActive(true);
		PlayerPrefs.SetInt("Tutorial", 1);
	}

	public void closeTutorial() {
		tutorialResetPanel.SetActive(false);
	}

	public void openConfirmSkip() {
		// The skip price rises by 50 for each mission already skipped. For example, 2 earlier
		// skips cost 500 + 100 = 600.
		int cost = 500 + PlayerPrefs.GetInt("MissionsSkipped") * 50;
		int currentCredits = PlayerPrefs.GetInt("Currency");
		if (cost > currentCredits) {
			// open get more credits panel.
			moreCreditsText.text = TranslatorScript.Instance.YouNeed + " " + (cost-currentCredits) + " " + TranslatorScript.Instance.MoreCredits;
			insufficientCreditsPanel.SetActive(true);
		} else {
			costText.text = "" + cost;
			confirmSkipPanel.SetActive(true);
		}
	}

	public void closeConfirmSkip() {
		// Only one of the two panels is open at a time, so this closes whichever one
		// openConfirmSkip showed.
		if(confirmSkipPanel.activeSelf) {
			confirmSkipPanel.SetActive(false);
		}
		else {
			insufficientCreditsPanel.SetActive(false);
		}
	}

	public void skipMission() {
		Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("SkipMission");
		// The same formula as openConfirmSkip, computed before the skip counter is incremented, so
		// the charge matches the price that was shown.
		int cost = 500 + PlayerPrefs.GetInt("MissionsSkipped") * 50;
		int currentCredits = PlayerPrefs.GetInt("Currency");

		// Charge for SKIP MISSION
		PlayerPrefs.SetInt("MissionsSkipped", PlayerPrefs.GetInt("MissionsSkipped") + 1);
		PlayerPrefs.SetInt("Currency", currentCredits - cost);
		currencyText.text = TranslatorScript.Instance.TotalPasses + " " + (PlayerPrefs.GetInt("Currency")).ToString();	// display stored credits on the 'Current credits' text field.

		// MissionManager returns the 0-based team index that the skip unlocks, and this index
		// reveals that team's jersey here.
		int teamNo = MissionManager.Instance.skipMission();
		teamButtons[teamNo].sprite = teamDisplaySprites[teamNo];
		confirmSkipPanel.SetActive(false);

	}

	public void openMoreGames () {
		// Ads are removed while the More Games panel is open, and closeMoreGames shows the main
		// menu ad again.
		GreedyAdManager.Instance.RemoveAllAdHead();
		titlePanel.SetActive(false);
		moreGamesPanel.SetActive(true);
		dotsCanvas.SetActive(false);
		bgLinesAnimator.SetTrigger("FadeOut");
		currentMenu = "MoreGames";
	}

	public void closeMoreGames () {
		AdControllerScript.Instance.ShowMainMenuAd();
		moreGamesPanel.SetActive(false);
		titlePanel.SetActive(true);
		dotsCanvas.SetActive(true);
		bgLinesAnimator.SetTrigger("FadeIn");
		currentMenu = "Main";
	}

	public void openLink(string url) {
		Application.OpenURL(url);
	}

	void OnApplicationQuit() {
		Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("GameExit");
	}

	void OnDestroy() {
		Instance = null;
	}

}
