/*
 * Exercises the race manager: Race from SceneTest returns the scene's RaceManager, a test changes
 * its settings before the first Frames call, and assertions read Player, Opponents,
 * RaceUI.instance, PlayerPrefs and the captured console text. The cases cover spawning, lap counts
 * per race type, the countdown, pausing, race-end rewards and unlocks, the rating prompt,
 * knockouts, ghosts, respawning, time formatting and preferences loaded on activation.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests : SceneTest {

	/// <summary>
	/// Ranks start at 1, so rank 2 is the container's second child.
	/// </summary>
	static Vector3 Spawnpoint(int rank){
		return RaceManager.instance.spawnpointContainer.GetChild (rank - 1).position;
	}

	[Fact]
	public void SetupSpawnsNamesAndMarksTheRacers(){
		RaceManager race = Race ();
		// This is set before the first frame, so the setup places the player at spawnpoint 2 and
		// the opponents at spawnpoints 1, 3 and 4, in that order.
		race.playerStartRank = 2;
		Frames (1);
		Assert.Equal (800, race.raceDistance, 3);
		Assert.Equal (Spawnpoint (2), Player.transform.position);
		Assert.Equal ("Ann", Player.name);
		Assert.Equal (new[] { 1, 3, 4 }.Select (Spawnpoint), Opponents.Select (o => o.transform.position));
		// Opponent names come from the same file that Resources.Load reads, and no name is used
		// twice.
		string[] names = System.IO.File.ReadAllLines (System.AppContext.BaseDirectory + "Resources/RacerNames.txt");
		Assert.All (Opponents, o => Assert.Contains (o.name, names));
		Assert.Equal (3, Opponents.Select (o => o.name).Distinct ().Count ());
		// After a second frame there is one pointer for each of the four racers, and only the
		// PlayerPointer clone targets Ann; the label texts match the opponents' names.
		Frames (1);
		Assert.Equal (4, Object.FindObjectsOfType (typeof(RacerPointer)).Length);
		Assert.Equal (new[] { "Ann" }, (Object.FindObjectsOfType (typeof(RacerPointer)) as RacerPointer[]).Where (p => p.gameObject.name == "PlayerPointer(Clone)").Select (p => p.target.name));
		Assert.Equal (Opponents.Select (o => o.name).OrderBy (n => n), (Object.FindObjectsOfType (typeof(RacerName)) as RacerName[]).Select (l => l.GetComponent<UnityEngine.UI.Text> ().text).OrderBy (n => n));
	}

	[Fact]
	public void KnockoutGetsRacersLessOneLapsBeforeRacersAreCappedToSpawnpoints(){
		RaceManager race = Race ();
		race._raceType = RaceManager.RaceType.LapKnockout;
		// Six racers give 6 - 1 = 5 laps, and only after that is the count cut to the 4
		// spawnpoints, leaving 3 opponents.
		race.totalRacers = 6;
		Frames (1);
		Assert.Equal (5, race.totalLaps);
		Assert.Equal (4, race.totalRacers);
		Assert.Equal (3, Opponents.Length);
	}

	[Fact]
	public void CheckpointsRaceHasOneLap(){
		RaceManager race = Race ();
		race._raceType = RaceManager.RaceType.Checkpoints;
		// For a checkpoints race, the 5 set here is replaced by 1.
		race.totalLaps = 5;
		Frames (1);
		Assert.Equal (1, race.totalLaps);
	}

	[Fact]
	public void TimeTrialSpawnsThePlayerAloneAtStartPointAndStartsWithoutCountdown(){
		RaceManager race = Race ();
		race._raceType = RaceManager.RaceType.TimeTrial;
		// The race starts within two frames with no countdown, and no countdown text shows even
		// ten seconds later.
		Frames (2);
		Assert.Equal (race.startPoint.position, Player.transform.position);
		Assert.NotNull (Player.GetComponent<TimeTrialConfig> ());
		Assert.Empty (Opponents);
		Assert.True (race.raceStarted);
		Assert.True (Player.GetComponent<Car_Controller> ().controllable);
		Assert.False (RaceUI.instance.BlockingImage.activeSelf);
		Seconds (10);
		Assert.Equal (string.Empty, RaceUI.instance.countdown.text);
	}

	[Fact]
	public void OpponentsInOrderSpawnFromTheTopOfTheList(){
		RaceManager race = Race ();
		race.playerStartRank = 1;
		// Order takes the cars from the top of the list, and with the player at rank 1 the
		// opponents fill spawnpoints 2 to 4.
		race._aiSpawnType = RaceManager.AISpawnType.Order;
		race.opponentNamesList.Add ("Zed");
		Frames (1);
		Assert.Equal (new[] { "Car Agera Opponent", "Car Gt90 Opponent", "Car gt500 Opponent" }, Opponents.Select (o => o.GetComponent<CarName> ().NameOfCar));
		Assert.Equal (new[] { 2, 3, 4 }.Select (Spawnpoint), Opponents.Select (o => o.transform.position));
		// With fewer names than opponents, the others keep their car's name and still get labels.
		Assert.Single (Opponents, o => o.name == "Zed");
		Assert.Equal (3, Object.FindObjectsOfType (typeof(RacerName)).Length);
	}

	[Fact]
	public void RandomOpponentsWithoutDuplicatesAreEachSpawnedOnce(){
		Race ();
		Frames (1);
		// Three opponents drawn at random still get three different cars.
		Assert.Equal (3, Opponents.Select (o => o.GetComponent<CarName> ().NameOfCar).Distinct ().Count ());
	}

	[Fact]
	public void NoPlayerCarLogsAnErrorAndSpawnsNothing(){
		RaceManager race = Race ();
		// Clearing the player car makes the setup log its error to the captured console and leaves
		// both racer lists empty.
		race.playerCar = null;
		Frames (1);
		Assert.Contains ("Please add a player car!", console.ToString ());
		Assert.Null (Player);
		Assert.Empty (Opponents);
	}

	[Fact]
	public void CountdownShowsThreeTwoOneGoThenStartsTheRace(){
		RaceManager race = Race ();
		string shown = string.Empty, played = string.Empty;
		AudioSource sound = SoundManager.instance.audioSource;
		// For 200 frames, a countdown text is recorded whenever it differs from the last one
		// recorded, together with the name of the clip then set on the sound manager's source.
		for (int i = 0; i < 200; i++) {
			Frames (1);
			if (RaceUI.instance.countdown.text != string.Empty && !shown.EndsWith (RaceUI.instance.countdown.text + " ")) {
				shown += RaceUI.instance.countdown.text + " ";
				played += sound.clip.name + " ";
			}
			// On every frame, the race counts as started with the blocking image hidden exactly
			// when G0! has been shown.
			Assert.Equal (shown.Contains ("G0!"), race.raceStarted && !RaceUI.instance.BlockingImage.activeSelf);
		}
		Assert.Equal ("3 2 1 G0! ", shown);
		Assert.Equal ("countdown countdown countdown start ", played);
		// The start clip is still playing, the text is cleared, and all four cars can be driven.
		Assert.True (sound.isPlaying);
		Assert.Equal (string.Empty, RaceUI.instance.countdown.text);
		Assert.All (Object.FindObjectsOfType (typeof(Car_Controller)) as Car_Controller[], car => Assert.True (car.controllable));
		Assert.Equal (4, Object.FindObjectsOfType (typeof(Car_Controller)).Length);
	}

	[Fact]
	public void EscapePausesAndResumesUntilTheRaceIsCompleted(){
		RaceManager race = Race ();
		// Pausing sets the listener volume to 0, and resuming gives back this 0.5.
		SoundManager.instance.volume = 0.5f;
		Frames (1);
		Input.PressKey (KeyCode.Escape);
		Frames (1);
		Assert.True (race.racePaused);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (0, AudioListener.volume);
		Assert.True (RaceUI.instance.PausePanel.activeSelf);
		Input.PressKey (KeyCode.Escape);
		Frames (1);
		Assert.False (race.racePaused);
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (0.5f, AudioListener.volume);
		Assert.False (RaceUI.instance.PausePanel.activeSelf);
		// Once the race is completed, Escape no longer pauses.
		race.raceCompleted = true;
		Input.PressKey (KeyCode.Escape);
		Frames (1);
		Assert.False (race.racePaused);
	}

	[Fact]
	public void FirstPlaceWinUnlocksTheNextLevelRewardsAndShowsTheEndPanel(){
		RaceManager race = Race (track: 1, level: 2);
		// On track 1 the unlock key is ulg with no number, while tracks 2 and 3 use ulg2 and ulg3;
		// winning level 2 raises it from 2 to 3.
		PlayerPrefs.SetInt ("ulg", 2);
		Frames (1);
		race.EndRace (1);
		Assert.Equal (3, PlayerPrefs.GetInt ("ulg"));
		Assert.Equal (1, PlayerPrefs.GetInt ("rate"));
		Assert.Equal (1000, PlayerPrefs.GetInt ("Currency"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Car Supra"));
		Assert.Contains ("Car Supra", RaceUI.instance.rewardText.text);
		Assert.Equal ("YOU WIN! $1000", RaceUI.instance.RaceCompletion.text);
		Assert.Equal (Color.green, RaceUI.instance.RaceCompletion.color);
		Assert.False (RaceUI.instance.MobileGUI.activeSelf);
		Assert.True (RaceUI.instance.RaceEndPanel.activeSelf);
		// Second place leaves ulg at 3 but still adds 500, taking Currency from 1000 to 1500, and
		// the text turns red.
		race.EndRace (2);
		Assert.Equal (3, PlayerPrefs.GetInt ("ulg"));
		Assert.Equal (1500, PlayerPrefs.GetInt ("Currency"));
		Assert.Equal ("YOU LOSE!", RaceUI.instance.RaceCompletion.text);
		Assert.Equal (Color.red, RaceUI.instance.RaceCompletion.color);
		// With no rewards, the win text leaves out the amount.
		race.raceRewards.Clear ();
		race.EndRace (1);
		Assert.Equal ("YOU WIN!", RaceUI.instance.RaceCompletion.text);
		Assert.Equal (Color.green, RaceUI.instance.RaceCompletion.color);
	}

	[Fact]
	public void OnlyAWinOfTheLevelStoredForThatTrackUnlocksTheNext(){
		RaceManager race = Race (track: 2);
		PlayerPrefs.SetInt ("LevelIndex2", 1);
		race.EndRace (1);
		Assert.Equal (2, PlayerPrefs.GetInt ("ulg2"));
		Assert.False (PlayerPrefs.HasKey ("ulg"));
		// Changing TrackIndex between calls sends the result to track 3's keys, so EndRace reads
		// the track when it runs; a win on level 1 there leaves ulg3 at 2, and so does a loss on
		// level 2.
		PlayerPrefs.SetInt ("TrackIndex", 3);
		PlayerPrefs.SetInt ("LevelIndex3", 1);
		PlayerPrefs.SetInt ("ulg3", 2);
		race.EndRace (1);
		Assert.Equal (2, PlayerPrefs.GetInt ("ulg3"));
		PlayerPrefs.SetInt ("LevelIndex3", 2);
		race.EndRace (2);
		Assert.Equal (2, PlayerPrefs.GetInt ("ulg3"));
	}

	[Fact]
	public void RatingPromptOpensAtTheThirdWinUntilTheAppIsRated(){
		RaceManager race = Race ();
		// With the counter at 2, the third win opens the dialog and resets the counter to 0; once
		// AppRated is yes, wins stop counting.
		PlayerPrefs.SetInt ("rate", 2);
		race.EndRace (1);
		Assert.True (RaceUI.instance.RateUsDialogue.activeSelf);
		Assert.Equal (0, PlayerPrefs.GetInt ("rate"));
		race.EndRace (1);
		Assert.Equal (1, PlayerPrefs.GetInt ("rate"));
		PlayerPrefs.SetString ("AppRated", "yes");
		race.EndRace (1);
		Assert.Equal (1, PlayerPrefs.GetInt ("rate"));
	}

	[Fact]
	public void RateDialogButtonsOpenTheStoreOrAMailAndHideTheDialog(){
		RaceManager race = Race ();
		GameObject dialog = RaceUI.instance.RateUsDialogue;
		dialog.SetActive (true);
		race.Review ();
		Assert.Equal ("yes", PlayerPrefs.GetString ("AppRated"));
		// The stub's OpenURL prints to the console, which is how these links are checked.
		Assert.Contains ("OpenURL: market://details?id=" + Application.identifier, console.ToString ());
		Assert.False (dialog.activeSelf);
		dialog.SetActive (true);
		race.Feedback ();
		Assert.Contains ("OpenURL: mailto:", console.ToString ());
		Assert.False (dialog.activeSelf);
		dialog.SetActive (true);
		race.closeRateDialog ();
		Assert.False (dialog.activeSelf);
	}

	[Fact]
	public void KnockedOutPlayerIsHandedToTheAIAndSlowed(){
		RaceManager race = Race ();
		Frames (1);
		GameObject player = Player;
		// The knockout hands the player's car to the AI and leaves 4 - 1 = 3 racers counted.
		race.KnockoutRacer (player);
		Assert.True (player.GetComponent<Statistics> ().knockedOut);
		Assert.True (race.raceKO);
		Assert.True (player.GetComponent<OpponentControl> ().enabled);
		Assert.True (RaceUI.instance.RaceEndPanel.activeSelf);
		Assert.Equal ("Ann has been knocked out", RaceUI.instance.raceInfo.text);
		// Skip(1) leaves out the car's own transform, which GetComponentsInChildren lists first,
		// so only the children must be on layer 8.
		Assert.All (player.GetComponentsInChildren<Transform> ().Skip (1), t => Assert.Equal (8, t.gameObject.layer));
		Assert.Equal ("Ann(K.O)", player.name);
		Assert.Equal (25, player.GetComponent<Car_Controller> ().topSpeed);
		Assert.Equal (1, player.GetComponent<OpponentControl> ().cautionSpeed);
		Assert.Equal (3, RankManager.instance.currentRacers);
		// The knockout message is cleared within 2.1 seconds.
		Seconds (2.1f);
		Assert.Equal (string.Empty, RaceUI.instance.raceInfo.text);
	}

	[Fact]
	public void GhostIsAQuietKinematicCopyThatReplacesTheLastOne(){
		RaceManager race = Race ();
		Frames (1);
		// A Camera object under the player lets the test check that the ghost leaves it out.
		RaceScene.Obj ("Camera", Player).AddComponent<Camera> ();
		race.CreateGhostVehicle (Player);
		// Two calls leave a single object named Ghost, because the second copy replaces the first.
		race.CreateGhostVehicle (Player);
		Frames (1);
		GameObject ghost = Find ("Ghost");
		Assert.Single ((Object.FindObjectsOfType (typeof(GhostVehicle)) as GhostVehicle[]).Where (g => g.name == "Ghost"));
		Assert.Equal ("Untagged", ghost.tag);
		Assert.False (ghost.GetComponent<GhostVehicle> ().record);
		Assert.True (ghost.GetComponent<GhostVehicle> ().play);
		Assert.True (ghost.GetComponent<Rigidbody> ().isKinematic);
		Assert.False (ghost.GetComponent<Rigidbody> ().useGravity);
		Assert.All (ghost.GetComponentsInChildren<Transform> ().Skip (1), t => Assert.Equal (8, t.gameObject.layer));
		Assert.Equal ("GhostMaterial", ghost.transform.Find ("Body").GetComponent<Renderer> ().material.name);
		Assert.False (ghost.GetComponent<MonoBehaviour> ().enabled);
		Assert.Null (ghost.GetComponent<AudioSource> ());
		Assert.Null (ghost.transform.Find ("Camera"));
		Assert.Equal ("Player", Player.tag);
	}

	[Fact]
	public void RespawnLiftsTheRacerOverTheNodeAndIgnoresCollisionsForAWhile(){
		RaceManager race = Race ();
		Frames (1);
		Transform node = race.pathContainer.GetChild (1);
		// A nonzero velocity shows that the respawn sets it to zero.
		Player.GetComponent<Rigidbody> ().velocity = new Vector3 (5, 0, 5);
		race.RespawnRacer (Player.transform, node, 1);
		Assert.Equal (node.position + Vector3.up * 2, Player.transform.position);
		Assert.True (Vector3.Distance (node.forward, Player.transform.forward) < 1e-4f);
		Assert.Equal (Vector3.zero, Player.GetComponent<Rigidbody> ().velocity);
		Assert.Equal (8, Player.transform.GetChild (0).gameObject.layer);
		// The child is still on layer 8 at 0.9 seconds and back on layer 0 by 1.1 seconds.
		Seconds (0.9f);
		Assert.Equal (8, Player.transform.GetChild (0).gameObject.layer);
		Seconds (0.2f);
		Assert.Equal (0, Player.transform.GetChild (0).gameObject.layer);
	}

	[Fact]
	public void FormatTimeGivesMinutesSecondsAndHundredths(){
		// 125.5 seconds is 2 minutes, 5 seconds and 50 hundredths.
		Assert.Equal ("02:05:50", Race ().FormatTime (125.5f));
	}

	[Fact]
	public void SavedPreferencesAreInTheRaceManagerBeforeItsStart(){
		PlayerPrefs.SetString ("PlayerName", "Zed");
		PlayerPrefs.SetInt ("ShowRacerNames", 0);
		new GameObject ("DataLoader").AddComponent<DataLoader> ();
		GameObject manager = new GameObject ("RaceManager");
		// The manager starts inactive so that loadRacePreferences is set before its scripts wake.
		// The values are checked right after SetActive(true), with no frame in between, so they
		// load on activation, and showRacerPointers stays true when nothing is saved for it.
		manager.SetActive (false);
		RaceManager race = manager.AddComponent<RaceManager> ();
		race.loadRacePreferences = true;
		manager.SetActive (true);
		Assert.Equal ("Zed", race.playerName);
		Assert.False (race.showRacerNames);
		Assert.True (race.showRacerPointers);
	}
}
