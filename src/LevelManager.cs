/*
 * Activates one of five level objects at start. It picks the saved level for the track chosen in
 * PlayerPrefs: track 1 reads LevelIndex, track 2 reads LevelIndex2 and track 3 reads LevelIndex3.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

	public GameObject Level1;
	public GameObject Level2;
	public GameObject Level3;
	public GameObject Level4;
	public GameObject Level5;

	public int currentLevel = 1;
	

	void Start () {

		// Any other track index keeps the inspector value of currentLevel, 1 by default. A missing
		// level key reads as 0, and a level outside 1 to 5 activates nothing.
		if(PlayerPrefs.GetInt("TrackIndex") == 1){
			currentLevel = PlayerPrefs.GetInt("LevelIndex");
		}
		else if(PlayerPrefs.GetInt("TrackIndex") == 2){
			currentLevel = PlayerPrefs.GetInt("LevelIndex2");
		}
		else if(PlayerPrefs.GetInt("TrackIndex") == 3){
			currentLevel = PlayerPrefs.GetInt("LevelIndex3");
		}
		Debug.Log("Level " + currentLevel + " of Track "+ PlayerPrefs.GetInt("TrackIndex"));
		if(currentLevel == 1)
		{
			Level1.SetActive(true);
		}
		else if(currentLevel == 2){

			Level2.SetActive(true);
		}
		else if(currentLevel == 3){

			Level3.SetActive(true);
			
		}
		else if(currentLevel == 4){

			Level4.SetActive(true);
		}
		else if(currentLevel == 5){

			Level5.SetActive(true);
		}

		
	}


	void Update () {
	
	}
}
