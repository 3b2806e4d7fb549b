using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// Runs one race from setup to results. Other scripts reach it through the static instance, so only
/// one should exist per scene.
/// </summary>
public class RaceManager : MonoBehaviour {

	public static RaceManager instance;

	public int count = 0;

	public enum RaceType{
		Circuit,
		LapKnockout,
		TimeTrial,
		SpeedTrap,
		Checkpoints
		}
	public enum AISpawnType{
		Randomized,
		Order
		}
	public enum PlayerSpawnPosition{
		Randomized,
		Selected
		}

	public RaceType _raceType;
	public PlayerSpawnPosition _playerSpawnPosition;
	public AISpawnType _aiSpawnType;
	private int currentCountdownTime;
	// The total distance of the track form start to finish
	public float raceDistance;

	// Race preferences
	public string playerName = "You";
	public bool continueAfterFinish = true;
	public bool showRacerNames = true;
	public bool showRacerPointers = true;
	public bool showRaceInfoMessages = true;
	public bool enableGhostVehicle = true;

	public Transform pathContainer;
	public Transform spawnpointContainer;
	public Transform checkpointContainer;
	public Transform startPoint;

	public GameObject playerCar;
	public GameObject playerPointer;
	public GameObject opponentPointer;
	public GameObject racerName;
	public GameObject activeGhostCar;
	public List<GameObject> opponentCars = new List<GameObject>();
	public List<Transform> spawnpoints = new List<Transform>();
	public List<RaceRewards> raceRewards = new List<RaceRewards>();
	public List<string> opponentNamesList = new List<string>();

	public bool loadRacePreferences;
	public bool allowDuplicateRacers;
	bool startCountdown;
	bool countWinsForRating = true;
	public bool forceWrongwayRespawn;
	public bool raceStarted;
	public bool raceCompleted;
	public bool racePaused;
	public bool raceKO;

	// Number of laps needed to finish the race
	public int totalLaps = 1;
	// Number of racers needed to complete the race
	public int totalRacers = 4;
	public int playerStartRank = 4;
	// How long before the race starts
	public int countdownFrom = 3;
	// How long before the race countdown starts
	public float countdownDelay = 3;
	float countdownTimer = 1;

	public float initialCheckpointTime = 10;

	// Loading external race naming file
	public TextAsset opponentNames;
	public StringReader nameReader;

	/// <summary>
	/// The instance is set in Awake so that other scripts can use it in their Start. Preferences
	/// are loaded here so they are in place before Start calls InitializeRace.
	/// </summary>
	void Awake(){
		instance = this;

		if(loadRacePreferences && FindObjectOfType (typeof(DataLoader))){
			DataLoader dataLoader = FindObjectOfType (typeof(DataLoader))as DataLoader;

			// If there is a data loader present in the scene,
			// load race preferences
			dataLoader.LoadRacePreferences();
		}
	}

	void Start () {
		InitializeRace ();
	}

	void InitializeRace(){
		switch(_raceType){	
			case(RaceType.LapKnockout):
				if(totalRacers <2) 		totalRacers = 2; 

				// Laps follow the racer count here, so 4 racers gives 3 laps. This runs before
				// SpawnRacers caps totalRacers to the number of spawnpoints, so it uses the value
				// from before that cap.
				totalLaps = totalRacers-1;
				break;
			case(RaceType.TimeTrial):
				totalRacers = 1;
				break;
			case(RaceType.Checkpoints):
				totalLaps = 1;
				break;
		}
		// Nodes are oriented and raceDistance is summed before any car is spawned.
		ConfigureNodes();
		SpawnRacers ();

	}

