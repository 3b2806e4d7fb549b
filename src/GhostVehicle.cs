using UnityEngine;

/// <summary>
/// Records the player's run, or plays one back on the ghost copy that RaceManager makes.
/// </summary>
public class GhostVehicle : MonoBehaviour {

	public bool record = true;
	public bool play;
}
