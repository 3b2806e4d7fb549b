/*
 * Fires the player's machine-gun bullets while Fire has been called and StopFire has not. During
 * that time, every Update plays the fire sound, spawns a bullet at the player's
 * BulletShootingPoint moving at speed along its forward axis, and shows the muzzle flash.
 */
using UnityEngine;

public class BulletFireScript : MonoBehaviour {

	public AudioSource FireSound;
	public AudioClip BulletSound;
	private Transform bulletShootingPoint;
	public GameObject bullet;
	private Transform flash;
	private bool buttonPressed;
	public float speed = 250f;

	void Start()
	{
		buttonPressed = false;
	}

	void Update()
	{

		// Both points are looked up on the Player-tagged car each frame until found, since the car
		// may appear after this script starts.
		if (!bulletShootingPoint)
		{

			if(GameObject.FindGameObjectWithTag("Player"))
			{
				bulletShootingPoint = GameObject.FindGameObjectWithTag ("Player").transform.Find("BulletShootingPoint");
				flash = GameObject.FindGameObjectWithTag("Player").transform.FindChild ("MuzzleFlash");
			}

		}

		// One bullet is spawned per frame, so the fire rate follows the frame rate.
		if (buttonPressed)
		{
			// Fire sound
			FireSound.clip = BulletSound;
			FireSound.Play();

			GameObject clo_bullet = Instantiate(bullet,
				bulletShootingPoint.position,
				bulletShootingPoint.rotation) as GameObject;

			Rigidbody rb = clo_bullet.GetComponent<Rigidbody>();
			rb.velocity = bulletShootingPoint.TransformDirection(new Vector3(0, 0,speed));

			flash.GetComponent<MeshRenderer> ().enabled = true;
		}

		else if (flash)
		{
		
			flash.GetComponent<MeshRenderer> ().enabled = false;
		}
	}

	public void Fire()
	{
		buttonPressed = true;
	}
		
	public void StopFire()
	{
		buttonPressed = false;
	}
}
