/*
 * When level three starts, activates the second truck, taxi and bus and deactivates the
 * FiringTraffic group.
 */
using UnityEngine;

public class LevelThreeScript : MonoBehaviour {

	public GameObject PoliceCar;
	public GameObject Bus;
	public GameObject Truck;
	public GameObject retroCar;
	public GameObject oldCar;
	public GameObject taxi;	

	public GameObject Truck2;
	public GameObject taxi2;
	public GameObject Bus2;
	
	public GameObject FiringTraffic;

	void Start () {
	

		Truck2.SetActive(true);
		taxi2.SetActive(true);
		Bus2.SetActive(true);
		
		FiringTraffic.SetActive(false);
		
		
	}

	void Update () {
	
	}
}
