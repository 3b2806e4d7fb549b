using UnityEngine;

/// <summary>
/// Intro sequence: move forward along local z, then raise toFollow while cam3 renders, then hand
/// control to cam1 once.
/// </summary>
public class AnimateCamera1 : MonoBehaviour {

	Vector3 wantedPosition;
	Vector3 toFollowPosition;
	public Camera cam1;
	public Camera cam2;
	public Camera cam3;
	public GameObject toFollow;
	public GameObject CanvasCamera;

	private float numberZ = 1;
	private float numberY = 1;
	private float numberZ3 = 1;
	private float numberY3 = 1;
	private float numberZ2 = 1;
	private float numberY2 = 1;
	private float numberZ1 = 1;
	private float numberY1 = 1;
	private float valueZ3 = 1;
	private float valueY3 = 1;
	private float valueZ2 = 1;
	private float valueY2 = 1;
	private float valueZ1 = 1;
	private float valueY1 = 1;
	private float valueZ = 1;
	private float valueY = 1;
	private bool flag = true;
	// Use this for initialization
	void Start () 
	{
		// Only the track 1 limits are measured from these start values.
		wantedPosition = transform.localPosition;
		numberZ2 = wantedPosition.z;

		toFollowPosition = toFollow.transform.localPosition;
		numberY2 = toFollowPosition.y;

		// Only cam2 renders during the intro. The player camera, its PlayerCamera script and the
		// overlay stay off until handover.
		cam1.gameObject.GetComponent<Camera> ().enabled = false;
		cam1.gameObject.GetComponent<PlayerCamera> ().enabled = false;
		cam2.gameObject.GetComponent<Camera> ().enabled = true;
		cam3.gameObject.GetComponent<Camera> ().enabled = false;
		CanvasCamera.SetActive (false);
	}

	void LateUpdate () 
	{
		// Steps are per frame with no deltaTime, so the duration depends on frame rate. Track 1
		// glides 70 / 0.9, about 78 frames, then rises 9 / 0.09 = 100 frames. A TrackIndex outside
		// 1–3, including an unset key (0), leaves cam2 on with no handover.
		if (PlayerPrefs.GetInt ("TrackIndex") == 1) 
		{
			valueZ2 = 70;
			valueY2 = 9;
			// Stops at the first value at or past the limit, so it can overshoot by less than one
			// step.
			if(wantedPosition.z < numberZ2 + valueZ2)
			{
				wantedPosition.z += 0.9f;
				transform.localPosition = wantedPosition;
			}
			else if(toFollowPosition.y < numberY2 + valueY2)
			{
				toFollowPosition.y = toFollowPosition.y + 0.09f;
				toFollow.transform.localPosition = toFollowPosition;
				cam1.gameObject.GetComponent<Camera> ().enabled = false;
				cam1.gameObject.GetComponent<PlayerCamera> ().enabled = false;
				cam2.gameObject.GetComponent<Camera> ().enabled = false;
				cam3.gameObject.GetComponent<Camera> ().enabled = true;
			}
			else if(cam1 != null && cam2 != null && cam3 != null && flag)
			{
				cam1.gameObject.GetComponent<Camera> ().enabled = true;
				cam1.gameObject.GetComponent<PlayerCamera> ().enabled = true;
				CanvasCamera.SetActive (true);
				cam2.gameObject.GetComponent<Camera> ().enabled = false;
				cam3.gameObject.GetComponent<Camera> ().enabled = false;
				flag = false;
			}

		}
		else if (PlayerPrefs.GetInt ("TrackIndex") == 2) 
		{
			valueY1 = 10;
			valueZ1 = 80;
			if(wantedPosition.z < numberZ1 + valueZ1)
			{
				wantedPosition.z += 1f;
				transform.localPosition = wantedPosition;
			}
			else if(toFollowPosition.y < numberY1 + valueY1)
			{
				toFollowPosition.y = toFollowPosition.y + 0.1f;
				toFollow.transform.localPosition = toFollowPosition;
				cam1.gameObject.GetComponent<Camera> ().enabled = false;
				cam1.gameObject.GetComponent<PlayerCamera> ().enabled = false;
				cam2.gameObject.GetComponent<Camera> ().enabled = false;
				cam3.gameObject.GetComponent<Camera> ().enabled = true;
			}
			else if(cam1 != null && cam2 != null && cam3 != null && flag)
			{
				cam1.gameObject.GetComponent<Camera> ().enabled = true;
				cam1.gameObject.GetComponent<PlayerCamera> ().enabled = true;
				CanvasCamera.SetActive (true);
				cam2.gameObject.GetComponent<Camera> ().enabled = false;
				cam3.gameObject.GetComponent<Camera> ().enabled = false;
				flag = false;
			}
		}
		else if (PlayerPrefs.GetInt ("TrackIndex") == 3) 
		{
			valueY3 = 10;
			valueZ3 = 70;
			if(wantedPosition.z < numberZ3 + valueZ3)
			{
				wantedPosition.z += 1f;
				transform.localPosition = wantedPosition;
			}
			else if(toFollowPosition.y < numberY3 + valueY3)
			{
				toFollowPosition.y = toFollowPosition.y + 0.1f;
				toFollow.transform.localPosition = toFollowPosition;
				cam1.gameObject.GetComponent<Camera> ().enabled = false;
				cam1.gameObject.GetComponent<PlayerCamera> ().enabled = false;
				cam2.gameObject.GetComponent<Camera> ().enabled = false;
				cam3.gameObject.GetComponent<Camera> ().enabled = true;
			}
			else if(cam1 != null && cam2 != null && cam3 != null && flag)
			{
				cam1.gameObject.GetComponent<Camera> ().enabled = true;
				cam1.gameObject.GetComponent<PlayerCamera> ().enabled = true;
				CanvasCamera.SetActive (true);
				cam2.gameObject.GetComponent<Camera> ().enabled = false;
				cam3.gameObject.GetComponent<Camera> ().enabled = false;
				flag = false;
			}
		}
	}
}
