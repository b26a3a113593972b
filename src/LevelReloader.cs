/*
 * Unloads and then reloads build scene 1 as soon as this starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelReloader : MonoBehaviour {

	public LevelReloader()
	{
	}

	void Start () {
		SceneManager.UnloadScene (1);
		SceneManager.LoadScene (1);
	}
	
	void Update () {
	}
}
