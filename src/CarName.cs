/*
 * Holds the name that the hit handlers compare to pick the matching wreck model.
 */
using UnityEngine;

public class CarName : MonoBehaviour {
	
	public string NameOfCar = string.Empty;

	void Start() {
	}
	
	void Update () {

	}
}
