using UnityEngine;

/// <summary>
/// Puts the saved race preferences into RaceManager; an unsaved one keeps its value.
/// </summary>
public class DataLoader : MonoBehaviour {

	public void LoadRacePreferences(){
		RaceManager race = RaceManager.instance;
		if (PlayerPrefs.HasKey ("PlayerName")) {
			race.playerName = PlayerPrefs.GetString ("PlayerName");
		}
		race.continueAfterFinish = LoadBool ("ContinueAfterFinish", race.continueAfterFinish);
		race.showRacerNames = LoadBool ("ShowRacerNames", race.showRacerNames);
		race.showRacerPointers = LoadBool ("ShowRacerPointers", race.showRacerPointers);
		race.showRaceInfoMessages = LoadBool ("ShowRaceInfoMessages", race.showRaceInfoMessages);
		race.enableGhostVehicle = LoadBool ("EnableGhostVehicle", race.enableGhostVehicle);
	}

	// Saved as 1 for on and 0 for off.
	bool LoadBool(string key, bool value){
		return PlayerPrefs.HasKey (key) ? PlayerPrefs.GetInt (key) == 1 : value;
	}
}
