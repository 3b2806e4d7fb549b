using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Name label of a racer: kept over the target and showing its name.
/// </summary>
public class RacerName : MonoBehaviour {

	public Transform target;
	public float height = 5;

	void Update () {
		transform.position = new Vector3 (target.position.x, target.position.y + height, target.position.z);
		GetComponent<Text> ().text = target.name;
	}
}
