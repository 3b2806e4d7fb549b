using UnityEngine;

/// <summary>
/// Keeps count of the racers still in the race.
/// </summary>
public class RankManager : MonoBehaviour {

	public static RankManager instance;
	public int currentRacers;

	void Awake(){
		instance = this;
	}

	public void RefreshRacerCount(){
		Statistics[] racers = FindObjectsOfType (typeof(Statistics)) as Statistics[];
		currentRacers = 0;
		foreach (Statistics racer in racers) {
			if (!racer.knockedOut) {
				currentRacers++;
			}
		}
	}
}
