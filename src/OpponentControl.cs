using UnityEngine;

/// <summary>
/// AI driver of a car; cautionSpeed is how fast it takes the track's caution zones.
/// </summary>
public class OpponentControl : MonoBehaviour {

	public float cautionSpeed = 0.5f;
}
