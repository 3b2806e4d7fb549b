using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player car's shield switch and its health bar, an Image named "HealthBar" under "Canvas".
/// </summary>
public class HealthScript : MonoBehaviour {

	public bool ShieldIsOn;
	public Image healthBar;

	void Update () {
		if (!healthBar) {
			healthBar = GameObject.Find("Canvas").transform.Find("HealthBar").GetComponent<Image> ();
		}
	}

	// loss is a fraction of full health, e.g. 0.2 for 20 of 100.
	public void UpdateHealth(float loss){
		healthBar.fillAmount -= loss;
	}
}
