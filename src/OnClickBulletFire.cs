/*
 * Each BulletFiringEvent call fires one bullet from this object's position along its forward axis
 * at speed and shows the flash object for 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class OnClickBulletFire : MonoBehaviour {

	public GameObject bullet;
	public GameObject flash;
	public float speed = 250f;
	
	IEnumerator routine(){
		flash.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		flash.SetActive(false);
	}

	void Start () {
	
	}


	void Update () {
	
	}

	public void BulletFiringEvent(){

		GameObject clo_bullet = Instantiate(bullet,
			transform.position,
			transform.rotation) as GameObject;
		
		Rigidbody rb = clo_bullet.GetComponent<Rigidbody>();
		rb.velocity = transform.TransformDirection(new Vector3(0, 0,speed));
		StartCoroutine(routine());
	}

}