	void SpawnRacers(){
		// Unity's implicit bool check treats a missing or destroyed object as false.
		if(playerCar == false)
		{
			Debug.LogError("Please add a player car!");
			return;
		}
		// Get all the spawnpoints in the spawnpoint container
		spawnpoints.Clear ();
		Transform[] spawns = spawnpointContainer.GetComponentsInChildren<Transform> ();
		foreach (Transform spawn in spawns) {
			if(spawn != spawnpointContainer){
				spawnpoints.Add(spawn);
			}
		}
		
		// CapValue caps racers to the spawnpoint count and turns a zero into 1. For example, 6
		// racers with 4 spawnpoints gives 4. The start rank is then capped to the racer count.
		totalRacers = CapValue(totalRacers,spawnpoints.Count);
		playerStartRank = CapValue(playerStartRank,totalRacers);

		// Determine if player should spawn random or in set position
		if(_playerSpawnPosition == PlayerSpawnPosition.Randomized){
			// The int overload of Random.Range excludes its maximum, so this picks a rank from 1
			// to totalRacers.
			playerStartRank = Random.Range(1, totalRacers + 1);
		}

		// If the amount of total racers for the race is less than the amount of cars
		// available, go ahead and randomize anyways
		if(totalRacers -1 > opponentCars.Count){
			_aiSpawnType = AISpawnType.Randomized;
			allowDuplicateRacers = true;
		}

		// Goes through the number of spawnpoints in the race and spawns a car based on certain conditions
		for(int i=0;i<totalRacers;i++){
			// Slot playerStartRank-1 is kept for the player. Every other slot gets an opponent
			// only while opponentCars is non-empty.
			if (spawnpoints[i] != spawnpoints[playerStartRank -1] && opponentCars.Count > 0) {
				// If there are enough opponent cars and the spawningSetting is 'Randomize', spawn
				if(_aiSpawnType == AISpawnType.Randomized){
					// If duplicate vehicles are allowed, then spawn a random opponent car
					// for every spot the player cat doesnt occupy
					if(allowDuplicateRacers){
						Instantiate(opponentCars[Random.Range(0,opponentCars.Count)],spawnpoints[i].position,spawnpoints[i].rotation);
					}
					
					// Spawn a random car from the list of opponent cars
					else{
						int index = Random.Range(0,opponentCars.Count);
						if(index > opponentCars.Count){
							index = opponentCars.Count - 1;
						}
						Instantiate(opponentCars[index],spawnpoints[i].position,spawnpoints[i].rotation);
						// The picked prefab is removed, so each car appears once in this race.
						opponentCars.RemoveAt(index);
					}
				}
				// Else, spawn opponents in order from top car in list.
				else if(_aiSpawnType == AISpawnType.Order){
					int index = 0;
					if(index > opponentCars.Count){
						index = opponentCars.Count - 1;
					}
					Instantiate(opponentCars[index],spawnpoints[i].position,spawnpoints[i].rotation);
					opponentCars.RemoveAt(index);
				}
			}

			// Spawn the player car at its own spawnpoint
			else if(spawnpoints[i] == spawnpoints[playerStartRank-1]){
				if(playerCar){
					if(_raceType != RaceType.TimeTrial)
						Instantiate(playerCar, spawnpoints[i].position, spawnpoints[i].rotation);
					else{
						// In a time trial the player starts at startPoint instead of at a grid
						// slot.
						GameObject player = (GameObject)Instantiate(playerCar,startPoint.position,startPoint.rotation);
						player.AddComponent<TimeTrialConfig>();
					}
					
				}
			}
		}
		
		// The racer count is refreshed only after every car has been instantiated.
		RankManager.instance.RefreshRacerCount();

		// After the race begins, set the name and pointers of each racer 
		StartCoroutine(Countdown(countdownDelay));
		SetRacerPreferences();
	}

