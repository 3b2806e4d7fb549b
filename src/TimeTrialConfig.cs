using UnityEngine;

/// <summary>
/// Added to the player in a time trial, which has no countdown: starts the race as the end of the
/// countdown does.
/// </summary>
public class TimeTrialConfig : MonoBehaviour {

	void Start () {
		RaceUI.instance.BlockingImage.SetActive (false);
		RaceManager.instance.StartRace ();
	}
}
