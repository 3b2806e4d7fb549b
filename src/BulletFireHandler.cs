/*
 * Resolves hits by the player's bullet or rocket projectiles. On an opponent car it lowers
 * Car_Controller health, and once health reaches zero it plays a blast sound and swaps the car for
 * a wreck model; other surfaces only get an impact effect. Start limits each projectile's life to
 * three seconds. Update fetches a shared AudioSource from the Canvas object whenever it is
 * missing. OnCollisionEnter picks the damage and effect from this object's own tag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class BulletFireHandler : MonoBehaviour {

	public GameObject CarAgeraMesh;
	public GameObject CarGt90Mesh;
	public GameObject CarGt500Mesh;
	public GameObject CarSupraMesh;
	public GameObject rocketExplosion;
	public GameObject bulletExplosion;
	public AudioSource audiosource;
	public AudioClip carBlastclip;

	void Start()
	{
		// A projectile that hits nothing is removed after 3 seconds.
		Destroy(gameObject, 3);
	}
	void Update(){
		if (!audiosource) {
			audiosource = GameObject.Find("Canvas").GetComponentInChildren<AudioSource> ();
		}
	}
	void OnCollisionEnter(Collision collision){
	
		
		// Contacts with the player car or another bullet-tagged object are ignored, and they do
		// not remove the projectile.
		if(collision.gameObject.tag != "Player" && collision.gameObject.tag != "bullet"){

		if (collision.gameObject.tag == "Opponent" ) {
				
				// Damage applies only while health is above zero: a rocket takes 50 and a bullet
				// 5. A car at 100 would drop to 0 after two rockets or twenty bullets.
				if(collision.gameObject.GetComponentInParent<Car_Controller>().car_health > 0)
				{
					if(tag.CompareTo("rocket")==0)
						{
							collision.gameObject.GetComponentInParent<Car_Controller>().car_health -= 50;

							GameObject rm = Instantiate(rocketExplosion , transform.position , transform.rotation) as GameObject;
							Destroy(rm, 1);
						}
					else if(tag.CompareTo("bullet")==0)
					{
						collision.gameObject.GetComponentInParent<Car_Controller>().car_health -= 5;

						GameObject bm = Instantiate(bulletExplosion , transform.position , transform.rotation) as GameObject;
						Destroy(bm, 1);
					}
				}

				print(collision.gameObject.name+" has health: " + collision.gameObject.GetComponentInParent<Car_Controller>().car_health);


				// This runs after damage on every opponent hit, so the hit that drops health to
				// zero or below triggers the destruction below.
				if (collision.gameObject.GetComponentInParent<Car_Controller>().car_health <= 0f)
				{
					
						audiosource.clip = carBlastclip;
						audiosource.Play();

					// The opponent's Statistics is flagged destroyed before the car object is
					// hidden.
					collision.gameObject.GetComponentInParent<Statistics>().Destroyed = true;

						Transform tr = collision.transform;
					GameObject collisionObj = collision.gameObject;
					CarName nameObj = collisionObj.GetComponent<CarName>();

					// The live car is deactivated and replaced by a wreck model chosen by an
					// exact, case-sensitive comparison of its CarName; a name matching none of the
					// four spawns no wreck.
					collisionObj.SetActive(false);


						


					if (nameObj.NameOfCar.CompareTo("Car Agera Opponent") == 0)
						{
							CarAgeraMesh = Instantiate (CarAgeraMesh,
								tr.position,
								tr.rotation) as GameObject;

							// The wreck is pushed along its own up axis with a force of 300000.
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



				}

				}
				else if(tag.CompareTo("rocket")==0)
				{
					// A hit on a non-opponent surface only spawns the impact effect matching this
					// projectile's tag, and that effect is removed after one second.
					GameObject rm = Instantiate(rocketExplosion , transform.position , transform.rotation) as GameObject;
					Destroy(rm, 1);
				}
				else if(tag.CompareTo("bullet")==0)
				{
					GameObject bm = Instantiate(bulletExplosion , transform.position , transform.rotation) as GameObject;
					Destroy(bm, 1);
				}

			// Any contact that passes the first filter removes the projectile at once.
			Destroy(gameObject,0);


		}

	}

}
