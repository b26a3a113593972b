/*
 * Float ads go through GreedyAdManager, gated by the ShowAds preference: a unit shows only while
 * the preference is 1, and checkNoAds removes every unit while it is 0, which is also what an
 * unset key gives. Start sets Instance and shows the main-menu unit at once.
 */
using UnityEngine;
using GreedyGame.Runtime.Common;

public class AdControllerScript : MonoBehaviour {

	public static AdControllerScript Instance;

	private int gameCount;

	void Start () {
		Instance = this;
		ShowMainMenuAd ();
	}

	public void ShowMainMenuAd () {
		showFloat ("float-mainmenu");
	}

	public void ShowInGameFloat () {
		showFloat ("float-ingame");
	}

	/// <summary>
	/// Only every third round that ends shows the game-over unit.
	/// </summary>
	public void ShowGameOverFloat () {
		if (gameCount % 3 == 0)
			showFloat ("float-gameover");
	}

	public void increaseGameCount () {
		gameCount++;
	}

	public void checkNoAds () {
		if (PlayerPrefs.GetInt ("ShowAds") == 0)
			GreedyAdManager.Instance.RemoveAllAdHead ();
	}

	private void showFloat (string unitId) {
		if (PlayerPrefs.GetInt ("ShowAds") == 1)
			GreedyAdManager.Instance.ShowAdHead (unitId);
	}

	void OnDestroy () {
		Instance = null;
	}
}
