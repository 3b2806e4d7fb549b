/*
 * Builds the race scene object by object. Small helpers make named, optionally parented and tagged
 * objects, inactive prefabs, labels, hidden panels and named clips, and Build wires them into the
 * components of src/. Build makes each thing before whatever refers to it: debris and explosions
 * before the projectiles, projectiles before the cars and turret that fire them, and cars and
 * pointers before RaceManager. Prefabs are handed over as references for the scripts to copy.
 * Other code looks up several of these objects by name or tag, so names such as "Canvas",
 * "HealthBar", "Grenade" and "Nails" must stay as they are.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The race scene built in code, as the game's scene file would hold it. Prefabs are inactive
/// objects, which the engine keeps out of the scene; their copies are live.
/// </summary>
public static class RaceScene {

	/// <summary>
	/// The tag defaults to "Untagged"; with no parent, the object sits at the root.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged"){
		GameObject obj = new GameObject (name) { tag = tag };
		if (parent) {
			obj.transform.parent = parent.transform;
		}
		return obj;
	}

	static GameObject Prefab(string name, string tag = "Untagged"){
		GameObject prefab = Obj (name, null, tag);
		// Being inactive, the prefab is never started or updated by Engine.Frame, while
		// Engine.Clone makes each of its copies active.
		prefab.SetActive (false);
		return prefab;
	}

	static Text Label(string name, GameObject parent){
		return Obj (name, parent).AddComponent<Text> ();
	}

	static GameObject Panel(string name, GameObject parent){
		GameObject panel = Obj (name, parent);
		// Starts hidden. RaceUI.HandlePanelActivation later shows the pause and end panels; Build
		// also uses this helper for any child that must start inactive, such as the levels and
		// Truck2, Taxi2 and Bus2.
		panel.SetActive (false);
		return panel;
	}

	static AudioClip Clip(string name){
		// SoundManager.PlaySound picks a clip by matching this name.
		return new AudioClip { name = name };
	}

	static GameObject Debris(string name){
		// For example, Debris ("Gt90") makes "Gt90 Debris", whose copy Program looks for as "Gt90
		// Debris(Clone)".
		GameObject debris = Prefab (name + " Debris");
		debris.AddComponent<Rigidbody> ();
		return debris;
	}

	static GameObject Explosion(string name){
		GameObject explosion = Prefab (name);
		explosion.AddComponent<ParticleEmitter> ();
		return explosion;
	}

	public static void Build(){
		// The index order Agera, Gt90, Gt500, Supra is relied on below, where each handler's mesh
		// fields take debris[0] to debris[3].
		GameObject[] debris = { Debris ("Agera"), Debris ("Gt90"), Debris ("Gt500"), Debris ("Supra") };
		GameObject rocketExplosion = Explosion ("RocketExplosion");
		GameObject bulletExplosion = Explosion ("BulletExplosion");

		GameObject canvas = Obj ("Canvas");
		// This source becomes GrenadeBlastScript.audiosource further down.
		AudioSource canvasSound = Obj ("Sound", canvas).AddComponent<AudioSource> ();
		// HealthScript finds a child named "HealthBar" under "Canvas", so both names and this
		// parenting must stay.
		Obj ("HealthBar", canvas).AddComponent<Image> ();
		RaceUI ui = canvas.AddComponent<RaceUI> ();
		ui.countdown = Label ("Countdown", canvas);
		ui.RaceCompletion = Label ("RaceCompletion", canvas);
		ui.rewardText = Label ("Reward", canvas);
		ui.raceInfo = Label ("RaceInfo", canvas);
		ui.BlockingImage = Obj ("BlockingImage", canvas);
		ui.MobileGUI = Obj ("MobileGUI", canvas);
		// Program finds these two buttons by name and passes them to RaceManager's button
		// handlers.
		Obj ("GrenadeButton", ui.MobileGUI);
		Obj ("NailsButton", ui.MobileGUI);
		ui.RateUsDialogue = Panel ("RateUsDialogue", canvas);
		ui.PausePanel = Panel ("PausePanel", canvas);
		ui.RaceEndPanel = Panel ("RaceEndPanel", canvas);

		Obj ("RankManager").AddComponent<RankManager> ();
		SoundManager sound = Obj ("SoundManager").AddComponent<SoundManager> ();
		// SoundManager plays through this source on its own object.
		sound.audioSource = sound.gameObject.AddComponent<AudioSource> ();
		sound.sounds = new[] { Clip ("countdown"), Clip ("start") };

		// Projectiles: the player's bullet and rocket, and the rocket that turrets fire.
		GameObject bullet = Prefab ("Bullet", "bullet");
		GameObject rocket = Prefab ("Rocket", "rocket");
		// Bullet and rocket get the same hit handler, debris and explosions; they differ only in
		// name and tag.
		foreach (GameObject projectile in new[] { bullet, rocket }) {
			projectile.AddComponent<Rigidbody> ();
			BulletFireHandler hit = projectile.AddComponent<BulletFireHandler> ();
			hit.CarAgeraMesh = debris[0];
			hit.CarGt90Mesh = debris[1];
			hit.CarGt500Mesh = debris[2];
			hit.CarSupraMesh = debris[3];
			hit.rocketExplosion = rocketExplosion;
			hit.bulletExplosion = bulletExplosion;
			hit.carBlastclip = Clip ("carBlast");
		}
		// This one prefab is shared by every opponent's EnemyFireScript and by the turret on
		// FiringCar.
		GameObject enemyRocket = Prefab ("EnemyRocket", "rocket");
		enemyRocket.AddComponent<Rigidbody> ();
		EnemyFireHandler enemyHit = enemyRocket.AddComponent<EnemyFireHandler> ();
		enemyHit.rocketExplosion = rocketExplosion;
		enemyHit.carBlastSound = Clip ("carBlast");

		// Cars
		GameObject player = Prefab ("PlayerCar", "Player");
		player.AddComponent<Car_Controller> ();
		player.AddComponent<Statistics> ();
		player.AddComponent<HealthScript> ();
		player.AddComponent<CarName> ().NameOfCar = "Car Supra";
		// Stays disabled until Statistics.AIMode enables it and hands the car to the AI.
		player.AddComponent<OpponentControl> ().enabled = false;
		player.AddComponent<GhostVehicle> ();
		player.AddComponent<Rigidbody> ();
		player.AddComponent<AudioSource> ();
		player.AddComponent<RocketCountScript> ();
		Obj ("Body", player).AddComponent<MeshRenderer> ();
		// Local (0, 1, 2) puts the muzzle 1 up and 2 ahead of the car's origin; the rocket point
		// sits at the same spot.
		Obj ("BulletShootingPoint", player).transform.localPosition = new Vector3 (0, 1, 2);
		Obj ("MuzzleFlash", player).AddComponent<MeshRenderer> ().enabled = false;
		Obj ("RocketShootingPoint", player).transform.localPosition = new Vector3 (0, 1, 2);

		List<GameObject> opponents = new List<GameObject> ();
		// Three opponents; each name doubles as NameOfCar, which Program prints.
		foreach (string carName in new[] { "Car Agera Opponent", "Car Gt90 Opponent", "Car gt500 Opponent" }) {
			GameObject car = Prefab (carName, "Opponent");
			car.AddComponent<Car_Controller> ();
			car.AddComponent<Statistics> ();
			car.AddComponent<OpponentControl> ();
			car.AddComponent<Rigidbody> ();
			car.AddComponent<CarName> ().NameOfCar = carName;
			car.AddComponent<EnemyFireScript> ().rocket = enemyRocket;
			Obj ("shootingPoint", car).transform.localPosition = new Vector3 (0, 1, 2);
			// The Body child holds the car's Collider, which Program passes to the grenade and
			// nails triggers.
			Obj ("Body", car).AddComponent<Collider> ();
			opponents.Add (car);
		}

		// Pointers and name label
		GameObject playerPointer = Prefab ("PlayerPointer");
		playerPointer.AddComponent<RacerPointer> ();
		GameObject opponentPointer = Prefab ("OpponentPointer");
		opponentPointer.AddComponent<RacerPointer> ();
		GameObject racerName = Prefab ("RacerName");
		racerName.AddComponent<Text> ();
		racerName.AddComponent<RacerName> ();

		RaceManager race = Obj ("RaceManager").AddComponent<RaceManager> ();
		race.pathContainer = Obj ("Path").transform;
		// Nodes at the corners of a 200 by 300 rectangle, listed in order around it.
		foreach (Vector3 node in new[] { new Vector3 (0, 0, 0), new Vector3 (0, 0, 300), new Vector3 (200, 0, 300), new Vector3 (200, 0, 0) }) {
			Obj ("Node", race.pathContainer.gameObject).transform.position = node;
		}
		race.spawnpointContainer = Obj ("Spawnpoints").transform;
		for (int i = 0; i < 4; i++) {
			// i % 2 * 6 alternates x between 0 and 6, and z drops 8 per place: (0,0,0), (6,0,-8),
			// (0,0,-16), (6,0,-24). This gives a two-wide staggered grid of four places.
			Obj ("Spawnpoint " + (i + 1), race.spawnpointContainer.gameObject).transform.position = new Vector3 (i % 2 * 6, 0, -8 * i);
		}
		race.startPoint = Obj ("StartPoint").transform;
		// Placed 20 ahead of the first spawnpoint.
		race.startPoint.position = new Vector3 (0, 0, 20);
		// Three reward entries. An unlock left out stays string.Empty, so RaceUI.SetRewardText
		// adds no unlock line for it.
		race.raceRewards = new List<RaceRewards> {
			new RaceRewards { currency = 1000, carUnlock = "Car Supra" },
			new RaceRewards { currency = 500 },
			new RaceRewards { currency = 250 }
		};
		race.playerCar = player;
		race.opponentCars = opponents;
		race.playerPointer = playerPointer;
		race.opponentPointer = opponentPointer;
		race.racerName = racerName;

		// Intro cameras
		GameObject cam1 = Obj ("PlayerCamera");
		cam1.AddComponent<Camera> ();
		cam1.AddComponent<PlayerCamera> ();
		GameObject cam2 = Obj ("IntroCamera");
		cam2.AddComponent<Camera> ();
		GameObject cam3 = Obj ("TopCamera");
		cam3.AddComponent<Camera> ();
		// The intro animation on IntroCamera is given all three cameras.
		AnimateCamera1 intro = cam2.AddComponent<AnimateCamera1> ();
		intro.cam1 = cam1.GetComponent<Camera> ();
		intro.cam2 = cam2.GetComponent<Camera> ();
		intro.cam3 = cam3.GetComponent<Camera> ();
		intro.toFollow = Obj ("IntroTarget");
		intro.CanvasCamera = Obj ("CanvasCamera");

		// Levels and their traffic
		GameObject traffic = Obj ("Traffic");
		GameObject firingTraffic = Obj ("FiringTraffic");
		GameObject simpleTraffic = Obj ("SimpleTraffic");
		// Truck and Bus start active under Traffic, while Truck2, Taxi2 and Bus2 are created
		// hidden through Panel.
		GameObject truck = Obj ("Truck", traffic);
		GameObject bus = Obj ("Bus", traffic);
		GameObject truck2 = Panel ("Truck2", traffic);
		GameObject taxi2 = Panel ("Taxi2", traffic);
		GameObject bus2 = Panel ("Bus2", traffic);
		GameObject firingCar = Obj ("FiringCar", firingTraffic);
		TrafficFireScript turret = firingCar.AddComponent<TrafficFireScript> ();
		turret.shootingPoint = Obj ("shootingPoint", firingCar).transform;
		turret.rocket = enemyRocket;

		LevelManager levels = Obj ("LevelManager").AddComponent<LevelManager> ();
		// Each level is a hidden child of LevelManager holding its own script. Levels share
		// traffic objects; for example, Level 2 and Level 4 both take Truck and Bus.
		levels.Level1 = Panel ("Level1", levels.gameObject);
		LevelOneScript one = levels.Level1.AddComponent<LevelOneScript> ();
		one.Traffic = traffic;
		one.FiringTraffic = firingTraffic;
		levels.Level2 = Panel ("Level2", levels.gameObject);
		LevelTwoScript two = levels.Level2.AddComponent<LevelTwoScript> ();
		two.Truck = truck;
		two.Bus = bus;
		two.FiringTraffic = firingTraffic;
		levels.Level3 = Panel ("Level3", levels.gameObject);
		LevelThreeScript three = levels.Level3.AddComponent<LevelThreeScript> ();
		three.Truck2 = truck2;
		three.taxi2 = taxi2;
		three.Bus2 = bus2;
		three.FiringTraffic = firingTraffic;
		levels.Level4 = Panel ("Level4", levels.gameObject);
		LevelFourScript four = levels.Level4.AddComponent<LevelFourScript> ();
		four.Truck = truck;
		four.Bus = bus;
		four.SimpleTraffic = simpleTraffic;
		levels.Level5 = Panel ("Level5", levels.gameObject);
		LevelFiveScript five = levels.Level5.AddComponent<LevelFiveScript> ();
		five.Truck2 = truck2;
		five.taxi2 = taxi2;
		five.Bus2 = bus2;
		five.SimpleTraffic = simpleTraffic;

		// Weapons, worked by the buttons of the mobile GUI
		GameObject weapons = Obj ("Weapons");
		// One AudioSource serves as FireSound for both the gun and the launcher.
		AudioSource fireSound = weapons.AddComponent<AudioSource> ();
		BulletFireScript gun = weapons.AddComponent<BulletFireScript> ();
		gun.FireSound = fireSound;
		gun.BulletSound = Clip ("bullet");
		gun.bullet = bullet;
		RocketFireScirpt launcher = weapons.AddComponent<RocketFireScirpt> ();
		launcher.FireSound = fireSound;
		launcher.rocketSound = Clip ("rocket");
		launcher.rocket = rocket;
		// The launcher starts with an empty opponents array.
		launcher.opponents = new GameObject[0];
		// Grenade and Nails are plain active objects, which Program finds by name.
		GameObject grenade = Obj ("Grenade");
		GrenadeHandler grenadeHit = grenade.AddComponent<GrenadeHandler> ();
		GrenadeBlastScript blast = canvas.AddComponent<GrenadeBlastScript> ();
		blast.GrenadeBlastPoint = grenade;
		blast.Explosion = rocketExplosion;
		blast.audiosource = canvasSound;
		blast.carBlastSound = Clip ("carBlast");
		NailsHandler nailsHit = Obj ("Nails").AddComponent<NailsHandler> ();
		// Chained assignments give the grenade and nails handlers the same debris prefabs, in the
		// index order set at the top.
		grenadeHit.CarAgeraMesh = nailsHit.CarAgeraMesh = debris[0];
		grenadeHit.CarGt90Mesh = nailsHit.CarGt90Mesh = debris[1];
		grenadeHit.CarGt500Mesh = nailsHit.CarGt500Mesh = debris[2];
		grenadeHit.CarSupraMesh = nailsHit.CarSupraMesh = debris[3];
	}
}
