using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The race's texts and panels, shown and filled by RaceManager.
/// </summary>
public class RaceUI : MonoBehaviour {

	public static RaceUI instance;

	public Text countdown;
	public Text RaceCompletion;
	public Text rewardText;
	public Text raceInfo;
	public GameObject BlockingImage;
	public GameObject MobileGUI;
	public GameObject RateUsDialogue;
	public GameObject PausePanel;
	public GameObject RaceEndPanel;

	void Awake(){
		instance = this;
	}

	// The pause panel shows while paused, the end panel once the race is over for the player.
	public void HandlePanelActivation(){
		PausePanel.SetActive (RaceManager.instance.racePaused);
		RaceEndPanel.SetActive (RaceManager.instance.raceCompleted || RaceManager.instance.raceKO);
	}

	public void SetRewardText(string currency, string carUnlock, string trackUnlock){
		rewardText.text = "$" + currency;
		if (carUnlock != string.Empty) {
			rewardText.text += "\nUnlocked: " + carUnlock;
		}
		if (trackUnlock != string.Empty) {
			rewardText.text += "\nUnlocked: " + trackUnlock;
		}
	}

	public void ShowRaceInfo(string info, float time){
		raceInfo.text = info;
		StartCoroutine (ClearRaceInfo (info, time));
	}

	// A newer message is left for its own coroutine to clear.
	IEnumerator ClearRaceInfo(string info, float time){
		yield return new WaitForSeconds (time);
		if (raceInfo.text == info) {
			raceInfo.text = string.Empty;
		}
	}
}
