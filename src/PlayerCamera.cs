using UnityEngine;

/// <summary>
/// Keeps the camera behind and above the "Player"-tagged car, looking at it.
/// </summary>
public class PlayerCamera : MonoBehaviour {

	public Transform target;
	public float distance = 10;
	public float height = 4;

	void LateUpdate () {
		if (!target) {
			if (GameObject.FindGameObjectWithTag("Player")) {
				target = GameObject.FindGameObjectWithTag("Player").transform;
			}
			return;
		}
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.LookAt (target);
	}
}
