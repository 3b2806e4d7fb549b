/*
 * Implements a grenade that wrecks an opponent outright. throwGrenade moves this object to the
 * player car's position. When its trigger touches an object whose nearest parent Rigidbody carries
 * the Opponent tag, that car's health is set to zero and it is flagged destroyed. The car is then
 * hidden and replaced by the wreck model matching its CarName. Update caches the Player-tagged car
 * once.
 */
using System;
using UnityEngine;

public class GrenadeHandler : MonoBehaviour {

	public GameObject CarAgeraMesh;
	public GameObject CarGt90Mesh;
	public GameObject CarGt500Mesh;
	public GameObject CarSupraMesh;
	public GameObject Player;
	private bool playerFound = false;


	void Start () {
	
	}

	void Update () {
		// The search stops once the player car has been found.
		if(GameObject.FindGameObjectWithTag("Player") && !playerFound){
			
			Player = GameObject.FindGameObjectWithTag("Player");
			playerFound = true;
			
		}
	}

	void OnTriggerEnter(Collider other){

		Debug.Log("Collider:"+other.GetComponentInParent<Rigidbody>().gameObject.tag);
		
		// The tag is read from the object owning the nearest Rigidbody up the hierarchy, so
		// touching any child collider of a car counts as touching the car.
		if(other.GetComponentInParent<Rigidbody>().gameObject.tag == "Opponent") {

				// Health is set to zero instead of reduced, so one grenade destroys an opponent
				// whatever health it has left.
				other.GetComponentInParent<Car_Controller>().car_health = 0;
					
				other.GetComponentInParent<Statistics>().Destroyed = true;
				

				// The wreck takes the pose of the touched collider's transform, which may be a
				// child of the car and not its root.
				Transform tr = other.transform;
				GameObject collisionObj = other.GetComponentInParent<Rigidbody>().gameObject;
				CarName nameObj = collisionObj.GetComponent<CarName>();
				
				collisionObj.SetActive(false);
				
				
				
				if (nameObj.NameOfCar.CompareTo("Car Agera Opponent") == 0)
				{
					CarAgeraMesh = Instantiate (CarAgeraMesh,
					                            tr.position,
					                            tr.rotation) as GameObject;
					
					CarAgeraMesh.GetComponent<Rigidbody> ().AddForce (CarAgeraMesh.transform.up * 300000);
				}
				else if (nameObj.NameOfCar.CompareTo("Car Gt90 Opponent") == 0)
				{
					CarGt90Mesh = Instantiate (CarGt90Mesh,
					                           tr.position,
					                           tr.rotation) as GameObject;
					
					CarGt90Mesh.GetComponent<Rigidbody> ().AddForce (CarGt90Mesh.transform.up * 300000);
				}
				else if (nameObj.NameOfCar.CompareTo("Car gt500 Opponent") == 0)
				{
					CarGt500Mesh = Instantiate (CarGt500Mesh,
					                            tr.position,
					                            tr.rotation) as GameObject;
					
					CarGt500Mesh.GetComponent<Rigidbody> ().AddForce (CarGt500Mesh.transform.up * 300000);
				}
				else if (nameObj.NameOfCar.CompareTo("Car Supra Opponent") == 0)
				{
					CarSupraMesh = Instantiate (CarSupraMesh,
					                            tr.position,
					                            tr.rotation) as GameObject;
					
					CarSupraMesh.GetComponent<Rigidbody> ().AddForce (CarSupraMesh.transform.up * 300000);
				}
				
				
				
			

			
			// Only an opponent hit removes the grenade; other triggers leave it in place.
			Destroy(gameObject,0);
			
			
		}

	}

	public void throwGrenade(){
		
		// Calling this before the player is found only logs a message and leaves the grenade where
		// it is.
		if(Player){
			gameObject.transform.position = Player.transform.position;

		}
		else{
			Debug.Log("Player Not found!");
		}
	}

	}
