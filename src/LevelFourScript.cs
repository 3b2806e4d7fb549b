/*
 * When level four starts, deactivates the truck, the bus and the SimpleTraffic group, leaving
 * other traffic as placed in the scene.
 */
using UnityEngine;

public class LevelFourScript : MonoBehaviour {

	public GameObject SimpleTraffic;
	
	public GameObject PoliceCar;
	public GameObject Bus;
	public GameObject Truck;
	public GameObject retroCar;
	public GameObject oldCar;
	public GameObject taxi;		

	void Start () {
		

		
		Truck.SetActive(false);
		Bus.SetActive(false);
		
		SimpleTraffic.SetActive(false);
		
		
	}

	void Update () {
	
	}
}
