/*
 * Tracks the player's current mission, kept under the CurrentMission key in PlayerPrefs, through
 * missions 1–65, and decides at the end of each play session whether that mission is complete.
 * sessionStart reads the mission number and either settles it at once from persisted counters or
 * enables one tracker and sets its target. During play, setPasses, PowerupCollected, PowerupUsed
 * and Continued feed that tracker. sessionComplete runs the matching check and, on success,
 * advances CurrentMission and handles the every-fifth-mission unlock. reset clears the per-session
 * counters and tracker flags, which sessionStart only ever turns on. setMissionText and getTarget
 * show the mission text and a reached/target progress line for missions whose progress is
 * persisted.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using Analytics;

public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Start, and cleared in OnDestroy only by that same instance.
    /// </summary>
    public static MissionManager Instance;

    /// <summary>
    /// Each pair, missionText with missionText2 and completedText with completedText2, is given the
    /// same string by setMissionText.
    /// </summary>
    public Text missionText;
    public Text missionText2;
    public Text completedText;
    public Text completedText2;

	/// <summary>
	/// Set true by sessionStart for missions settled at session start, by Continued, or by one of
	/// the check methods. sessionComplete acts on it, and only sessionStart sets it back to false.
	/// </summary>
	bool currentMissionComplete = false;

	/// <summary>
	/// sessionStart enables at most one of these flags per mission. sessionComplete tests them in a
	/// fixed order, so if more than one were left on, only the first in that order would be
	/// checked.
	/// </summary>
	bool totalPassCounterEnabled;
	bool passCounterEnabled;
	bool powerupCollectorTrackerEnabled;
	bool powerupUsedTrackerEnabled;
	bool useContinueTrackerEnabled;
	bool scoreTrackerEnabled;
	bool sessionTimeTrackerEnabled;
	bool totalTimeTrackerEnabled;
	bool gameOver;

	/// <summary>
	/// Filled by getTarget as a side effect and read by setMissionText to build the progress line.
	/// </summary>
	int target;
	int targetReached;
	/// <summary>
	/// Pass count saved by Continued. totalPassCheck adds passes minus this value to the stored
	/// TotalPasses.
	/// </summary>
	int prevPasses;
	int currentMission;
	int passes;
	/// <summary>
	/// Serves both per-session and cumulative pass missions; which meaning applies depends on the
	/// flag that sessionStart enabled.
	/// </summary>
	int passTarget;
	int scoreTarget;
	int mistakesTarget;
	int powerupsUsed;
	int powerupsCollected;
	int powerupCollectionTarget;
	int powerupUseTarget;
	/// <summary>
	/// startTime is set to Time.time by the timed missions in sessionStart. prevTime holds
	/// sessionTimeCheck's unfinished sum and is zeroed only by reset.
	/// </summary>
	float startTime;
	float prevTime;
	float totalTimeTarget;
	float sessionTimeTarget;

	void Start()
	{
        // A second MissionManager destroys its own GameObject and returns before touching
        // PlayerPrefs, so the first instance stays the only registered one.
        if(Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        Instance = this;

        // A missing V1_0 key is treated as a first launch. That seeds every counter this class
        // reads and logs NewInstall instead of SessionStart.
        if(!PlayerPrefs.HasKey("V1_0"))
        {
            StartCoroutine(delayed());
            PlayerPrefs.SetInt("V1_0", 1);
            PlayerPrefs.SetInt("MissionsSkipped", 0);
            PlayerPrefs.SetInt("ShowAds", 1);
            PlayerPrefs.SetInt("CurrentMission", 1);
            PlayerPrefs.SetInt("CurrentKit", 1);
            PlayerPrefs.SetInt("TargetReached", 0);
            PlayerPrefs.SetInt("TotalPasses", 0);
            PlayerPrefs.SetInt("TotalMistakes", 0);
			PlayerPrefs.SetInt("GodMode", 0);
            PlayerPrefs.SetInt("Sessions", 0);
            PlayerPrefs.SetInt("FreePass", 0);
            PlayerPrefs.SetInt("Score", 0);
            PlayerPrefs.SetInt("Currency", 0);
            PlayerPrefs.SetInt("PowerupsCollected", 0);
            PlayerPrefs.SetInt("PowerupsUsed", 0);
            PlayerPrefs.SetFloat("TotalTime", 0);
            PlayerPrefs.SetInt("RequiredKitSessions", 0);
        }
        else
        {
            StartCoroutine(delayedTrack());
        }

		// setMissionText reads CurrentMission, so it must run after the seeding block has written
		// mission 1 on a first launch. reset first makes sure every tracker starts off.
		reset ();
		setMissionText ();
	}

    //Analytics record a new install three seconds after start up
    IEnumerator delayed()
    {
        yield return new WaitForSeconds(3);
        Flurry.Instance.LogEvent("NewInstall");
    }

    IEnumerator delayedTrack()
    {
        yield return new WaitForSeconds(1);
        Flurry.Instance.LogEvent("SessionStart");
    }

	/// <summary>
	/// Turns every tracker off and zeroes the in-memory counters. Persisted PlayerPrefs totals, the
	/// targets and currentMissionComplete are left as they are, so progress saved for cumulative
	/// missions survives.
	/// </summary>
	public void reset()
	{
		sessionTimeTrackerEnabled = false;
		totalTimeTrackerEnabled = false;
		totalPassCounterEnabled = false;
		passCounterEnabled = false;
		powerupCollectorTrackerEnabled = false;
		powerupUsedTrackerEnabled = false;
		useContinueTrackerEnabled = false;
		scoreTrackerEnabled = false;

		passes = 0;
		powerupsUsed = 0;
		powerupsCollected = 0;
		prevTime = 0;
		prevPasses = 0;
	}

    /// <summary>
    /// Missions settled by counting session starts (session, kit and mistake counters) and the
    /// unconditional ones (5, 22) set currentMissionComplete here. The others enable one tracker
    /// with a target for sessionComplete to check. Nothing here turns a flag off, so reset has to
    /// run between sessions or an earlier mission's tracker stays active.
    /// </summary>
    public void sessionStart()
    {
		currentMission = PlayerPrefs.GetInt("CurrentMission");
		currentMissionComplete = false;
		gameOver = false;

		switch(currentMission)
		{
			// Completes on the second session start on mission 1. Sessions goes 0 to 1
			// (incomplete), then 1 to 2, which completes it and returns the counter to 0.
			case 1:
				PlayerPrefs.SetInt("Sessions", PlayerPrefs.GetInt("Sessions")+1);

				if(PlayerPrefs.GetInt("Sessions") == 2)
				{
					currentMissionComplete = true;
					PlayerPrefs.SetInt("Sessions", 0);
				}
			break;
			case 2:
				totalPassCounterEnabled = true;
				passTarget = 10;
			break;
			//5 seconds
			case 3:
				totalTimeTrackerEnabled = true;
				startTime = Time.time;
				totalTimeTarget = 5f;
			break;
			case 4:
				passCounterEnabled = true;
				passTarget = 5;
			break;
			case 5:
				currentMissionComplete = true;
			break;
			//Kit 2
			case 6:
			// Kit missions only count sessions started while CurrentKit matches the kit number.
			// With any other kit, RequiredKitSessions is left unchanged and the mission stays
			// incomplete. Two matching starts complete it and zero the counter, which every kit
			// mission shares.
			if(PlayerPrefs.GetInt("CurrentKit")==2)
			{
				PlayerPrefs.SetInt("RequiredKitSessions", PlayerPrefs.GetInt("RequiredKitSessions")+1);
				if(PlayerPrefs.GetInt("RequiredKitSessions") == 2)
					{
						currentMissionComplete = true;
						PlayerPrefs.SetInt("RequiredKitSessions", 0);
					}
				}
			break;
			case 7:
				passCounterEnabled = true;
				passTarget = 3;
			break;
			case 8:
				// TotalMistakes goes up on every session start on this mission, whatever happens
				// in play. With threshold 3, the third start completes the mission and zeroes the
				// counter.
				PlayerPrefs.SetInt("TotalMistakes", PlayerPrefs.GetInt("TotalMistakes")+1);

				if(PlayerPrefs.GetInt("TotalMistakes") == 3)
				{
					currentMissionComplete = true;
					PlayerPrefs.SetInt("TotalMistakes", 0);
				}
			break;
			//10 seconds
			case 9:
				sessionTimeTrackerEnabled = true;
				startTime = Time.time;
				sessionTimeTarget = 10f;
			break;
			case 10:
				totalPassCounterEnabled = true;
				passTarget = 12;
				print(PlayerPrefs.GetInt("TotalPasses").ToString());
			break;
			//KIt 3
			case 11:
				if(PlayerPrefs.GetInt("CurrentKit")==3)
				{
					PlayerPrefs.SetInt("RequiredKitSessions", PlayerPrefs.GetInt("RequiredKitSessions")+1);
					if(PlayerPrefs.GetInt("RequiredKitSessions") == 2)
					{
						currentMissionComplete = true;
						PlayerPrefs.SetInt("RequiredKitSessions", 0);
					}
				}
			break;
			case 12:
				passCounterEnabled = true;
				passTarget = 7;
			break;
			case 13:
				powerupCollectorTrackerEnabled = true;
				// Also sets a flag on GameManager for collection missions. Nothing in this class
				// clears it, reset included.
				GameManager.Instance.powerupCollectionMission = true;
				powerupsCollected = 0;
				powerupCollectionTarget = 1;
			break;
			case 14:
				totalPassCounterEnabled = true;
				passTarget = 25;
			break;
			//60 seconds
			case 15:
				totalTimeTrackerEnabled = true;
				startTime = Time.time;
				totalTimeTarget = 60f;
			break;
			case 16:
				if(PlayerPrefs.GetInt("CurrentKit")==4)
				{
					PlayerPrefs.SetInt("RequiredKitSessions", PlayerPrefs.GetInt("RequiredKitSessions")+1);
					if(PlayerPrefs.GetInt("RequiredKitSessions") == 2)
					{
						currentMissionComplete = true;
						PlayerPrefs.SetInt("RequiredKitSessions", 0);
					}
				}
			break;
			case 17:
				sessionTimeTrackerEnabled = true;
				startTime = Time.time;
				sessionTimeTarget = 30f;
			break;
			case 18:
				powerupUsedTrackerEnabled = true;
				powerupUseTarget = 1;
			break;
			case 19:
				totalPassCounterEnabled = true;
				passTarget = 60;
			break;
			case 20:
				PlayerPrefs.SetInt("TotalMistakes", PlayerPrefs.GetInt("TotalMistakes")+1);

				if(PlayerPrefs.GetInt("TotalMistakes") == 4)
				{
					currentMissionComplete = true;
					PlayerPrefs.SetInt("TotalMistakes", 0);
				}
			break;
			case 21:
				if(PlayerPrefs.GetInt("CurrentKit")==5)
				{
					PlayerPrefs.SetInt("RequiredKitSessions", PlayerPrefs.GetInt("RequiredKitSessions")+1);
					if(PlayerPrefs.GetInt("RequiredKitSessions") == 2)
					{
						currentMissionComplete = true;
						PlayerPrefs.SetInt("RequiredKitSessions", 0);
					}
				}
			break;
			case 22:
				currentMissionComplete = true;
			break;
			case 23:
				// Score missions reuse the passes field. setPasses stores its argument while a
				// score tracker is on, and scoreCheck compares it with scoreTarget.
				scoreTrackerEnabled = true;
				scoreTarget = 45;
			break;
			case 24:
				sessionTimeTrackerEnabled = true;
				startTime = Time.time;
				sessionTimeTarget = 40f;
			break;
			case 25:
				totalPassCounterEnabled = true;
				passTarget = 50;
			break;
			//Kit 6
			case 26:
				if(PlayerPrefs.GetInt("CurrentKit")==6)
				{
					PlayerPrefs.SetInt("RequiredKitSessions", PlayerPrefs.GetInt("RequiredKitSessions")+1);
					if(PlayerPrefs.GetInt("RequiredKitSessions") == 2)
					{
						currentMissionComplete = true;
						PlayerPrefs.SetInt("RequiredKitSessions", 0);
					}
				}
			break;
			case 27:
				powerupCollectorTrackerEnabled = true;
				GameManager.Instance.powerupCollectionMission = true;
				powerupCollectionTarget = 1;
			break;
			case 28:
				scoreTrackerEnabled = true;
				scoreTarget = 50;
			break;
			case 29:
				totalPassCounterEnabled = true;
				passTarget = 20;
			break;
			case 30:
				// Continue missions have no check method, so only a call to Continued during the
				// session can complete them.
				useContinueTrackerEnabled = true;
			break;
			//KIt 7
			case 31:
				if(PlayerPrefs.GetInt("CurrentKit")==7)
				{
					PlayerPrefs.SetInt("RequiredKitSessions", PlayerPrefs.GetInt("RequiredKitSessions")+1);
					if(PlayerPrefs.GetInt("RequiredKitSessions") == 2)
					{
						currentMissionComplete = true;
						PlayerPrefs.SetInt("RequiredKitSessions", 0);
					}
				}
			break;
			case 32:
				totalPassCounterEnabled = true;
				passTarget = 40;
			break;
			case 33:
				powerupUsedTrackerEnabled = true;
				powerupUseTarget = 1;
			break;
			//Mission 34 120 seconds
			case 34:
				totalTimeTrackerEnabled = true;
				startTime = Time.time;
				totalTimeTarget = 120f;
			break;
			case 35:
				powerupCollectorTrackerEnabled = true;
				GameManager.Instance.powerupCollectionMission = true;
				powerupsCollected = 0;
				powerupCollectionTarget = 1;
			break;
			//KIt 8
			case 36:
				if(PlayerPrefs.GetInt("CurrentKit")==8)
				{
					PlayerPrefs.SetInt("RequiredKitSessions", PlayerPrefs.GetInt("RequiredKitSessions")+1);
					if(PlayerPrefs.GetInt("RequiredKitSessions") == 2)
					{
						currentMissionComplete = true;
						PlayerPrefs.SetInt("RequiredKitSessions", 0);
					}
				}
			break;
			//Mission 37 60 seconds
			case 37:
				sessionTimeTrackerEnabled = true;
				startTime = Time.time;
				sessionTimeTarget = 60f;
			break;
			case 38:
				PlayerPrefs.SetInt("TotalMistakes", PlayerPrefs.GetInt("TotalMistakes")+1);

				if(PlayerPrefs.GetInt("TotalMistakes") == 5)
				{
					currentMissionComplete = true;
					PlayerPrefs.SetInt("TotalMistakes", 0);
				}
			break;
			case 39:
				totalPassCounterEnabled = true;
				passTarget = 30;
			break;
			case 40:
				scoreTrackerEnabled = true;
				scoreTarget = 50;
			break;
			//Kit 9
			case 41:
				if(PlayerPrefs.GetInt("CurrentKit")==9)
				{
					PlayerPrefs.SetInt("RequiredKitSessions", PlayerPrefs.GetInt("RequiredKitSessions")+1);
					if(PlayerPrefs.GetInt("RequiredKitSessions") == 2)
					{
						currentMissionComplete = true;
						PlayerPrefs.SetInt("RequiredKitSessions", 0);
					}
				}
			break;
			case 42:
				scoreTrackerEnabled = true;
				scoreTarget = 60;
			break;
			case 43:
				powerupCollectorTrackerEnabled = true;
				GameManager.Instance.powerupCollectionMission = true;
				powerupsCollected = 0;
				powerupCollectionTarget = 1;
			break;
			case 44:
				powerupUsedTrackerEnabled = true;
				powerupsUsed = 0;
				powerupUseTarget = 2;
			break;
			case 45:
				useContinueTrackerEnabled = true;
			break;
			//Kit 10
			case 46:
				if(PlayerPrefs.GetInt("CurrentKit")==10)
				{
					PlayerPrefs.SetInt("RequiredKitSessions", PlayerPrefs.GetInt("RequiredKitSessions")+1);
					if(PlayerPrefs.GetInt("RequiredKitSessions") == 2)
					{
						currentMissionComplete = true;
						PlayerPrefs.SetInt("RequiredKitSessions", 0);
					}
				}
			break;
			case 47:
				totalPassCounterEnabled = true;
				passTarget = 70;
			break;
			case 48:
				powerupCollectorTrackerEnabled = true;
				GameManager.Instance.powerupCollectionMission = true;
				powerupsCollected = 0;
				powerupCollectionTarget = 3;
			break;
			case 49:
				scoreTrackerEnabled = true;
				scoreTarget = 80;
			break;
			case 50:
				PlayerPrefs.SetInt("TotalMistakes", PlayerPrefs.GetInt("TotalMistakes")+1);

				if(PlayerPrefs.GetInt("TotalMistakes") == 4)
				{
					currentMissionComplete = true;
					PlayerPrefs.SetInt("TotalMistakes", 0);
				}
			break;
			//Kit 11
			case 51:
				if(PlayerPrefs.GetInt("CurrentKit")==11)
				{
					PlayerPrefs.SetInt("RequiredKitSessions", PlayerPrefs.GetInt("RequiredKitSessions")+1);
					if(PlayerPrefs.GetInt("RequiredKitSessions") == 2)
					{
						currentMissionComplete = true;
						PlayerPrefs.SetInt("RequiredKitSessions", 0);
					}
				}
			break;
			case 52:
				totalPassCounterEnabled = true;
				passTarget = 80;
			break;
			case 53:
				scoreTrackerEnabled = true;
				scoreTarget = 60;
			break;
			case 54:
				PlayerPrefs.SetInt("TotalMistakes", PlayerPrefs.GetInt("TotalMistakes")+1);

				if(PlayerPrefs.GetInt("TotalMistakes") == 2)
				{
					currentMissionComplete = true;
					PlayerPrefs.SetInt("TotalMistakes", 0);
				}
			break;
			case 55:
				passCounterEnabled = true;
				passTarget = 30;
			break;
			//Kit 12
			case 56:
				if(PlayerPrefs.GetInt("CurrentKit")==12)
				{
					PlayerPrefs.SetInt("RequiredKitSessions", PlayerPrefs.GetInt("RequiredKitSessions")+1);
					if(PlayerPrefs.GetInt("RequiredKitSessions") == 2)
					{
						currentMissionComplete = true;
						PlayerPrefs.SetInt("RequiredKitSessions", 0);
					}
				}
			break;
			case 57:
				scoreTrackerEnabled = true;
				scoreTarget = 80;
			break;
			case 58:
				powerupUsedTrackerEnabled = true;
				powerupsUsed = 0;
				powerupUseTarget = 1;
			break;
			case 59:
				passCounterEnabled = true;
				passTarget = 40;
			break;
			case 60:
				totalTimeTrackerEnabled = true;
				startTime = Time.time;
				totalTimeTarget = 60f;
			break;
			//Kit 13
			case 61:
				if(PlayerPrefs.GetInt("CurrentKit")==13)
				{
					PlayerPrefs.SetInt("RequiredKitSessions", PlayerPrefs.GetInt("RequiredKitSessions")+1);
					if(PlayerPrefs.GetInt("RequiredKitSessions") == 2)
					{
						currentMissionComplete = true;
						PlayerPrefs.SetInt("RequiredKitSessions", 0);
					}
				}
			break;
			case 62:
				powerupCollectorTrackerEnabled = true;
				GameManager.Instance.powerupCollectionMission = true;
				powerupsCollected = 0;
				powerupCollectionTarget = 4;
			break;
			case 63:
				totalPassCounterEnabled = true;
				passTarget = 120;
			break;
			case 64:
				PlayerPrefs.SetInt("TotalMistakes", PlayerPrefs.GetInt("TotalMistakes")+1);

				if(PlayerPrefs.GetInt("TotalMistakes") == 5)
				{
					currentMissionComplete = true;
					PlayerPrefs.SetInt("TotalMistakes", 0);
				}
			break;
			case 65:
				useContinueTrackerEnabled = true;
			break;
			// Mission numbers outside 1–65 enable no tracker, so the mission is never completed.
			default:
				currentMissionComplete = false;
			break;
		}
    }

	/// <summary>
	/// Ignored unless a pass or score tracker is on. The value replaces passes rather than adding
	/// to it, so the caller supplies the running count.
	/// </summary>
	public void setPasses(int i)	//If session or total pass counter
	{
		if(passCounterEnabled||totalPassCounterEnabled||scoreTrackerEnabled)
			passes = i;
	}

	public void PowerupCollected()
	{
		if(powerupCollectorTrackerEnabled)
		{
			powerupsCollected++;
		}
	}

	/// <summary>
	/// Completes continue missions. For pass and score missions it moves the current count into
	/// prevPasses and restarts passes at 0. The per-session and score checks then see only what
	/// setPasses supplies afterwards, while totalPassCheck adds passes minus prevPasses.
	/// </summary>
	public void Continued()
	{
		if(useContinueTrackerEnabled)
			currentMissionComplete = true;

		if(passCounterEnabled||totalPassCounterEnabled||scoreTrackerEnabled)
		{	//Continue: save pass count for next session
			prevPasses = passes;
			passes = 0;
		}
	}

	public void PowerupUsed()
	{
		if(powerupUsedTrackerEnabled)
		{
			powerupsUsed++;
		}
	}

	/// <summary>
	/// Call once at the end of a session. The check methods add this session's figures to persisted
	/// totals, and while the flag stays true a second call would advance CurrentMission again. Only
	/// the first enabled tracker in the order below is checked.
	/// </summary>
	public bool sessionComplete()
	{
		if(!currentMissionComplete)
		{
			if(passCounterEnabled)
			{
				sessionPassCheck ();
			}
			else if(totalPassCounterEnabled)
			{
				totalPassCheck ();
			}
			else if(scoreTrackerEnabled)
			{
				scoreCheck ();
			}
			else if(powerupCollectorTrackerEnabled)
			{
				powerupsCollectedCheck ();
			}
			else if(powerupUsedTrackerEnabled)
			{
				powerupsUsedCheck ();
			}
			else if(totalTimeTrackerEnabled)
			{
				totalTimeCheck ();
			}
			else if(sessionTimeTrackerEnabled)
			{
				sessionTimeCheck ();
			}
		}

		if(currentMissionComplete)
		{
			int mission = PlayerPrefs.GetInt("CurrentMission");
			// Every fifth mission up to 65 unlocks a team and submits an achievement numbered
			// mission/5+1. For example, mission 10 submits achievement 3.
			if(mission % 5 == 0 && mission <= 65)
			{
				MainMenuScript.Instance.nextTeamUnlocked();
				GameManager.Instance.enableConfetti();
                PlayServicesScript.Instance.submitAchievement(mission/5+1);
			}

			// Advances after the unlock step, so completing mission 10 leaves CurrentMission at
			// 11. The labels are not refreshed here; setMissionText must run to show the new
			// mission.
			PlayerPrefs.SetInt("CurrentMission", mission + 1);
			Debug.Log("\t****\tMissionComplete\t***");
		}

		return currentMissionComplete;
	}

    /// <summary>
    /// For missions 1–65, both mission labels get the translated text. Both progress labels show
    /// targetReached/target, or are emptied when getTarget has no persisted counter for the
    /// mission. Missions 66 and above show a single space and leave the progress labels as they
    /// were.
    /// </summary>
    public void setMissionText()
    {
        int mission = PlayerPrefs.GetInt("CurrentMission");

		if(mission < 66)
		{
			missionText.text = TranslatorScript.Instance.getMissionText(mission);
			missionText2.text = missionText.text;

			if(getTarget(mission))
			{
                    // Example: mission 2 with TotalPasses at 7 shows 7/10.
                    completedText.text = targetReached.ToString() + "/" + target.ToString();
                    completedText2.text = targetReached.ToString() + "/" + target.ToString();
			}
			else
			{
                completedText.text = string.Empty;
                completedText2.text = string.Empty;
			}
		}
		else
		{
			missionText.text = " ";
			missionText2.text = " ";
		}
    }

    /// <summary>
    /// For missions whose progress is persisted between sessions, sets target and targetReached and
    /// returns true. Other missions get the -1 sentinel and false, with targetReached left at its
    /// previous value. These targets mirror those in sessionStart, so changing a target in one
    /// place needs the same change in the other.
    /// </summary>
    bool getTarget(int i)
	{
		switch(i)
		{
			case 1:
				target = 2;
				targetReached = PlayerPrefs.GetInt("Sessions");
			break;
			case 2:
				target = 10;
				targetReached = PlayerPrefs.GetInt("TotalPasses");
			break;
			case 3:
				target = 5;
				// Elapsed time is stored as a float and floored for display, so 4.7 seconds shows
				// as 4/5.
				targetReached = Mathf.FloorToInt(PlayerPrefs.GetFloat("TotalTime"));
			break;
			case 6:
				target = 2;
				targetReached = PlayerPrefs.GetInt("RequiredKitSessions");
			break;
			case 8:
				target = 3;
				targetReached = PlayerPrefs.GetInt("TotalMistakes");
			break;
			case 10:
				target = 12;
				targetReached = PlayerPrefs.GetInt("TotalPasses");
			break;
			case 11:
				target = 2;
				targetReached = PlayerPrefs.GetInt("RequiredKitSessions");
			break;
			case 14:
				target = 25;
				targetReached = PlayerPrefs.GetInt("TotalPasses");
			break;
			case 15:
				target = 60;
				targetReached = Mathf.FloorToInt(PlayerPrefs.GetFloat("TotalTime"));
			break;
			case 16:
				target = 2;
				targetReached = PlayerPrefs.GetInt("RequiredKitSessions");
			break;
			case 19:
				target = 60;
				targetReached = PlayerPrefs.GetInt("TotalPasses");
			break;
			case 20:
				target = 4;
				targetReached = PlayerPrefs.GetInt("TotalMistakes");
			break;
			case 21:
				target = 2;
				targetReached = PlayerPrefs.GetInt("RequiredKitSessions");
			break;
			case 25:
				target = 50;
				targetReached = PlayerPrefs.GetInt("TotalPasses");
			break;
			case 26:
				target = 2;
				targetReached = PlayerPrefs.GetInt("RequiredKitSessions");
			break;
			case 29:
				target = 20;
				targetReached = PlayerPrefs.GetInt("TotalPasses");
			break;
			case 31:
				target = 2;
				targetReached = PlayerPrefs.GetInt("RequiredKitSessions");
			break;
			case 32:
				target = 40;
				targetReached = PlayerPrefs.GetInt("TotalPasses");
			break;
			case 34:
				target = 120;
				targetReached = Mathf.FloorToInt(PlayerPrefs.GetFloat("TotalTime"));
			break;
			case 36:
				target = 2;
				targetReached = PlayerPrefs.GetInt("RequiredKitSessions");
			break;
			case 38:
				target = 5;
				targetReached = PlayerPrefs.GetInt("TotalMistakes");
			break;
			case 39:
				target = 30;
				targetReached = PlayerPrefs.GetInt("TotalPasses");
			break;
			case 41:
				target = 2;
				targetReached = PlayerPrefs.GetInt("RequiredKitSessions");
			break;
			case 44:
				target = 2;
				targetReached = PlayerPrefs.GetInt("PowerupsUsed");
			break;
			case 46:
				target = 2;
				targetReached = PlayerPrefs.GetInt("RequiredKitSessions");
			break;
			case 47:
				target = 70;
				targetReached = PlayerPrefs.GetInt("TotalPasses");
			break;
			case 48:
				target = 3;
				targetReached = PlayerPrefs.GetInt("PowerupsCollected");
			break;
			case 50:
				target = 4;
				targetReached = PlayerPrefs.GetInt("TotalMistakes");
			break;
			case 51:
				target = 2;
				targetReached = PlayerPrefs.GetInt("RequiredKitSessions");
			break;
			case 52:
				target = 80;
				targetReached = PlayerPrefs.GetInt("TotalPasses");
			break;
			case 54:
				target = 2;
				targetReached = PlayerPrefs.GetInt("TotalMistakes");
			break;
			case 56:
				target = 2;
				targetReached = PlayerPrefs.GetInt("RequiredKitSessions");
			break;
			case 60:
				target = 60;
				targetReached = Mathf.FloorToInt(PlayerPrefs.GetFloat("TotalTime"));
			break;
			case 61:
				target = 2;
				targetReached = PlayerPrefs.GetInt("RequiredKitSessions");
			break;
			case 62:
				target = 4;
				targetReached = PlayerPrefs.GetInt("PowerupsCollected");
			break;
			case 63:
				target = 120;
				targetReached = PlayerPrefs.GetInt("TotalPasses");
			break;
			case 64:
				target = 5;
				targetReached = PlayerPrefs.GetInt("TotalMistakes");
			break;
			default:
				target = -1;
			break;
		}

		if(target == -1)
			return false;

		return true;
	}

	/// <summary>
	/// Per-session pass check with no persisted total; only the passes set during this session
	/// count.
	/// </summary>
	void sessionPassCheck()
	{		
		if(passes >= passTarget)
			currentMissionComplete = true;
	}

	/// <summary>
	/// Completes if this session alone reaches the target. Otherwise it adds passes minus
	/// prevPasses to TotalPasses and completes when the sum does. Example with target 10: stored 6,
	/// passes 5 and prevPasses 0 give 11, which completes. Both completion paths zero TotalPasses,
	/// so the next cumulative pass mission starts from 0.
	/// </summary>
	void totalPassCheck()
	{
		//if target reached
		if(passes >= passTarget)
		{
			currentMissionComplete = true;
            PlayerPrefs.SetInt("TotalPasses", 0);
		}
		else
		{
            PlayerPrefs.SetInt("TotalPasses", PlayerPrefs.GetInt("TotalPasses") + passes - prevPasses);

			if(PlayerPrefs.GetInt("TotalPasses") >= passTarget)
			{
			currentMissionComplete = true;
			PlayerPrefs.SetInt("TotalPasses", 0);
			}
		}

	}

	/// <summary>
	/// The score is read from passes, as supplied through setPasses.
	/// </summary>
	void scoreCheck()
	{
		if(passes >= scoreTarget)
			currentMissionComplete = true;
	}

	/// <summary>
	/// Same pattern as totalPassCheck but on the PowerupsCollected key, without a previous-count
	/// correction. Example: target 3, stored 1 and 2 collected this session give 3, which completes
	/// and zeroes the key.
	/// </summary>
	void powerupsCollectedCheck()
	{
		if(powerupsCollected >= powerupCollectionTarget)
		{
			currentMissionComplete = true;
			PlayerPrefs.SetInt("PowerupsCollected", 0);
		}
		else
		{
			PlayerPrefs.SetInt("PowerupsCollected", PlayerPrefs.GetInt("PowerupsCollected") + powerupsCollected);

			if(PlayerPrefs.GetInt("PowerupsCollected") >= powerupCollectionTarget)
			{
				currentMissionComplete = true;
				PlayerPrefs.SetInt("PowerupsCollected", 0);
			}
		}
	}

	/// <summary>
	/// Same pattern on PowerupsUsed. With target 2, one use in each of two sessions stores 1 after
	/// the first and completes on the second.
	/// </summary>
	void powerupsUsedCheck()
	{
		if(powerupsUsed >= powerupUseTarget)
		{
			currentMissionComplete = true;
			PlayerPrefs.SetInt("PowerupsUsed", 0);
		}
		else
		{
			PlayerPrefs.SetInt("PowerupsUsed", PlayerPrefs.GetInt("PowerupsUsed") + powerupsUsed);

			if(PlayerPrefs.GetInt("PowerupsUsed") >= powerupUseTarget)
			{
				currentMissionComplete = true;
				PlayerPrefs.SetInt("PowerupsUsed", 0);
			}
		}
	}

	/// <summary>
	/// Adds the time since startTime to prevTime. When the sum falls short it is kept in prevTime
	/// rather than in PlayerPrefs, so it is lost when reset runs or the app closes. Example with
	/// target 10: 4 seconds leaves prevTime at 4, and a 7-second session without a reset in between
	/// gives 11 and completes.
	/// </summary>
	void sessionTimeCheck()
	{
		float timeCheck = Time.time - startTime + prevTime;

		if(timeCheck >= sessionTimeTarget)
			currentMissionComplete = true;
		else
			prevTime = timeCheck;
	}


	/// <summary>
	/// Persisted like totalPassCheck but on the TotalTime float. Example: target 60, stored 50 and
	/// a 15-second session give 65, which completes and zeroes TotalTime.
	/// </summary>
	void totalTimeCheck()
	{
		float timeCheck = Time.time - startTime;

		if(timeCheck >= totalTimeTarget)
		{
			currentMissionComplete = true;
			PlayerPrefs.SetFloat("TotalTime", 0);
		}
		else
		{
			PlayerPrefs.SetFloat("TotalTime", PlayerPrefs.GetFloat("TotalTime") + timeCheck);
			
			if(PlayerPrefs.GetFloat("TotalTime") >= totalTimeTarget)
			{
				currentMissionComplete = true;
				PlayerPrefs.SetFloat("TotalTime", 0);
			}
		}
	}

    /// <summary>
    /// Moves straight to the next mission without running the unlock or achievement step. Returns
    /// the index of the last team that the new mission unlocks, as MainMenuScript.Start counts
    /// them: 10 gives 1, 11 gives 2.
    /// </summary>
    public int skipMission()
    {
        // Persisted counters such as TotalPasses or TotalTime are not touched, and trackers
        // enabled by sessionStart stay on until reset.
        int nextMission = PlayerPrefs.GetInt("CurrentMission")+1;

        PlayerPrefs.SetInt("CurrentMission", nextMission);
        setMissionText();

        return (nextMission - 1) / 5;
    }

	/// <summary>
	/// Clears Instance only when this is the registered instance, so a duplicate destroyed in Start
	/// does not unset the live one.
	/// </summary>
	void OnDestroy()
	{
	    if(Instance == this)
	        Instance = null;
    }
}
