/*
 * Localizes the UI from an XML TextAsset and keeps a single persistent instance. Awake restores
 * the saved language index, then Start parses every language into a key-to-text dictionary and
 * calls changeLanguage. changeLanguage copies the chosen language's strings into fields and writes
 * them to the assigned Text components; half a second later it asks MissionManager to refresh the
 * mission text. Other scripts reach the component through the static Instance and read translated
 * strings from its public fields or through getMissionText.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml;

public class TranslatorScript : MonoBehaviour {
	//Text needed to be translated
	//MenuScript
	//PowerScreen
	public static TranslatorScript Instance;
	/// <summary>
	/// Each Text below must be assigned in the Inspector, because changeTextInButtons writes to all
	/// of them without null checks.
	/// </summary>
	public Text SettingsText;
	public Text ScoreText;
	public Text ScoreText2;
	public Text BestScoreText;
	public Text SoundsText;
	public Text ResetTutorialText;
	public Text TutorialResetMessageText;

	//Tutorial
	public Text TutorialText0;
	public Text TutorialText1;
	public Text TutorialText2;
	public Text TutorialText3;
	public Text TutorialText4;
	public Text TutorialText5;
	public Text TutorialText7;
	public Text TutorialText6;
	public Text GoText;

	//Team screen
	public Text RomaniaText;
	public Text FranceText;
	public Text BrazilText;
	public Text ColombiaText;
	public Text CroatiaText;
	public Text SpainText;
	public Text ArgentinaText;
	public Text NetherlandsText;
	public Text UruguayText;
	public Text EnglandText;
	public Text PortugalText;
	public Text ChileText;
	public Text ItalyText;
	public Text GermanyText;

	//Credits
	public Text LanguagesText;
	public Text CreditsText;
	public Text CreditsText2;
	public Text SpecialThanksText;
	public Text BackText;
	public Text BackText2;
	public Text RestorePurchaseText;

	//Screen over
	public Text GameOverText;
	public Text RestartText;
	public Text MainMenuText;
	public Text ContinueText;

	//Continue menu
	public Text CostText;
	public Text SkipText;
	public Text SkipConfirmText;
	public Text YesText;
	public Text NoText;
	public Text TotalPassesText;

	/// <summary>
	/// These private strings hold text that only this component displays; the public strings
	/// further down are also filled by changeLanguage and can be read by other scripts.
	/// </summary>
	private string BestScore;

	private string Settings;
	private string Sounds;
	private string ResetTutorial;
	private string TutorialResetMessage;

	private string tutorial0;
	private string tutorial1;
	private string tutorial2;
	private string tutorial3;
	private string tutorial4;
	private string tutorial5;
	private string tutorial7;
	private string tutorial6;

	private string go;

	private string Romania;

	private string Languages;
	private string Credits;
	private string SpecialThanks;
	private string Back;
	private string RestorePurchase;

	private string GameOver;

	private string Cost;
	private string Restart;
	private string MainMenu;
	private string Continue;
	private string Skip;
	private string SkipConfirm;
	private string Yes;
	private string No;

	/// <summary>
	/// Several public strings, such as LikeTTT and MissionComplete, are filled by changeLanguage
	/// but never shown by changeTextInButtons.
	/// </summary>
	public string France;
	public string Brazil;
	public string Colombia;
	public string Croatia;
	public string Spain;
	public string Argentina;
	public string Netherlands;
	public string Uruguay;
	public string England;
	public string Portugal;
	public string Chile;
	public string Italy;
	public string Germany;

	public string LikeTTT;
	public string TellUs;

	public string MissionComplete;
	public string NewTeamUnlocked;
	public string YouNeed;
	public string MoreCredits;
	public string TotalPasses;
	public string RestorePurchaseMessage;
	public string Score;
	public string Sorry;
	public string VideoUnavailable;
	public string Complete;
	public string MoreToUnlock;

	/// <summary>
	/// XML asset read by Reader, in which each language element's child elements become key-text
	/// pairs.
	/// </summary>
	public TextAsset dictionary;
	public string languageName;
	/// <summary>
	/// Index into languageslistarray, following the order in which language elements appear in the
	/// XML; it is saved to PlayerPrefs under Language.
	/// </summary>
	public int currentLanguage;

	private string button1;
	private string button2;

	/// <summary>
	/// Awake runs before Start, so currentLanguage already holds the saved index, or 0 when none
	/// exists, before Reader applies it.
	/// </summary>
	private void Awake () {
		// only executed once
		if (PlayerPrefs.HasKey("Language"))
			currentLanguage = PlayerPrefs.GetInt("Language");
		else
			currentLanguage = 0;
	}

	// Use this for initialization
	private void Start () {
		// The analytics session is started before the duplicate check, so a second instance also
		// makes this call before destroying itself.
		Analytics.MonoSingleton<Analytics.Flurry>.Instance.StartSession(null, "YOUR_FLURRY_API_KEY");

		// Any later copy destroys its own GameObject and returns, so only the first instance
		// parses the XML and holds Instance.
		if (Instance!=null) {
			GameObject.Destroy (gameObject);
			return;
		}
		
		Instance = this;

		Reader ();
	}

	/// <summary>
	/// A value at or beyond the number of parsed languages throws ArgumentOutOfRangeException from
	/// the list indexer. Each TryGetValue leaves its field null when the key is missing, which
	/// shows as empty text rather than raising an error.
	/// </summary>
	public void changeLanguage (int i){
		PlayerPrefs.SetInt("Language", i);
		currentLanguage = i;

		// Keys are the XML element names and are matched case-sensitively, because the
		// dictionaries use the default string comparer.
		languageslistarray[currentLanguage].TryGetValue("Settings", out Settings);
		languageslistarray[currentLanguage].TryGetValue("Score", out Score);
		languageslistarray[currentLanguage].TryGetValue("BestScore", out BestScore);
		languageslistarray[currentLanguage].TryGetValue("Sounds", out Sounds);
		languageslistarray[currentLanguage].TryGetValue("ResetTutorial", out ResetTutorial);
		languageslistarray[currentLanguage].TryGetValue("TutorialResetMessage", out TutorialResetMessage);

		languageslistarray[currentLanguage].TryGetValue("Tutorial0", out tutorial0);
		languageslistarray[currentLanguage].TryGetValue("Tutorial1", out tutorial1);
		languageslistarray[currentLanguage].TryGetValue("Tutorial2", out tutorial2);
		languageslistarray[currentLanguage].TryGetValue("Tutorial3", out tutorial3);
		languageslistarray[currentLanguage].TryGetValue("Tutorial4", out tutorial4);
		languageslistarray[currentLanguage].TryGetValue("Tutorial5", out tutorial5);
		languageslistarray[currentLanguage].TryGetValue("Tutorial7", out tutorial7);
		languageslistarray[currentLanguage].TryGetValue("Tutorial6", out tutorial6);

		languageslistarray[currentLanguage].TryGetValue("Go", out go);

		languageslistarray[currentLanguage].TryGetValue("Romania", out Romania);
		languageslistarray[currentLanguage].TryGetValue("France", out France);
		languageslistarray[currentLanguage].TryGetValue("Brazil", out Brazil);
		languageslistarray[currentLanguage].TryGetValue("Colombia", out Colombia);
		languageslistarray[currentLanguage].TryGetValue("Croatia", out Croatia);
		languageslistarray[currentLanguage].TryGetValue("Spain", out Spain);
		languageslistarray[currentLanguage].TryGetValue("Argentina", out Argentina);
		languageslistarray[currentLanguage].TryGetValue("Netherlands", out Netherlands);
		languageslistarray[currentLanguage].TryGetValue("Uruguay", out Uruguay);
		languageslistarray[currentLanguage].TryGetValue("England", out England);
		languageslistarray[currentLanguage].TryGetValue("Portugal", out Portugal);
		languageslistarray[currentLanguage].TryGetValue("Chile", out Chile);
		languageslistarray[currentLanguage].TryGetValue("Italy", out Italy);
		languageslistarray[currentLanguage].TryGetValue("Germany", out Germany);

		languageslistarray[currentLanguage].TryGetValue("Languages", out Languages);
		languageslistarray[currentLanguage].TryGetValue("Credits", out Credits);
		languageslistarray[currentLanguage].TryGetValue("SpecialThanks", out SpecialThanks);
		languageslistarray[currentLanguage].TryGetValue("Back", out Back);
		languageslistarray[currentLanguage].TryGetValue("RestorePurchase", out RestorePurchase);

		languageslistarray[currentLanguage].TryGetValue("GameOver", out GameOver);

		languageslistarray[currentLanguage].TryGetValue("Cost", out Cost);
		languageslistarray[currentLanguage].TryGetValue("MainMenu", out MainMenu);
		languageslistarray[currentLanguage].TryGetValue("Continue", out Continue);
		languageslistarray[currentLanguage].TryGetValue("Skip", out Skip);
		languageslistarray[currentLanguage].TryGetValue("SkipConfirm", out SkipConfirm);
		languageslistarray[currentLanguage].TryGetValue("Yes", out Yes);
		languageslistarray[currentLanguage].TryGetValue("Restart", out Restart);
		languageslistarray[currentLanguage].TryGetValue("No", out No);

		languageslistarray[currentLanguage].TryGetValue("RestorePurchaseMessage", out RestorePurchaseMessage);

		languageslistarray[currentLanguage].TryGetValue("LikeTTT", out LikeTTT);
		languageslistarray[currentLanguage].TryGetValue("TellUs", out TellUs);

		languageslistarray[currentLanguage].TryGetValue("MissionComplete", out MissionComplete);
		languageslistarray[currentLanguage].TryGetValue("NewTeamUnlocked", out NewTeamUnlocked);
		languageslistarray[currentLanguage].TryGetValue("YouNeed", out YouNeed);
		languageslistarray[currentLanguage].TryGetValue("MoreCredits", out MoreCredits);
		languageslistarray[currentLanguage].TryGetValue("TotalPasses", out TotalPasses);

		languageslistarray[currentLanguage].TryGetValue("Sorry", out Sorry);
		languageslistarray[currentLanguage].TryGetValue("VideoUnavailable", out VideoUnavailable);

		languageslistarray[currentLanguage].TryGetValue("Complete", out Complete);
		languageslistarray[currentLanguage].TryGetValue("MoreToUnlock", out MoreToUnlock);

		// The mission text is refreshed after a 0.5 second delay while the buttons update at once;
		// the coroutine runs on this component and stops if the component is destroyed first.
		StartCoroutine (delayedCall ());
		changeTextInButtons ();
	}

	IEnumerator delayedCall (){
		yield return new WaitForSeconds (0.5f);
		// MissionManager.Instance must exist by the time the delay ends.
		MissionManager.Instance.setMissionText ();
	}

	/// <summary>
	/// The key is Mission followed by the number, so mission 3 looks up Mission3. A missing key
	/// returns null.
	/// </summary>
	public string getMissionText (int missionNumber){
		string missionText;
		// The lookup uses only the current language's dictionary, with no fallback to another
		// language.
		languageslistarray[currentLanguage].TryGetValue("Mission"+missionNumber.ToString(), out missionText);
		return missionText;
	}

	/// <summary>
	/// Copies the fields filled by changeLanguage onto the Text components; Score, Credits and Back
	/// each feed two labels.
	/// </summary>
	private void changeTextInButtons (){
		SettingsText.text = Settings;
		ScoreText.text = Score;
		ScoreText2.text = Score;
		BestScoreText.text = BestScore;
		SoundsText.text = Sounds;
		ResetTutorialText.text = ResetTutorial;
		TutorialResetMessageText.text = TutorialResetMessage;
		TutorialText0.text = tutorial0;
		TutorialText1.text = tutorial1;
		TutorialText2.text = tutorial2;
		TutorialText3.text = tutorial3;
		TutorialText4.text = tutorial4;
		TutorialText5.text = tutorial5;
		TutorialText7.text = tutorial7;
		TutorialText6.text = tutorial6;
		GoText.text = go;
		RomaniaText.text = Romania;
		FranceText.text = France;
		BrazilText.text = Brazil;
		ColombiaText.text = Colombia;
		CroatiaText.text = Croatia;
		SpainText.text = Spain;
		ArgentinaText.text = Argentina;
		NetherlandsText.text = Netherlands;
		UruguayText.text = Uruguay;
		EnglandText.text = England;
		PortugalText.text = Portugal;
		ChileText.text = Chile;
		ItalyText.text = Italy;
		GermanyText.text = Germany;
		LanguagesText.text = Languages;
		CreditsText.text = Credits;
		CreditsText2.text = Credits;
		SpecialThanksText.text = SpecialThanks;
		GameOverText.text = GameOver;
		BackText.text = Back;
		BackText2.text = Back;
		CostText.text = Cost;
		SkipText.text = Skip;
		SkipConfirmText.text = SkipConfirm;
		NoText.text = No;
		YesText.text = Yes;
		MainMenuText.text = MainMenu;
		ContinueText.text = Continue;
		RestorePurchaseText.text = RestorePurchase;
		RestartText.text = Restart;
		// Joins the translated label, a space and the Currency value from PlayerPrefs, which is 0
		// when unset; for example, a label of Passes with Currency 120 shows Passes 120.
		TotalPassesText.text = TotalPasses+" "+PlayerPrefs.GetInt("Currency").ToString();
	}

	/// <summary>
	/// Holds one dictionary per language element, indexed by currentLanguage. Reader appends to it
	/// without clearing it first.
	/// </summary>
	private List<Dictionary<string, string>> languageslistarray = new List<Dictionary<string, string>>();
	void Reader (){

		XmlDocument xmldoc = new XmlDocument();
		// A null XmlResolver stops the parser from fetching external DTDs or entities referenced
		// by the asset.
		xmldoc.XmlResolver = null;
		xmldoc.LoadXml(dictionary.text);
		
		// GetElementsByTagName finds language elements at any depth and in document order, and
		// that order fixes each language's index.
		XmlNodeList languages = xmldoc.GetElementsByTagName("language");
		foreach(XmlNode language in languages){
			
			XmlNodeList languageProperties = language.ChildNodes;
			Dictionary<string, string> entries = new Dictionary<string, string>();
			foreach(XmlNode entry in languageProperties){
				// The key is the node name and the value is its full inner text; Add throws
				// ArgumentException if one language repeats a child element name.
				entries.Add(entry.Name, entry.InnerText);
			}
			languageslistarray.Add(entries);
		}
		
		// Applying the language here rather than in Start ensures the list is filled before
		// changeLanguage indexes it.
		changeLanguage (currentLanguage);
		
	}

	/// <summary>
	/// Only the registered instance clears Instance, so destroying a duplicate leaves the original
	/// reachable.
	/// </summary>
	void OnDestroy (){
		if (Instance == this)
			Instance = null;
	}
}
