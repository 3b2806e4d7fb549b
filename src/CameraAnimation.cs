using UnityEngine;

public class CameraAnimation : MonoBehaviour {
	public Camera playerCamera;
	private float time;
	private bool flag;
	public float switchCameraTime = 5;
	// Use this for initialization
	void Start () 
	{
		playerCamera.gameObject.GetComponent<Camera> ().enabled = false;
		time = Time.time;
		print ("In the start");
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		// Once switchCameraTime seconds have passed since Start, this object's camera hands
		// rendering to playerCamera. flag allows only one switch.
		if (Time.time > time + switchCameraTime && !flag) 
		{
			gameObject.GetComponent<Camera> ().enabled = false;
			playerCamera.gameObject.GetComponent<Camera> ().enabled = true;
			flag = true;
			print ("in the camera");
		}
	}
}
