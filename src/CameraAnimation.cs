using UnityEngine;

public class CameraAnimation : MonoBehaviour {
	public Camera playerCamera;
	private float time;
	private bool switched;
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
		// rendering to playerCamera, once.
		if (Time.time > time + switchCameraTime && !switched) 
		{
			gameObject.GetComponent<Camera> ().enabled = false;
			playerCamera.gameObject.GetComponent<Camera> ().enabled = true;
			switched = true;
			print ("in the camera");
		}
	}
}
