using UnityEngine;

/// <summary>
/// Health, shield and top speed of a car, read and changed by the weapon scripts and RaceManager.
/// The car itself is driven by the physics engine; controllable stays off until StartRace.
/// </summary>
public class Car_Controller : MonoBehaviour {

	public float car_health = 100;
	public float shield_health = 100;
	public bool controllable;
	public float topSpeed = 100;
}
