/*
 * Holds the player's remaining rocket count, which the rocket firing script lowers by one per
 * shot.
 */
using UnityEngine;

public class RocketCountScript : MonoBehaviour {
	public int rocketCount = 6;


	void Start () {
	
	}


	void Update () {
	
	}
}
