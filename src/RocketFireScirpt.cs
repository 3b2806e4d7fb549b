/*
 * Fires the player's rockets with simple targeting. Update finds the opponents plus the player's
 * RocketShootingPoint and rocket counter, then refreshes each opponent's distance to the player
 * every frame. Fire spends one rocket and aims at the first opponent in array order within
 * shootingRange, or fires straight ahead if none is in range.
 */
using UnityEngine;

public class RocketFireScirpt : MonoBehaviour {

	public AudioSource FireSound;
	public AudioClip rocketSound;
	public GameObject[] opponents;
	public GameObject rocket;
	public GameObject player;
	public float speed = 100;
	public float shootingRange = 50;
	private Transform rocketShootingPoint;
	private float[] distance;
	private RocketCountScript rcs;
	private int index;
	private bool targetFound;

	void Start()
	{
		targetFound = false;
	}

	void Update(){

		// Opponents are searched for only while the array is empty, so cars that appear after the
		// first non-empty search are not added.
		if(opponents.Length <= 0)
		{
			opponents = GameObject.FindGameObjectsWithTag("Opponent");
			distance = new float[opponents.Length];
		}

		if(!player)
		{
			if(GameObject.FindGameObjectWithTag("Player"))
			{
				player = GameObject.FindGameObjectWithTag("Player");
				rocketShootingPoint = GameObject.FindGameObjectWithTag ("Player").transform.Find("RocketShootingPoint");
				rcs = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<RocketCountScript>();
			}
		}

		if(opponents.Length > 0 && player)
		{
			for(int i=0; i < opponents.Length; i++){
				distance[i] = Vector3.Distance (player.transform.position, opponents[i].transform.position);
			}

		}

	}

	public void Fire()
	{
		if(rcs.rocketCount > 0) 
		{
			// This picks the first match in array order, not the nearest. With distances 45 and 10
			// and a range of 50, index 0 is chosen.
			for(int i=0; i < opponents.Length && !targetFound; i++){

				if(distance[i] < shootingRange)
				{
					index = i;
					targetFound = true;
				}

			}

			FireSound.clip = rocketSound;
			FireSound.Play();
		

			// The count drops and the sound plays even when no target is in range.
			rcs.rocketCount--;

			if(targetFound)
			{
				targetFound = false;
				rocketShootingPoint.transform.LookAt(opponents[index].transform);

				GameObject clon = Instantiate(rocket,
					rocketShootingPoint.position,
					rocketShootingPoint.rotation) as GameObject;
				
				Rigidbody rb = clon.GetComponent<Rigidbody>();
				rb.velocity = rocketShootingPoint.TransformDirection(new Vector3(0, 0,speed));

				// Resetting the aim makes untargeted shots go along the car's forward axis.
				rocketShootingPoint.localRotation = Quaternion.identity;
			}
			else{

				GameObject clon = Instantiate(rocket,
					rocketShootingPoint.position,
					rocketShootingPoint.rotation) as GameObject;
				
				Rigidbody rb = clon.GetComponent<Rigidbody>();
				rb.velocity = rocketShootingPoint.TransformDirection(new Vector3(0, 0,speed));
			}
		}
	}
}
