/*
 * Makes a traffic vehicle fire rockets at the player car. After a 20-second start delay, it fires
 * whenever the player is within shootingRange and three seconds have passed since the last shot.
 * Each shot aims shootingPoint at the player and launches a rocket.
 */
using UnityEngine;

public class TrafficFireScript : MonoBehaviour {

	public GameObject target;
	public Transform shootingPoint;
	public GameObject rocket;
	private float nextFireTime;
	private float distance;
	private float startDelay;
	public float speed = 100;
	public float shootingRange = 40;
	private float delay = 3f;


	void Start () {
		
		nextFireTime = Time.time + delay;
		startDelay = Time.time + 20;
	}
	
	void Update () {
		
		if (!target) {
			
			if(GameObject.FindGameObjectWithTag("Player")){
				target = GameObject.FindGameObjectWithTag ("Player");
			}
			
		} 
		
		if (target)
			distance = Vector3.Distance (transform.position, target.transform.position);

		
		// nextFireTime advances only when a shot is fired, so the first in-range frame after a
		// pause of three seconds or more fires at once.
		if (startDelay < Time.time && target && Time.time > nextFireTime && enabled && distance<shootingRange) {
			
			shootingPoint.transform.LookAt (target.transform);
			GameObject clone = Instantiate (rocket,
			                                shootingPoint.position,
			                                shootingPoint.rotation) as GameObject;
			
			Rigidbody rb = clone.GetComponent<Rigidbody> ();
			rb.velocity = shootingPoint.TransformDirection (new Vector3 (0, 0, speed));
			nextFireTime = Time.time + delay;
			
		}
	}
}