	void SetRacerPreferences(){
		// Names are loaded only when the list is empty. Each opponent removes its name below, so
		// no two opponents share a name.
		if (opponentNamesList.Count <= 0) {
			LoadRacerNames ();
		}
		// A saved PlayerName overrides the inspector value.
		if (PlayerPrefs.HasKey ("PlayerName")) {
			playerName = PlayerPrefs.GetString ("PlayerName");
		}
		Statistics[] racers = FindObjectsOfType (typeof(Statistics))as Statistics[];
		for (int i = 0; i < racers.Length; i++) {
			if (racers[i].gameObject.tag == "Player") {
				racers[i].gameObject.name = playerName;
				if (showRacerPointers && playerPointer) {
					GameObject pointer = Instantiate (playerPointer) as GameObject;
					pointer.GetComponent<RacerPointer> ().target = racers[i].transform;
				}
			} else {
				if (opponentNamesList.Count > 0) {
					int random = Random.Range(0,opponentNamesList.Count);
					if(random > opponentNamesList.Count){
						random = opponentNamesList.Count - 1;
					}
					racers[i].gameObject.name = opponentNamesList[random];
					opponentNamesList.RemoveAt(random);
				}
				if (showRacerNames && racerName) {
					GameObject name = Instantiate (racerName) as GameObject;
					name.GetComponent<RacerName> ().target = racers[i].transform;
				}
				if (showRacerPointers && opponentPointer) {
					GameObject pointer = Instantiate (opponentPointer) as GameObject;
					pointer.GetComponent<RacerPointer> ().target = racers [i].transform;

				}
			}
		}
	}

	public IEnumerator Countdown(float delay){
		if(_raceType == RaceType.TimeTrial){ // If time trial, disregard countdown and just start race
			yield break;
		}

		// The countdown starts at countdownFrom + 1 because the first tick decrements before
		// anything is shown. With countdownFrom = 3, the text shows "3", "2" and "1" a second
		// apart, and the start follows the next second. The timer uses Time.deltaTime, so a pause
		// with timeScale 0 freezes it.
		yield return new WaitForSeconds(delay);

		// After a delay, begin countdown sequence
		currentCountdownTime = countdownFrom + 1;
		startCountdown = true;
		while(startCountdown){
			countdownTimer -= Time.deltaTime;

			if(currentCountdownTime >= 1){
				if(countdownTimer < 0.01f){
					currentCountdownTime--;
					countdownTimer = 1;
					if(currentCountdownTime > 0){
					RaceUI.instance.countdown.text = currentCountdownTime.ToString();
						SoundManager.instance.PlaySound("countdown",true);
					}
				}
			}
			else{
				startCountdown = false;
				RaceUI.instance.countdown.text = "G0!";
				RaceUI.instance.BlockingImage.SetActive(false);
				SoundManager.instance.PlaySound("start",true);
				StartRace();
				// startCountdown is already false here, so the loop exits once the text has been
				// cleared.
				yield return new WaitForSeconds(1);
				RaceUI.instance.countdown.text = string.Empty;
			}
			yield return null;
		}
	}

	void Update(){

		// You can pause the race at any time by pressing escape
		if(!raceCompleted && (Input.GetKeyDown(KeyCode.Escape))){
			PauseRace();
		}
	}

	// Open the controllers of each car
	// and start the race timer
	public void StartRace() {
		// Only controllers present at this moment are enabled.
		Car_Controller[] cars = FindObjectsOfType (typeof(Car_Controller)) as Car_Controller[];
		foreach (Car_Controller car in cars) {
			car.controllable = true;
		}
		raceStarted = true;
	}

