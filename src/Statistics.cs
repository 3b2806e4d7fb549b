using UnityEngine;

/// <summary>
/// Race state of one racer: wrecked by a weapon, or knocked out of the race.
/// </summary>
public class Statistics : MonoBehaviour {

	public bool Destroyed;
	public bool knockedOut;

	// Hands the racer over to its OpponentControl, which drives it from now on.
	public void AIMode(){
		GetComponent<OpponentControl> ().enabled = true;
	}
}
