/*
 * Every frame, shows the car camera object only when this object is named CarSelection and hides
 * it for MainPanel or TrackSelection; any other name leaves it unchanged.
 */
using UnityEngine;

public class CarSelectionCamera : MonoBehaviour {

	public GameObject cameraCar;

	void Start () {
	
	}

	void Update () {
	
		if(gameObject.name.CompareTo("MainPanel") == 0)
		{
			cameraCar.SetActive(false);
		}
		else if(gameObject.name.CompareTo("CarSelection") == 0)
		{
			cameraCar.SetActive(true);
		}
		else if(gameObject.name.CompareTo("TrackSelection") == 0)
		{
			cameraCar.SetActive(false);
		}
	}
}