	// Called each time a car completes the race track
	public void EndRace(int rank){
		RaceUI.instance.MobileGUI.SetActive (false);
		int level = 1;
		raceCompleted = true;
		
		if (PlayerPrefs.GetInt ("TrackIndex") == 1) {
			
			level = PlayerPrefs.GetInt ("LevelIndex");
			// The level stored under the track's key (default 1) advances only on a first-place
			// win of that exact level. If 3 is stored, winning level 3 stores 4, while winning
			// level 2 leaves 3.
			if (level == PlayerPrefs.GetInt ("ulg", 1)) {
				if (rank == 1) {
					PlayerPrefs.SetInt ("ulg", level + 1);
				}
				
			}
			
			
			if (PlayerPrefs.GetString ("AppRated", "no") == "yes") {
				countWinsForRating = false;
			}
			// First-place wins are counted toward the rating prompt until AppRated is "yes". Once
			// countWinsForRating is false it stays false for this manager.
			if (rank == 1 && countWinsForRating) {
				PlayerPrefs.SetInt ("rate", PlayerPrefs.GetInt ("rate") + 1);
			}
		} else if (PlayerPrefs.GetInt ("TrackIndex") == 2) {
			
			level = PlayerPrefs.GetInt ("LevelIndex2");
			if (level == PlayerPrefs.GetInt ("ulg2", 1)) {
				if (rank == 1) {
					PlayerPrefs.SetInt ("ulg2", level + 1);
				}
				
			}
			
			if (PlayerPrefs.GetString ("AppRated", "no") == "yes") {
				countWinsForRating = false;
			}
			if (rank == 1 && countWinsForRating) {
				PlayerPrefs.SetInt ("rate", PlayerPrefs.GetInt ("rate") + 1);
			}
		} else if (PlayerPrefs.GetInt ("TrackIndex") == 3) {
			
			level = PlayerPrefs.GetInt ("LevelIndex3");
			if (level == PlayerPrefs.GetInt ("ulg3", 1)) {
				if (rank == 1) {
					PlayerPrefs.SetInt ("ulg3", level + 1);
				}
				
			}
			
			if (PlayerPrefs.GetString ("AppRated", "no") == "yes") {
				countWinsForRating = false;
			}
			if (rank == 1 && countWinsForRating) {
				PlayerPrefs.SetInt ("rate", PlayerPrefs.GetInt ("rate") + 1);
			}
		}
		
		
		RaceUI.instance.HandlePanelActivation();
		
		
		
		// If there are enough reward resources for the rank, reward the player accordingly
		if(raceRewards.Count >= rank){
			Debug.Log("Race Rewards - Currency : " + raceRewards[rank-1].currency + " Car Unlock : "  +raceRewards[rank-1].carUnlock + " Track Unlock : " + raceRewards[rank-1].trackUnlock);


			PlayerData.AddCurrency(raceRewards[rank-1].currency);

			if(raceRewards[rank-1].carUnlock != string.Empty){
				PlayerData.Unlock(raceRewards[rank-1].carUnlock);
			}
			if(raceRewards[rank-1].trackUnlock != string.Empty){
				PlayerData.Unlock(raceRewards[rank-1].trackUnlock);
			}
			RaceUI.instance.SetRewardText(raceRewards[rank-1].currency.ToString("N0"),raceRewards[rank-1].carUnlock, raceRewards[rank-1].trackUnlock);
		}

		count = PlayerPrefs.GetInt ("rate");
		// The prompt appears when the win count reaches exactly 3, and the counter restarts from
		// 0.
		if (count == 3) {
			PlayerPrefs.SetInt ("rate", 0);
			RaceUI.instance.RateUsDialogue.SetActive(true);
		}
		if (rank == 1) {
			RaceUI.instance.RaceCompletion.text = "YOU WIN!" + (raceRewards.Count >= rank ? " $" + raceRewards [rank - 1].currency : "");
			RaceUI.instance.RaceCompletion.color = Color.green;
		} else {
			RaceUI.instance.RaceCompletion.text = "YOU LOSE!";
			RaceUI.instance.RaceCompletion.color = Color.red;
		}

	}

	public void PauseRace(){
		racePaused = !racePaused;

		RaceUI.instance.HandlePanelActivation();
		// Pause/Resume the game via time scale!
		if(racePaused){
			// A time scale of 0 also stops physics and any deltaTime-driven timers. Resuming
			// restores the volume through SoundManager when one exists.
			Time.timeScale = 0;
			AudioListener.volume = 0;
		}
		else{
			Time.timeScale = 1;
			if(SoundManager.instance){
				SoundManager.instance.SetVolume();
			}
			else{
				AudioListener.volume = 1;
			}
		}
	}

