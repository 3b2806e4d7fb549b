/*
 * Plays a scripted intro on this object's camera rig, picking distances and speeds by the
 * TrackIndex value in PlayerPrefs. Start caches the starting local positions and leaves cam2 as
 * the only rendering camera. Each LateUpdate then moves through three phases in order: it glides
 * this object forward along local z, then raises toFollow along local y while cam3 renders, then
 * hands rendering to cam1 with its PlayerCamera and the canvas.
 */
using UnityEngine;

public class AnimateCamera1 : MonoBehaviour {

	/// <summary>
	/// Cached local position that is written back to the transform each glide frame, so any other
	/// changes to this transform's position during the glide are overwritten.
	/// </summary>
	Vector3 wantedPosition;
	Vector3 toFollowPosition;
	public Camera cam1;
	public Camera cam2;
	public Camera cam3;
	public GameObject toFollow;
	public GameObject CanvasCamera;

	/// <summary>
	/// Start sets only glideStartZ1 and riseStartY1; the other start fields keep their initializer
	/// value of 1.
	/// </summary>
	private float glideStartZ3 = 1;
	private float riseStartY3 = 1;
	private float glideStartZ1 = 1;
	private float riseStartY1 = 1;
	private float glideStartZ2 = 1;
	private float riseStartY2 = 1;
	private float glideDistance3 = 1;
	private float riseHeight3 = 1;
	private float glideDistance1 = 1;
	private float riseHeight1 = 1;
	private float glideDistance2 = 1;
	private float riseHeight2 = 1;
	/// <summary>
	/// Ensures the final handover runs once; after it is cleared, frames where both limits are
	/// reached do nothing.
	/// </summary>
	private bool handoverPending = true;
	// Use this for initialization
	void Start () 
	{
		wantedPosition = transform.localPosition;
		glideStartZ1 = wantedPosition.z;

		toFollowPosition = toFollow.transform.localPosition;
		riseStartY1 = toFollowPosition.y;

		cam1.gameObject.GetComponent<Camera> ().enabled = false;
		cam1.gameObject.GetComponent<PlayerCamera> ().enabled = false;
		cam2.gameObject.GetComponent<Camera> ().enabled = true;
		cam3.gameObject.GetComponent<Camera> ().enabled = false;
		CanvasCamera.SetActive (false);
	}

	void LateUpdate () 
	{
		// TrackIndex is read every frame; any other value, including 0 for a missing key, leaves
		// the cameras as Start set them.
		if (PlayerPrefs.GetInt ("TrackIndex") == 1) 
		{
			glideDistance1 = 70;
			riseHeight1 = 9;
			// Steps are per frame and not scaled by Time.deltaTime, so the speed depends on frame
			// rate. For example, 70 / 0.9 ≈ 77.8, so the glide lasts 78 frames.
			if(wantedPosition.z < glideStartZ1 + glideDistance1)
			{
				wantedPosition.z += 0.9f;
				transform.localPosition = wantedPosition;
			}
			else if(toFollowPosition.y < riseStartY1 + riseHeight1)
			{
				// A 9-unit rise at 0.09 per frame takes about 100 frames, and the camera toggles
				// below repeat on each of them.
				toFollowPosition.y = toFollowPosition.y + 0.09f;
				toFollow.transform.localPosition = toFollowPosition;
				cam1.gameObject.GetComponent<Camera> ().enabled = false;
				cam1.gameObject.GetComponent<PlayerCamera> ().enabled = false;
				cam2.gameObject.GetComponent<Camera> ().enabled = false;
				cam3.gameObject.GetComponent<Camera> ().enabled = true;
			}
			else if(cam1 != null && cam2 != null && cam3 != null && handoverPending)
			{
				cam1.gameObject.GetComponent<Camera> ().enabled = true;
				cam1.gameObject.GetComponent<PlayerCamera> ().enabled = true;
				CanvasCamera.SetActive (true);
				cam2.gameObject.GetComponent<Camera> ().enabled = false;
				cam3.gameObject.GetComponent<Camera> ().enabled = false;
				handoverPending = false;
			}

		}
		else if (PlayerPrefs.GetInt ("TrackIndex") == 2) 
		{
			// Same phases as track 1, with an 80-unit glide at 1 per frame and a 10-unit rise at
			// 0.1.
			riseHeight2 = 10;
			glideDistance2 = 80;
			if(wantedPosition.z < glideStartZ2 + glideDistance2)
			{
				wantedPosition.z += 1f;
				transform.localPosition = wantedPosition;
			}
			else if(toFollowPosition.y < riseStartY2 + riseHeight2)
			{
				toFollowPosition.y = toFollowPosition.y + 0.1f;
				toFollow.transform.localPosition = toFollowPosition;
				cam1.gameObject.GetComponent<Camera> ().enabled = false;
				cam1.gameObject.GetComponent<PlayerCamera> ().enabled = false;
				cam2.gameObject.GetComponent<Camera> ().enabled = false;
				cam3.gameObject.GetComponent<Camera> ().enabled = true;
			}
			else if(cam1 != null && cam2 != null && cam3 != null && handoverPending)
			{
				cam1.gameObject.GetComponent<Camera> ().enabled = true;
				cam1.gameObject.GetComponent<PlayerCamera> ().enabled = true;
				CanvasCamera.SetActive (true);
				cam2.gameObject.GetComponent<Camera> ().enabled = false;
				cam3.gameObject.GetComponent<Camera> ().enabled = false;
				handoverPending = false;
			}
		}
		else if (PlayerPrefs.GetInt ("TrackIndex") == 3) 
		{
			// Track 3 uses a 70-unit glide at 1 per frame and a 10-unit rise at 0.1.
			riseHeight3 = 10;
			glideDistance3 = 70;
			if(wantedPosition.z < glideStartZ3 + glideDistance3)
			{
				wantedPosition.z += 1f;
				transform.localPosition = wantedPosition;
			}
			else if(toFollowPosition.y < riseStartY3 + riseHeight3)
			{
				toFollowPosition.y = toFollowPosition.y + 0.1f;
				toFollow.transform.localPosition = toFollowPosition;
				cam1.gameObject.GetComponent<Camera> ().enabled = false;
				cam1.gameObject.GetComponent<PlayerCamera> ().enabled = false;
				cam2.gameObject.GetComponent<Camera> ().enabled = false;
				cam3.gameObject.GetComponent<Camera> ().enabled = true;
			}
			else if(cam1 != null && cam2 != null && cam3 != null && handoverPending)
			{
				cam1.gameObject.GetComponent<Camera> ().enabled = true;
				cam1.gameObject.GetComponent<PlayerCamera> ().enabled = true;
				CanvasCamera.SetActive (true);
				cam2.gameObject.GetComponent<Camera> ().enabled = false;
				cam3.gameObject.GetComponent<Camera> ().enabled = false;
				handoverPending = false;
			}
		}
	}
}
