using UnityEngine;

public class RacerPointer : MonoBehaviour {
	public Transform target;
	public float height = 25;
	private float wantedHeight;
	// Use this for initialization
	void Start () 
	{
		// Fixed once from the marker's own start y, e.g. 2 + 25 = 27, whatever the target's height
		// later.
		wantedHeight = transform.position.y + height;
        if (PlayerPrefs.GetInt("TrackIndex") == 1)
        {
            transform.localScale = new Vector3(30, transform.localScale.y, 30);
        }
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.position = new Vector3 (target.position.x, wantedHeight, target.position.z);
	}
}
