/*
 * Makes an opponent fire rockets at the player car. After startDelay seconds, a coroutine loop
 * wakes every shootingDelay seconds. It fires one rocket if the player is alive, within
 * shootingRange, this component is enabled and the race is not completed. Update finds the
 * Player-tagged car and the shootingPoint child.
 */
using UnityEngine;
using System.Collections;

public class EnemyFireScript : MonoBehaviour {

	public GameObject target;
	public Transform shootingPoint;
	public GameObject rocket;
	private float distance;
	public float speed = 100;
	public float shootingRange = 100;
	public float shootingDelay = 3;
	public float startDelay = 15;

	void Start(){
		StartCoroutine (StartDelay (startDelay));
	}
	 void Update()
	{
		 if (!target)
		{

			if(GameObject.FindGameObjectWithTag("Player"))
			{
				target = GameObject.FindGameObjectWithTag ("Player");
				shootingPoint = transform.FindChild ("shootingPoint");
			}
	
		}
	}

	IEnumerator StartDelay(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		StartCoroutine (ShootingDelay (shootingDelay));
	}

	/// <summary>
	/// It reschedules itself after every wait whether or not it fired, so the loop keeps running
	/// for the life of the object. The enabled check only skips a shot.
	/// </summary>
	IEnumerator ShootingDelay(float waitTime)
	{

		yield return new WaitForSeconds (waitTime);

		distance = Vector3.Distance (transform.position, target.transform.position);

		if (target.GetComponentInParent<Car_Controller>().car_health > 0 && enabled && distance < shootingRange && !RaceManager.instance.raceCompleted) {
			
			shootingPoint.transform.LookAt (target.transform);
			GameObject clone = Instantiate (rocket,
				                shootingPoint.position,
				                shootingPoint.rotation) as GameObject;

			Rigidbody rb = clone.GetComponent<Rigidbody> ();
			rb.velocity = shootingPoint.TransformDirection (new Vector3 (0, 0, speed));

		}

		StartCoroutine (ShootingDelay (shootingDelay));
	}

}