	// Notify race manager that the race has ended
	// for the player
	public void KnockoutRacer(GameObject racer){

		racer.GetComponent<Statistics> ().knockedOut = true;

		// If the racer is the player, do some things
		if (racer.tag == "Player") {
			// Notify the race manager that the player has been knocked out
			raceKO = true;

			// Set the AI mode for the players car controller
			racer.GetComponent<Statistics> ().AIMode ();

			
			RaceUI.instance.HandlePanelActivation();
		}

		if(this.showRaceInfoMessages){
			// The message uses the name before the "(K.O)" suffix is appended below.
			RaceUI.instance.ShowRaceInfo(racer.name + " has been knocked out",2);
		}

		// Update the ranks and racers in race
		RankManager.instance.RefreshRacerCount();

		// Disable the collision of the racer
		ChangeLayer(racer.transform ,"IgnoreCollision");

		racer.name = racer.name +"(K.O)";

		// Slow down the opponent;
		if (racer.GetComponent<Car_Controller> ()) {
			racer.GetComponent<Car_Controller> ().topSpeed = 25;	
		}
		racer.GetComponent<OpponentControl> ().cautionSpeed = 1;
	}
	
	public void CreateGhostVehicle(GameObject racer){
		// Only one ghost exists at a time, and any previous one is destroyed first.
		if(activeGhostCar){
			Destroy(activeGhostCar);
		}
		// Instatiate a ghost vehicle
		GameObject ghost = (GameObject)Instantiate(racer,Vector3.zero,Quaternion.identity);
		ghost.name = "Ghost";
		ghost.tag = "Untagged"; // Set tag to untagged so it can be disabled upon race completion 
		// Set ghost vehicle components
		ghost.GetComponent<GhostVehicle>().record = false;
		ghost.GetComponent<GhostVehicle>().play = true;
		// Keep a reference to the ghost car so it can be disabled upon completion
		activeGhostCar = ghost;
		// Disable the player layer
		ChangeLayer(ghost.transform ,"IgnoreCollision");
		ChangeMaterial(ghost.transform,"GhostMaterial");
		
		// Disable gravity and collision
		ghost.GetComponent<Rigidbody>().useGravity = false;
		// The ghost is kinematic, so physics does not move it.
		ghost.GetComponent<Rigidbody>().isKinematic = true;

		// Turn off unnessesary game components
		Transform[] children = ghost.GetComponentsInChildren<Transform>();
		foreach(Transform child in children){
			if(child.GetComponent<MonoBehaviour>()){
				child.GetComponent<MonoBehaviour>().enabled = false;
			}

			if(child.GetComponent<WheelCollider>()){
				child.GetComponent<WheelCollider>().enabled = false;
			}
			
			if(child.GetComponent<AudioSource>()){
				Destroy(child.GetComponent<AudioSource>());
			}
			
			if(child.GetComponent<ParticleEmitter>()){
				Destroy(child.gameObject);
			}
			
			if(child.GetComponent<Camera>()){
				Destroy(child.gameObject);
			}
		}
	}

