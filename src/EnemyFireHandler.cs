/*
 * Resolves hits by opponent rockets on the player car. Damage goes to shield_health when
 * HealthScript reports the shield on, otherwise to car health and the health display. The rocket
 * then removes itself, and it lives at most three seconds.
 */
using System;
using UnityEngine;

public class EnemyFireHandler : MonoBehaviour {

	public GameObject Player;
	public GameObject rocketExplosion;
	public AudioSource audiosource;
	public AudioClip carBlastSound;
	public float HealthDecrement = 20f;

	void Start()
	{
		Destroy(gameObject, 3);
	}

	void Update(){
		if (!audiosource) {
			audiosource = GameObject.Find("Canvas").GetComponentInChildren<AudioSource> ();
		}
	}
	void OnCollisionEnter(Collision collision){

		// Opponent cars never trigger or remove their own rockets.
		if(collision.gameObject.tag != "Opponent")
		{

			if (collision.gameObject.tag == "Player" ) {
				if(collision.gameObject.GetComponentInParent<Car_Controller>().car_health > 0)
				{
					// With the shield on, only shield_health drops and no explosion is spawned.
					if(collision.gameObject.GetComponentInParent<HealthScript>().ShieldIsOn){
							collision.gameObject.GetComponentInParent<Car_Controller>().shield_health -= HealthDecrement;
							Debug.Log("Shield Health is: " +collision.gameObject.GetComponentInParent<Car_Controller>().shield_health);
					}
					else{
						collision.gameObject.GetComponentInParent<Car_Controller>().car_health -= HealthDecrement;
						// The display receives the damage as a fraction, so the default 20 becomes
						// 0.2.
						collision.gameObject.GetComponentInParent<HealthScript>().UpdateHealth(HealthDecrement/100);
						
						GameObject rm = Instantiate(rocketExplosion , transform.position , transform.rotation) as GameObject;
						Destroy(rm, 1);
					}

				}

					
             
				print(collision.gameObject.name+" has health: " + collision.gameObject.GetComponentInParent<Car_Controller>().car_health);

				
			}
			else if(tag.CompareTo("rocket")==0)
			{
				GameObject rm = Instantiate(rocketExplosion , transform.position , transform.rotation) as GameObject;
				Destroy(rm, 1);
			}
			
			Destroy(gameObject,0);
		}		
	}

}
