/*
 * Drives one scripted race from start to finish. It sets the menu's PlayerPrefs, builds the scene
 * with RaceScene.Build, and then alternates runs of frames through Engine.Frame with events
 * delivered by hand: weapon calls, button clicks, collisions and triggers sent by SendMessage, and
 * key presses. After each event it logs what changed. Run is the only clock, so each later step
 * depends on the time already spent. Cars and projectiles exist only as inactive prefabs until
 * copied, so spawned ones are found by tag or by their "(Clone)" names.
 */
using UnityEngine;

/// <summary>
/// The start: does the engine's part for the race scene. It builds the scene, runs frames and
/// delivers the button clicks, collisions and trigger entries that a player and the physics
/// engine would bring, printing what the UI shows. What happens comes from the scripts in src/.
/// </summary>
public static class Program {

	/// <summary>
	/// Starts as an empty countdown and an empty info text joined by " | ", so nothing is printed
	/// until one of the two texts first gets a value.
	/// </summary>
	static string shown = " | ";

	// Runs frames of 1/20 s and prints the countdown and race info whenever they change.
	static void Run(float seconds){
		// Frames are counted as seconds times 20; for example, Run (8) runs 160 frames and moves
		// Time.time on by 8 s while timeScale is 1.
		for (int i = 0; i < seconds * 20; i++) {
			Engine.Frame (0.05f);
			string now = RaceUI.instance.countdown.text + " | " + RaceUI.instance.raceInfo.text;
			if (now != shown) {
				Debug.Log ("[" + Time.time.ToString ("0.00") + " s] countdown | info: " + now);
				shown = now;
			}
		}
	}

	static void Step(string what){
		Debug.Log ("\n== " + what);
	}

	static GameObject Clone(string name){
		// Copies made by Engine.Clone carry the original name with "(Clone)" appended, so this
		// finds a spawned bullet, rocket or enemy rocket by its prefab's name.
		return GameObject.Find (name + "(Clone)");
	}

	public static void Main(){
		// As the menu leaves them
		PlayerPrefs.SetInt ("TrackIndex", 1);
		PlayerPrefs.SetInt ("LevelIndex", 1);
		PlayerPrefs.SetString ("PlayerName", "Player One");
		RaceScene.Build ();
		RaceManager race = RaceManager.instance;
		race._playerSpawnPosition = RaceManager.PlayerSpawnPosition.Selected;
		race._aiSpawnType = RaceManager.AISpawnType.Order;

		Step ("Intro and countdown");
		Run (8);
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		GameObject[] opponents = GameObject.FindGameObjectsWithTag ("Opponent");
		Debug.Log ("Race started: " + race.raceStarted + ", player controllable: " + player.GetComponent<Car_Controller> ().controllable);
		foreach (GameObject opponent in opponents) {
			Debug.Log ("Opponent " + opponent.name + " (" + opponent.GetComponent<CarName> ().NameOfCar + ") at " + opponent.transform.position);
		}

		Step ("Machine gun held for 3 frames; the first bullet hits " + opponents[0].name);
		BulletFireScript gun = Object.FindObjectOfType (typeof(BulletFireScript)) as BulletFireScript;
		gun.Fire ();
		Run (0.15f);
		gun.StopFire ();
		// This is the physics engine's part: the spawned bullet is told that it hit the first
		// opponent.
		Clone ("Bullet").SendMessage ("OnCollisionEnter", new Collision (opponents[0]));
		Run (0.05f);

		Step ("Rocket fired; it hits " + opponents[0].name);
		(Object.FindObjectOfType (typeof(RocketFireScirpt)) as RocketFireScirpt).Fire ();
		Debug.Log ("Rockets left: " + player.GetComponent<RocketCountScript> ().rocketCount);
		Clone ("Rocket").SendMessage ("OnCollisionEnter", new Collision (opponents[0]));
		Run (0.05f);

		Step ("Grenade button: the blast comes 1.5 s later; then " + opponents[1].name + " drives into the grenade");
		GameObject grenade = GameObject.Find ("Grenade");
		grenade.GetComponent<GrenadeHandler> ().throwGrenade ();
		GameObject.Find ("Canvas").GetComponent<GrenadeBlastScript> ().OnClickGrenadeBlast ();
		race.onGrenadeButtonClick (GameObject.Find ("GrenadeButton"));
		Run (2);
		// RocketExplosion is the prefab that RaceScene gives GrenadeBlastScript as its Explosion,
		// so a copy of it shows that the blast went off.
		Debug.Log ("Blast: " + (GameObject.Find ("RocketExplosion(Clone)") ? "yes" : "no"));
		// GetComponentInChildren finds the Collider on the opponent's Body child, which is what a
		// trigger would receive.
		grenade.SendMessage ("OnTriggerEnter", opponents[1].GetComponentInChildren<Collider> ());
		Debug.Log (opponents[1].name + " wrecked: " + opponents[1].GetComponent<Statistics> ().Destroyed + ", debris: " + (GameObject.Find ("Gt90 Debris(Clone)") ? "thrown up" : "none"));

		Step ("Nails button; " + opponents[2].name + " drives over the nails twice");
		GameObject nails = GameObject.Find ("Nails");
		nails.GetComponent<NailsHandler> ().throwNails ();
		race.onNailsButtonClick (GameObject.Find ("NailsButton"));
		nails.SendMessage ("OnTriggerEnter", opponents[2].GetComponentInChildren<Collider> ());
		nails.SendMessage ("OnTriggerEnter", opponents[2].GetComponentInChildren<Collider> ());
		Debug.Log (opponents[2].name + " wrecked: " + opponents[2].GetComponent<Statistics> ().Destroyed);

		Step ("Opponent turret fires at the player, 18 s after the start");
		// Runs the frames left until about 19 s, however long the earlier steps took.
		Run (19 - Time.time);
		GameObject enemyRocket = Clone ("EnemyRocket");
		Debug.Log ("Enemy rocket fired: " + (enemyRocket ? "yes" : "no"));
		if (enemyRocket) {
			enemyRocket.SendMessage ("OnCollisionEnter", new Collision (player));
			Debug.Log ("Health bar: " + GameObject.Find ("HealthBar").GetComponent<UnityEngine.UI.Image> ().fillAmount);
		}

		Step ("Escape: pause");
		// A key pressed now is down only during the next frame, and the following Run supplies
		// that frame.
		Input.PressKey (KeyCode.Escape);
		Run (0.05f);
		Debug.Log ("Paused: " + race.racePaused + ", timeScale " + Time.timeScale + ", volume " + AudioListener.volume + ", pause panel shown: " + RaceUI.instance.PausePanel.activeSelf);
		Step ("Escape: resume");
		Input.PressKey (KeyCode.Escape);
		Run (0.05f);
		Debug.Log ("Paused: " + race.racePaused + ", timeScale " + Time.timeScale + ", volume " + AudioListener.volume);
	}
}
