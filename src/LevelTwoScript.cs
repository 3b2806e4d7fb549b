/*
 * When level two starts, deactivates the truck, the bus and the FiringTraffic group.
 */
using UnityEngine;

public class LevelTwoScript : MonoBehaviour {

	public GameObject FiringTraffic;
	
	public GameObject PoliceCar;
	public GameObject Bus;
	public GameObject Truck;
	public GameObject retroCar;
	public GameObject oldCar;
	public GameObject taxi;

	void Start () {
	
		
		Truck.SetActive(false);
		Bus.SetActive(false);
		
		FiringTraffic.SetActive(false);
		
		
	}

	void Update () {

	}
}
