/*
 * Opens the game's Play Store listing through Application.OpenURL when rateUs is called.
 */
using UnityEngine;
using MiniJSON;

public class SocialScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void rateUs () {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.telvetor.totaltikitaka");
	}
}
