// The game's scene (build index 1), built in code as the engine would load it from the scene file.
// Art and sounds are blank placeholders named for what they are.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds scene 1 when Engine.build calls it through the table that Program fills: the script
/// objects come first, then the camera, ball, six players, tutorial texts and team buttons, each
/// wired into the scripts' public fields. Engine.build runs this with building set, so every Awake
/// waits until the method returns, and each Start then runs in the same frame, in the order the
/// scripts were added. fill comes after all explicit wiring, so its placeholders only reach fields
/// that are still null. The closing steps reach objects through fields that fill may have just set,
/// so they must stay after it.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Players stand this far from the origin, where the ball is made. With a player radius of 0.4
	/// and a ball radius of 0.15, the ball must travel 4 - 0.55 = 3.45 units before it touches one.
	/// </summary>
	public const float ringRadius = 4;

	private static readonly string[] teams = { "Romania", "France", "Brazil", "Colombia", "Croatia", "Spain", "Argentina", "Netherlands", "Uruguay", "England", "Portugal", "Chile", "Italy", "Germany" };

	public static void game () {
		// Added in the order their Start needs: the translator, then the missions, then the rest.
		TranslatorScript translator = new GameObject ("TranslatorScript").AddComponent<TranslatorScript> ();
		MissionManager missions = new GameObject ("MissionManager").AddComponent<MissionManager> ();
		GameManager game = new GameObject ("GameManager").AddComponent<GameManager> ();
		GameObject menuObject = new GameObject ("MainMenuScript");
		menuObject.AddComponent<AudioSource> ();
		Animator menuAnimator = menuObject.AddComponent<Animator> ();
		MainMenuScript menu = menuObject.AddComponent<MainMenuScript> ();
		PlayServicesScript playServices = new GameObject ("PlayServicesScript").AddComponent<PlayServicesScript> ();
		IAPManager iap = new GameObject ("IAPManager").AddComponent<IAPManager> ();
		new GameObject ("AdControllerScript").AddComponent<AdControllerScript> ();
		new GameObject ("SocialScript").AddComponent<SocialScript> ();

		using (StreamReader r = new StreamReader (typeof(TranslatorScript).Assembly.GetManifestResourceStream ("dictionary.xml")))
			translator.dictionary = new TextAsset { name = "dictionary", text = r.ReadToEnd () };

		// The menu slides end with their animation events.
		menu.menuAnimator = menuAnimator;
		// Each slide lasts 0.5 s and then sends its event to every script on the menu object.
		foreach (string slide in new[] { "SwipeLeft", "SwipeLeftSettings" })
			menuAnimator.clips [slide] = new AnimationClip { length = 0.5f, eventName = "swipeLeftComplete" };
		foreach (string slide in new[] { "SwipeRight", "SwipeRightSettings" })
			menuAnimator.clips [slide] = new AnimationClip { length = 0.5f, eventName = "swipeRightComplete" };

		GameObject cameraObject = new GameObject ("Main Camera");
		Camera camera = cameraObject.AddComponent<Camera> ();
		camera.orthographicSize = 7;
		Animator zoom = cameraObject.AddComponent<Animator> ();
		zoom.clips ["Zoom"] = new AnimationClip { length = 1, change = () => camera.orthographicSize = 5 };
		zoom.clips ["ZoomOut"] = new AnimationClip { length = 1, change = () => camera.orthographicSize = 7 };

		GameObject ball = new GameObject ("Ball");
		ball.AddComponent<Rigidbody2D> ();
		ball.AddComponent<CircleCollider2D> ().radius = 0.15f;
		ball.AddComponent<TrailRenderer> ();
		ball.AddComponent<BallScript> ();
		game.ball = ball;

		game.players = new GameObject[6];
		game.playerScripts = new PlayerScript[6];
		game.spotlights = new GameObject[6];
		menu.playerAnimators = new Animator[6];
		for (int k = 0; k < 6; k++) {
			GameObject player = new GameObject ("Player" + k);
			// Players stand 60 degrees apart, clockwise from the top: k = 0 is at (0, 4), k = 1 at
			// about (3.46, 2) and k = 3 at (0, -4).
			player.transform.position = new Vector3 (ringRadius * (float)Math.Sin (k * Math.PI / 3), ringRadius * (float)Math.Cos (k * Math.PI / 3), 0);
			menu.playerAnimators [k] = player.AddComponent<Animator> ();
			player.AddComponent<CircleCollider2D> ().radius = 0.4f;
			game.players [k] = player;
			game.playerScripts [k] = player.AddComponent<PlayerScript> ();
			game.playerScripts [k].facePos = game.playerScripts [k].currentPos = k;
			game.spotlights [k] = inactive ("Spotlight" + k);
		}
		// The ring turns one slot: left, player k takes the place of player k+1.
		game.rotator1 = new GameObject ("Rotator1").AddComponent<Animator> ();
		game.rotator1.clips ["RotateLeft"] = new AnimationClip { length = 0.5f, change = () => turn (game.players, 1) };
		// Step 5 is one slot the other way: player k takes the place of player k+5, which is k-1
		// mod 6, so player 0 moves to where player 5 stood.
		game.rotator1.clips ["RotateRight"] = new AnimationClip { length = 0.5f, change = () => turn (game.players, 5) };

		game.powerups = new[] { inactive ("FreePassPowerup"), inactive ("GodModePowerup") };
		game.tutorialTexts = new GameObject[11];
		for (int k = 0; k < 11; k++) {
			game.tutorialTexts [k] = inactive ("Tutorial" + k);
			// Texts 7, 8 and 9 hold the countdown digits 3, 2 and 1 (10 - k), and all the others
			// start empty.
			game.tutorialTexts [k].AddComponent<Text> ().text = k >= 7 && k < 10 ? (10 - k).ToString () : null;
		}
		// Tutorial texts 0 to 6 show one step each; text 7 shows with step 6, before the countdown.
		foreach (FieldInfo f in typeof(TranslatorScript).GetFields ())
			if (f.Name.StartsWith ("TutorialText"))
				f.SetValue (translator, f.Name == "TutorialText7" ? game.tutorialTexts [6].AddComponent<Text> () : game.tutorialTexts [f.Name [12] - '0'].GetComponent<Text> ());
		// The loop above reads the digit at index 12, just after "TutorialText", so TutorialText3
		// gets the Text of tutorialTexts[3]. TutorialText7 instead adds a second Text to object 6,
		// and text 10 is left for GoText.
		translator.GoText = game.tutorialTexts [10].GetComponent<Text> ();

		// Every button starts grey with the locked jersey; the real jersey and kit for slot k wait
		// at index k.
		menu.teamButtons = new Image[14];
		menu.teamDisplaySprites = new Sprite[14];
		menu.teamAnimators = new AnimatorOverrideController[14];
		Sprite locked = new Sprite { name = "lockedJersey" };
		for (int k = 0; k < 14; k++) {
			menu.teamButtons [k] = new GameObject ("TeamButton" + (k + 1)).AddComponent<Image> ();
			menu.teamButtons [k].sprite = locked;
			menu.teamButtons [k].color = Color.grey;
			menu.teamDisplaySprites [k] = new Sprite { name = teams [k] + "Jersey" };
			menu.teamAnimators [k] = new AnimatorOverrideController { name = teams [k] + "Kit" };
		}

		// Objects that two scripts name are one object.
		menu.gameCanvas = game.gameCanvas = new GameObject ("gameCanvas").AddComponent<Canvas> ();
		menu.gameOverCanvas = game.gameOverCanvas = new GameObject ("gameOverCanvas").AddComponent<Canvas> ();
		game.gameCanvas.enabled = game.gameOverCanvas.enabled = false;
		menu.continueButton = game.continueButton = new GameObject ("continueButton");
		// One Text serves as both TotalPassesText and currencyText, so whichever script writes
		// last decides what it shows.
		translator.TotalPassesText = menu.currencyText = new GameObject ("currencyText").AddComponent<Text> ();
		menu.whistleSource = new GameObject ("whistleSource").AddComponent<AudioSource> ();
		menu.whistleSource.clip = new AudioClip { name = "whistle" };

		foreach (MonoBehaviour script in new MonoBehaviour[] { translator, missions, game, menu, playServices, iap })
			fill (script);
		foreach (PlayerScript player in game.playerScripts)
			fill (player);
		// This must come after fill, because freePassImage and freePassDeactivated are set nowhere
		// above.
		game.freePassImage.sprite = game.freePassDeactivated;
		menu.creditsPanel.AddComponent<Animator> ();
		foreach (GameObject panel in new[] { menu.creditsPanel, menu.confirmSkipPanel, menu.insufficientCreditsPanel, menu.tutorialResetPanel, menu.moreGamesPanel, menu.lockedPanel, game.newTeamCanvas, game.missionCompleteMessage })
			panel.SetActive (false);
	}

	private static GameObject inactive (string name) {
		GameObject o = new GameObject (name);
		o.SetActive (false);
		return o;
	}

	/// <summary>
	/// Reads every position before writing any, so each player moves to another player's old place;
	/// with step 1, player 0 goes to where player 1 was.
	/// </summary>
	private static void turn (GameObject[] players, int step) {
		Vector3[] places = Array.ConvertAll (players, p => p.transform.position);
		for (int k = 0; k < 6; k++)
			players [k].transform.position = places [(k + step) % 6];
	}

	/// <summary>Gives each unset inspector field of a script a new object named after the field.</summary>
	private static void fill (MonoBehaviour script) {
		// Only public instance fields are visited. A field that is already set, or whose type is
		// not a UnityEngine.Object (such as a string or an array), is left as it is.
		foreach (FieldInfo f in script.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			if (f.GetValue (script) != null || !typeof(UnityEngine.Object).IsAssignableFrom (f.FieldType))
				continue;
			if (f.FieldType == typeof(GameObject))
				f.SetValue (script, new GameObject (f.Name));
			else if (typeof(Component).IsAssignableFrom (f.FieldType))
				f.SetValue (script, new GameObject (f.Name).AddComponent (f.FieldType));
			else {
				// Any other Object type, such as Sprite or AudioClip, needs a parameterless
				// constructor, or CreateInstance throws.
				UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance (f.FieldType);
				asset.name = f.Name;
				f.SetValue (script, asset);
			}
		}
	}
}
