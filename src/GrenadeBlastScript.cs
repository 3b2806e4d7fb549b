/*
 * Plays a grenade blast: OnClickGrenadeBlast waits 1.5 seconds, then spawns the explosion effect
 * at GrenadeBlastPoint, plays the blast sound and removes the effect after one second.
 */
using System.Collections;
using UnityEngine;


public class GrenadeBlastScript : MonoBehaviour {


	public GameObject GrenadeBlastPoint;
	public GameObject Explosion;
	public AudioSource audiosource;
	public AudioClip carBlastSound;


	void Start () {
		

	}


	void Update () {


	}

	IEnumerator WaitForBlast(float time){

		yield return new WaitForSeconds(time);

		
		GameObject blast = Instantiate(Explosion,
			GrenadeBlastPoint.transform.position,
			GrenadeBlastPoint.transform.rotation) as GameObject;

		audiosource.clip = carBlastSound;
		audiosource.Play();
		
		Destroy(blast, 1);
	}

	public void OnClickGrenadeBlast(){
		StartCoroutine(WaitForBlast(1.5f));
	}


}
