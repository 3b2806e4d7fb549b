/*
 * When level one starts, turns off both the plain and the firing traffic groups.
 */
using UnityEngine;

public class LevelOneScript : MonoBehaviour {

	public GameObject Traffic;
	public GameObject FiringTraffic;

	void Start () {
	
		Traffic.SetActive(false);
		FiringTraffic.SetActive(false);
		

	}

	void Update () {
	
	}
}
