/*
 * Exercises the race's weapons through whole scene frames. Each test builds the race scene through
 * the shared helper, runs a few frames, then fires a weapon or a prefab and checks the health,
 * explosions, debris and sounds that follow. Hits are simulated by sending OnCollisionEnter or
 * OnTriggerEnter straight to a spawned shot, so no physics contact is needed. Spawned objects are
 * counted by their "(Clone)" names through All, and since a frame is 1/20 s, Seconds(17.9f) runs
 * 358 frames, so each timing is checked to within a frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WeaponTests : SceneTest {

	/// <summary>
	/// Matches names exactly and scans every Transform the lookup returns, so "Bullet(Clone)"
	/// counts only spawned bullets; with no match it returns an empty array, which the Empty
	/// assertions rely on.
	/// </summary>
	static GameObject[] All(string name){
		return Object.FindObjectsOfType (typeof(Transform)).Where (t => t.name == name).Select (t => ((Transform)t).gameObject).ToArray ();
	}

	/// <summary>
	/// Reads car_health directly, so a hit's damage shows as soon as the sent message returns,
	/// without running a frame.
	/// </summary>
	static float Health(GameObject car){
		return car.GetComponent<Car_Controller> ().car_health;
	}

	// Racers in list order, the player last at (6, 0, -24); the opponents from the top of the list.
	static RaceManager StartedRace(){
		RaceManager race = Race ();
		race._aiSpawnType = RaceManager.AISpawnType.Order;
		Frames (2);
		return race;
	}

	/// <summary>
	/// Runs one frame after instantiating, before the test sends the shot a hit.
	/// </summary>
	static GameObject Fired(GameObject prefab){
		GameObject shot = (GameObject)Object.Instantiate (prefab);
		Frames (1);
		return shot;
	}

	[Fact]
	public void MachineGunFiresABulletEachFrameWhileHeld(){
		StartedRace ();
		BulletFireScript gun = Find ("Weapons").GetComponent<BulletFireScript> ();
		Transform point = Player.transform.Find ("BulletShootingPoint");
		MeshRenderer flash = Player.transform.Find ("MuzzleFlash").GetComponent<MeshRenderer> ();
		gun.Fire ();
		// Three frames with the gun held give three bullets, one per frame, each at the shooting
		// point and moving at 250 along its forward.
		Frames (3);
		GameObject[] bullets = All ("Bullet(Clone)");
		Assert.Equal (3, bullets.Length);
		Assert.All (bullets, b => Assert.Equal (point.position, b.transform.position));
		Assert.All (bullets, b => Assert.Equal (point.forward * 250, b.GetComponent<Rigidbody> ().velocity));
		Assert.Equal ("bullet", gun.FireSound.clip.name);
		Assert.True (gun.FireSound.isPlaying);
		Assert.True (flash.enabled);
		gun.StopFire ();
		Frames (1);
		Assert.False (flash.enabled);
		// After StopFire and a further frame the count is still three: no new bullets are fired,
		// and the earlier ones are still in the scene.
		Assert.Equal (3, All ("Bullet(Clone)").Length);
	}

	[Fact]
	public void PlayerShotsDamageAndWreckOpponents(){
		StartedRace ();
		GameObject rocket = Find ("Weapons").GetComponent<RocketFireScirpt> ().rocket;
		GameObject bullet = Find ("Weapons").GetComponent<BulletFireScript> ().bullet;
		GameObject agera = Opponents[0];
		Fired (bullet).SendMessage ("OnCollisionEnter", new Collision (agera));
		// A bullet takes 5 health (100 to 95) and a rocket takes 50 (95 to 45); the next rocket
		// takes the car past zero, wrecking it.
		Assert.Equal (95, Health (agera));
		Assert.NotEmpty (All ("BulletExplosion(Clone)"));
		Fired (rocket).SendMessage ("OnCollisionEnter", new Collision (agera));
		Assert.Equal (45, Health (agera));
		Assert.NotEmpty (All ("RocketExplosion(Clone)"));
		Assert.Empty (All ("Agera Debris(Clone)"));
		Fired (rocket).SendMessage ("OnCollisionEnter", new Collision (agera));
		Assert.True (agera.GetComponent<Statistics> ().Destroyed);
		Assert.False (agera.activeSelf);
		// The single debris clone must be moving upward.
		Assert.True (All ("Agera Debris(Clone)").Single ().GetComponent<Rigidbody> ().velocity.y > 0);
		AudioSource blast = Find ("Canvas").GetComponentInChildren<AudioSource> ();
		Assert.Equal ("carBlast", blast.clip.name);
		Assert.True (blast.isPlaying);
		// One frame later no rocket or bullet clones remain, so shots are gone after their hits.
		Frames (1);
		Assert.Empty (All ("Rocket(Clone)"));
		Assert.Empty (All ("Bullet(Clone)"));
	}

	[Fact]
	public void ShotsIntoSceneryExplodeAndShotsIntoThePlayerOrABulletAreIgnored(){
		StartedRace ();
		GameObject rocket = Fired (Find ("Weapons").GetComponent<RocketFireScirpt> ().rocket);
		// Hits on the player and on a bullet must be ignored: the rocket survives the frame, the
		// player keeps 100 health and nothing explodes.
		rocket.SendMessage ("OnCollisionEnter", new Collision (Player));
		rocket.SendMessage ("OnCollisionEnter", new Collision (Fired (Find ("Weapons").GetComponent<BulletFireScript> ().bullet)));
		Frames (1);
		Assert.True (rocket);
		Assert.Equal (100, Health (Player));
		Assert.Empty (All ("RocketExplosion(Clone)"));
		// A hit on scenery such as StartPoint destroys the rocket and leaves exactly one
		// explosion.
		rocket.SendMessage ("OnCollisionEnter", new Collision (Find ("StartPoint")));
		Frames (1);
		Assert.False (rocket);
		Assert.Single (All ("RocketExplosion(Clone)"));
	}

	[Fact]
	public void AWreckWithACarNameNoBranchKnowsLeavesNoDebris(){
		StartedRace ();
		GameObject car = Opponents[0];
		car.GetComponent<CarName> ().NameOfCar = "Car Unknown";
		// With 5 health, one bullet hit of 5 brings the car to zero and wrecks it.
		car.GetComponent<Car_Controller> ().car_health = 5;
		Fired (Find ("Weapons").GetComponent<BulletFireScript> ().bullet).SendMessage ("OnCollisionEnter", new Collision (car));
		Assert.True (car.GetComponent<Statistics> ().Destroyed);
		// Any Transform whose name contains "Debris" fails the test.
		Assert.Empty (Object.FindObjectsOfType (typeof(Transform)).Where (t => t.name.Contains ("Debris")));
	}

	[Fact]
	public void LauncherAimsAtTheFirstOpponentInRangeAndSpendsARocketAFire(){
		StartedRace ();
		RocketFireScirpt launcher = Find ("Weapons").GetComponent<RocketFireScirpt> ();
		RocketCountScript rockets = Player.GetComponent<RocketCountScript> ();
		// Turning the player to face +x makes its forward differ from the direction to the first
		// opponent, so an aimed shot can be told apart from a straight one.
		Player.transform.rotation = Quaternion.LookRotation (new Vector3 (1, 0, 0));
		launcher.Fire ();
		Rigidbody aimed = All ("Rocket(Clone)").Single ().GetComponent<Rigidbody> ();
		Vector3 toTarget = (Opponents[0].transform.position - Player.transform.Find ("RocketShootingPoint").position).normalized;
		Assert.True (Vector3.Distance (toTarget * 100, aimed.velocity) < 0.01f);
		// One rocket is spent per fire: 5 after the first fire and 4 after the second.
		Assert.Equal (5, rockets.rocketCount);
		// A range of 5 leaves no opponent in reach, so the next rocket flies along the player's
		// forward at 100.
		launcher.shootingRange = 5;
		Frames (1);
		launcher.Fire ();
		Assert.True (Vector3.Distance (Player.transform.forward * 100, All ("Rocket(Clone)").Last ().GetComponent<Rigidbody> ().velocity) < 0.01f);
		Assert.Equal (4, rockets.rocketCount);
		rockets.rocketCount = 0;
		// With no rockets left, Fire spawns nothing and the count stays at 0.
		launcher.Fire ();
		Assert.Equal (2, All ("Rocket(Clone)").Length);
		Assert.Equal (0, rockets.rocketCount);
	}

	[Fact]
	public void LauncherWaitsWithoutErrorForThePlayerCar(){
		// Builds a scene that has an opponent but no player, to check that the launcher's frame
		// logs no "ERROR" while it waits.
		new GameObject ("Car").tag = "Opponent";
		new GameObject ("Weapons").AddComponent<RocketFireScirpt> ().opponents = new GameObject[0];
		Frames (1);
		Assert.DoesNotContain ("ERROR", console.ToString ());
	}

	[Fact]
	public void OpponentTurretFiresAtThePlayerInRangeAfterItsDelays(){
		StartedRace ();
		// 358 frames (17.9 s) pass with no enemy rockets; four more (18.1 s) bring three, one from
		// each opponent turret, each heading at the player to within a dot product of 0.999.
		Seconds (17.9f);
		Assert.Empty (All ("EnemyRocket(Clone)"));
		Seconds (0.2f);
		GameObject[] shots = All ("EnemyRocket(Clone)");
		Assert.Equal (3, shots.Length);
		Assert.All (shots, s => Assert.True (Vector3.Dot (s.GetComponent<Rigidbody> ().velocity.normalized, (Player.transform.position - s.transform.position).normalized) > 0.999f));
	}

	[Fact]
	public void OpponentTurretHoldsFireOnceTheRaceIsCompletedOrOutOfRange(){
		RaceManager race = StartedRace ();
		// While the race is completed, no rocket is fired through 18.5 s; then a range of 5 keeps
		// all turrets quiet for 3 more seconds.
		race.raceCompleted = true;
		Seconds (18.5f);
		Assert.Empty (All ("EnemyRocket(Clone)"));
		race.raceCompleted = false;
		foreach (GameObject opponent in Opponents) {
			opponent.GetComponent<EnemyFireScript> ().shootingRange = 5;
		}
		Seconds (3);
		Assert.Empty (All ("EnemyRocket(Clone)"));
	}

	[Fact]
	public void TrafficTurretFiresAtThePlayerInRangeOnlyAfterTwentySeconds(){
		RaceManager race = Race (level: 4);
		// With the opponents cleared, only level 4's traffic turret can fire: none by 19.9 s,
		// exactly one by 20.4 s, moving faster than 99.
		race.opponentCars.Clear ();
		Seconds (19.9f);
		Assert.Empty (All ("EnemyRocket(Clone)"));
		Seconds (0.5f);
		Assert.Single (All ("EnemyRocket(Clone)"));
		Assert.All (All ("EnemyRocket(Clone)"), s => Assert.True (s.GetComponent<Rigidbody> ().velocity.magnitude > 99));
	}

	[Fact]
	public void TrafficTurretHoldsFireOutOfRange(){
		RaceManager race = Race (level: 4);
		race.opponentCars.Clear ();
		// At a range of 5 the traffic turret stays quiet for 25 seconds.
		Find ("FiringCar").GetComponent<TrafficFireScript> ().shootingRange = 5;
		Seconds (25);
		Assert.Empty (All ("EnemyRocket(Clone)"));
	}

	[Fact]
	public void EnemyRocketHitsTheShieldOrTheCarAndLeavesOpponentsAlone(){
		StartedRace ();
		GameObject prefab = Opponents[0].GetComponent<EnemyFireScript> ().rocket;
		Car_Controller car = Player.GetComponent<Car_Controller> ();
		GameObject rocket = Fired (prefab);
		// An enemy rocket hitting an opponent is ignored: the rocket survives the frame and the
		// opponent keeps 100 health.
		rocket.SendMessage ("OnCollisionEnter", new Collision (Opponents[0]));
		Frames (1);
		Assert.True (rocket);
		Assert.Equal (100, Health (Opponents[0]));
		Player.GetComponent<HealthScript> ().ShieldIsOn = true;
		rocket.SendMessage ("OnCollisionEnter", new Collision (Player));
		// With the shield on, the hit leaves shield_health at 80, leaves car_health at 100 and
		// makes no explosion.
		Assert.Equal (80, car.shield_health);
		Assert.Equal (100, car.car_health);
		Assert.Empty (All ("RocketExplosion(Clone)"));
		Player.GetComponent<HealthScript> ().ShieldIsOn = false;
		Fired (prefab).SendMessage ("OnCollisionEnter", new Collision (Player));
		Assert.Equal (80, car.car_health);
		// With the shield off, a new rocket takes the car from 100 to 80, and the health bar fills
		// to 80/100 = 0.8.
		Assert.Equal (0.8f, Find ("HealthBar").GetComponent<Image> ().fillAmount, 3);
		Assert.Single (All ("RocketExplosion(Clone)"));
	}

	[Fact]
	public void GrenadeBlastsAfterTheClickAndWrecksTheFirstOpponentIn(){
		RaceManager race = StartedRace ();
		GameObject grenade = Find ("Grenade");
		GameObject button = Find ("GrenadeButton");
		grenade.GetComponent<GrenadeHandler> ().throwGrenade ();
		// Throwing puts the grenade at the player's position; after the blast click, the grenade
		// button is hidden.
		Assert.Equal (Player.transform.position, grenade.transform.position);
		Find ("Canvas").GetComponent<GrenadeBlastScript> ().OnClickGrenadeBlast ();
		race.onGrenadeButtonClick (button);
		Assert.False (button.activeSelf);
		// 28 frames (1.4 s) pass without an explosion; by 32 frames (1.6 s) one appears at the
		// grenade's position.
		Seconds (1.4f);
		Assert.Empty (All ("RocketExplosion(Clone)"));
		Seconds (0.2f);
		Assert.Equal (grenade.transform.position, All ("RocketExplosion(Clone)").Single ().transform.position);
		Assert.Equal ("carBlast", Find ("Canvas").GetComponentInChildren<AudioSource> ().clip.name);
		GameObject gt90 = Opponents[1];
		// An opponent entering the grenade's trigger drops to 0 health and is wrecked, and after a
		// frame the grenade itself is gone.
		grenade.SendMessage ("OnTriggerEnter", gt90.GetComponentInChildren<Collider> ());
		Frames (1);
		Assert.Equal (0, Health (gt90));
		Assert.True (gt90.GetComponent<Statistics> ().Destroyed);
		Assert.False (gt90.activeSelf);
		Assert.Single (All ("Gt90 Debris(Clone)"));
		Assert.False (grenade);
	}

	[Fact]
	public void NailsCostFiftyAnEntryAndStayInPlace(){
		RaceManager race = StartedRace ();
		GameObject nails = Find ("Nails");
		GameObject button = Find ("NailsButton");
		nails.GetComponent<NailsHandler> ().throwNails ();
		race.onNailsButtonClick (button);
		Assert.Equal (Player.transform.position, nails.transform.position);
		Assert.False (button.activeSelf);
		GameObject gt500 = Opponents[2];
		nails.SendMessage ("OnTriggerEnter", gt500.GetComponentInChildren<Collider> ());
		// Each entry costs 50 health, so the first entry leaves the car at 50 and still active,
		// and the second wrecks it; the nails remain afterwards.
		Assert.Equal (50, Health (gt500));
		Assert.True (gt500.activeSelf);
		nails.SendMessage ("OnTriggerEnter", gt500.GetComponentInChildren<Collider> ());
		Frames (1);
		Assert.True (gt500.GetComponent<Statistics> ().Destroyed);
		Assert.False (gt500.activeSelf);
		Assert.Single (All ("Gt500 Debris(Clone)"));
		Assert.True (nails);
	}

	[Fact]
	public void ClickFireShootsOneBulletAndFlashesForAFifthOfASecond(){
		GameObject bullet = new GameObject ("Bullet");
		bullet.AddComponent<Rigidbody> ();
		// Starts a bare, inactive bullet and flash so only OnClickBulletFire acts on them.
		bullet.SetActive (false);
		GameObject gun = new GameObject ("Gun");
		gun.transform.position = new Vector3 (1, 2, 3);
		gun.transform.rotation = Quaternion.LookRotation (new Vector3 (1, 0, 0));
		OnClickBulletFire click = gun.AddComponent<OnClickBulletFire> ();
		click.bullet = bullet;
		click.flash = new GameObject ("Flash");
		click.flash.SetActive (false);
		click.BulletFiringEvent ();
		GameObject shot = All ("Bullet(Clone)").Single ();
		Assert.Equal (gun.transform.position, shot.transform.position);
		// The gun faces +x, so the bullet moves at 250 along x.
		Assert.True (Vector3.Distance (new Vector3 (250, 0, 0), shot.GetComponent<Rigidbody> ().velocity) < 0.01f);
		Assert.True (click.flash.activeSelf);
		// The flash is still shown after 3 frames (0.15 s) but gone after 5 (0.25 s), so it lasts
		// between those times.
		Seconds (0.15f);
		Assert.True (click.flash.activeSelf);
		Seconds (0.1f);
		Assert.False (click.flash.activeSelf);
	}
}