	public string FormatTime(float time){
		int minutes = (int) Mathf.Floor(time/60);
		// The cast applies to time before the modulo. For example, 125.5 gives "02:05:50": 2
		// minutes, 5 seconds and 50 hundredths.
		int seconds = (int) time % 60;
		int frames = (int) (time*100) % 100;
		return string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds,frames);
	}
	public void LoadRacerNames(){
		if (!Resources.Load ("RacerNames", typeof(TextAsset))) {
			Debug.Log("Names not found! Please add a .txt file named 'RacerNames' with a list of names to /Resources folder.");
			return;
		} else {
			int count = 0;
			opponentNames = (TextAsset)Resources.Load ("RacerNames", typeof(TextAsset));
			nameReader = new StringReader (opponentNames.text);
				string line = nameReader.ReadLine ();
				while (line != null) {
					count++;
					if (opponentNamesList.Count < count) {
						opponentNamesList.Add (line);
					}
					line = nameReader.ReadLine ();
				} 
		}
	}

	void ConfigureNodes(){
		// The result includes the container itself, which is skipped so that only its descendants
		// become nodes.
		Transform[] pathPoints = pathContainer.GetComponentsInChildren<Transform> ();
		List<Transform> nodes = new List<Transform>();

		// Sift through the transform components in path container and nodes to the array
		foreach (Transform point in pathPoints) {
			if(point != pathContainer){
				nodes.Add(point);
			}
		}

		// Cycle through each trackNode in nodes to make them look 
		// at the next one. Add in the distance between the two up for laps.
		for(int i=0;i<nodes.Count;i++){
			// Each node faces the next one and the last faces the first, closing the loop. The
			// closing segment is not added to raceDistance. raceDistance accumulates onto its
			// existing value.
			if(i<nodes.Count-1){
				nodes[i].transform.LookAt(nodes[i+1].transform);
				raceDistance += Vector3.Distance(nodes[i].position, nodes[i+1].position);
			}else{
				nodes[i].transform.LookAt(nodes[0].transform);
			}
		}
	}

	public void RespawnRacer(Transform racer, Transform node,float ignoreCollisionTime){
		StartCoroutine(Respawn(racer,node,ignoreCollisionTime));
	}

	IEnumerator Respawn(Transform racer, Transform node,float ignoreCollisionTime){
		racer.rotation = Quaternion.LookRotation (racer.forward);
		racer.GetComponent<Rigidbody> ().velocity = Vector3.zero;
		racer.GetComponent<Rigidbody> ().angularVelocity = Vector3.zero;
		// The racer is lifted 2 units above the node with its velocities cleared, then ignores
		// collisions for ignoreCollisionTime seconds. Afterwards it is always returned to
		// "Default", whatever layer it had before.
		racer.position = new Vector3 (node.position.x, node.position.y + 2, node.position.z);
		racer.rotation = node.rotation;
		ChangeLayer(racer,"IgnoreCollision");
		yield return new WaitForSeconds (ignoreCollisionTime);
		ChangeLayer(racer,"Default");
	}
	/// <summary>
	/// Only descendants are changed, never the root transform passed in.
	/// </summary>
	public void ChangeLayer(Transform racer, string LayerName){
		for (int i = 0; i < racer.childCount; i++) {
			racer.GetChild (i).gameObject.layer = LayerMask.NameToLayer (LayerName);
			ChangeLayer(racer.GetChild(i),LayerName);
		}
	}

	public void ChangeMaterial(Transform racer, string MaterialName){
		Transform[] racerComponents = racer.GetComponentsInChildren<Transform> ();
		foreach(Transform racerComponent in racerComponents){
			if (racerComponent.GetComponent<Renderer> ()) {
				// Every material slot gets the same material, loaded from
				// Resources/Material/<MaterialName>.
				if (racerComponent.GetComponent<Renderer> ().materials.Length == 1) {
					racerComponent.gameObject.GetComponent<Renderer>().material = (Material)Resources.Load ("Material/" + MaterialName);
				} else {
					Material[] materials = new Material[racerComponent.GetComponent<Renderer> ().materials.Length];
					for (int j = 0; j < materials.Length; j++) {
						materials[j] = (Material)Resources.Load ("Material/" + MaterialName);
					}
					racerComponent.gameObject.GetComponent<Renderer> ().materials = materials;
				}
			}
		}
	}

	/// <summary>
	/// Returns otherVal when val exceeds it, and 1 when val is 0. Otherwise val is returned
	/// unchanged, negatives included.
	/// </summary>
	int CapValue(int val, int otherVal){
		int value = val;
		if (val > otherVal) {
			value = otherVal;
		} else if (val == 0) {
			value = 1;
		}

		return value;

	}

	public void onGrenadeButtonClick(GameObject grenadeButton){
		grenadeButton.SetActive (false);
	}

	public void onNailsButtonClick(GameObject nailsButton){
		nailsButton.SetActive (false);
	}

	public void Review(){
		PlayerPrefs.SetString ("AppRated", "yes");
		// The save is written at once, so later wins stop counting toward the prompt even if the
		// app exits.
		PlayerPrefs.Save ();
		AGameUtils.rateUsLink ();
		RaceUI.instance.RateUsDialogue.SetActive (false);
	}

	public void Feedback(){
		AGameUtils.SendFeedbackMail ();
		RaceUI.instance.RateUsDialogue.SetActive (false);
	}

	public void closeRateDialog(){
		RaceUI.instance.RateUsDialogue.SetActive (false);
	}

}
