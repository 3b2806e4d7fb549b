using UnityEngine;

/// <summary>
/// Holds the Pointers array set in the Inspector; Start and Update do nothing.
/// </summary>
public class PointerScalar : MonoBehaviour {
	public GameObject[] Pointers;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
