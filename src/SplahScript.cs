/*
 * Loads the scene at build index 1 when loadGame is called.
 */
using UnityEngine;

public class SplahScript : MonoBehaviour {
	
	public void loadGame () {
		Application.LoadLevel(1);
	}
}
