/*
 * Implements nails that damage opponent cars. throwNails moves this object to the player car's
 * position. Each opponent collider entering its trigger costs that car 50 health; at zero or below
 * the car is flagged destroyed, hidden and replaced by the wreck model matching its CarName. The
 * nails object is not removed on a hit, so it can damage several cars or the same car again.
 * Update caches the Player-tagged car once.
 */
using System;
using UnityEngine;

public class NailsHandler : MonoBehaviour {

	public GameObject CarAgeraMesh;
	public GameObject CarGt90Mesh;
	public GameObject CarGt500Mesh;
	public GameObject CarSupraMesh;
	public GameObject Player;
	private bool playerFound = false;


	void Start () {
	
	}

	void Update () {
		if(GameObject.FindGameObjectWithTag("Player") && !playerFound){
			
			Player = GameObject.FindGameObjectWithTag("Player");
			playerFound = true;
			
		}
	}

	void OnTriggerEnter(Collider other){

		Debug.Log("Collider:"+other.GetComponentInParent<Rigidbody>().gameObject.tag);
		
		if(other.GetComponentInParent<Rigidbody>().gameObject.tag == "Opponent") {

			// Health may go below zero: a car at 60 drops to 10 on its first touch and to -40 on
			// its second, which triggers the wreck.
			other.GetComponentInParent<Car_Controller>().car_health -= 50;

			print(other.GetComponentInParent<Rigidbody>().gameObject.name+" has health: " + other.GetComponentInParent<Car_Controller>().car_health);
			
			
			if (other.GetComponentInParent<Car_Controller>().car_health <= 0f)
			{
					
				
				other.GetComponentInParent<Statistics>().Destroyed = true;
				

				Transform tr = other.transform;
				// The tag, deactivation and CarName all come from the object owning the nearest
				// Rigidbody, while the wreck's pose comes from the touched collider's transform.
				GameObject collisionObj = other.GetComponentInParent<Rigidbody>().gameObject;
				CarName nameObj = collisionObj.GetComponent<CarName>();
				
				collisionObj.SetActive(false);
				
				
				
				if (nameObj.NameOfCar.CompareTo("Car Agera Opponent") == 0)
				{
					GameObject debris = Instantiate (CarAgeraMesh,
					                            tr.position,
					                            tr.rotation) as GameObject;
					
					debris.GetComponent<Rigidbody> ().AddForce (debris.transform.up * 300000);
				}
				else if (nameObj.NameOfCar.CompareTo("Car Gt90 Opponent") == 0)
				{
					GameObject debris = Instantiate (CarGt90Mesh,
					                            tr.position,
					                            tr.rotation) as GameObject;
					
					debris.GetComponent<Rigidbody> ().AddForce (debris.transform.up * 300000);
				}
				else if (nameObj.NameOfCar.CompareTo("Car gt500 Opponent") == 0)
				{
					GameObject debris = Instantiate (CarGt500Mesh,
					                            tr.position,
					                            tr.rotation) as GameObject;
					
					debris.GetComponent<Rigidbody> ().AddForce (debris.transform.up * 300000);
				}
				else if (nameObj.NameOfCar.CompareTo("Car Supra Opponent") == 0)
				{
					GameObject debris = Instantiate (CarSupraMesh,
					                            tr.position,
					                            tr.rotation) as GameObject;
					
					debris.GetComponent<Rigidbody> ().AddForce (debris.transform.up * 300000);
				}
				
				
				
			}

			
			
		}

	}

	public void throwNails(){
		
		if(Player){
			gameObject.transform.position = Player.transform.position;

		}
		else{
			Debug.Log("Player Not found!");
		}
	}

	}
