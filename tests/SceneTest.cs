using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// The one scene helper: each test starts from an empty scene and saved preferences, with the
/// console captured, and runs frames of 1/20 s.
/// </summary>
public abstract class SceneTest {

	protected readonly StringWriter console = new StringWriter ();

	protected SceneTest(){
		Engine.Reset ();
		PlayerPrefs.DeleteAll ();
		Console.SetOut (console);
	}

	// The example's race scene, with the player at its set rank (4 unless changed) and, at
	// track 0, no TrackIndex saved.
	protected static RaceManager Race(int track = 1, int level = 1){
		if (track > 0) {
			PlayerPrefs.SetInt ("TrackIndex", track);
			PlayerPrefs.SetInt ("LevelIndex", level);
		}
		PlayerPrefs.SetString ("PlayerName", "Ann");
		RaceScene.Build ();
		RaceManager.instance._playerSpawnPosition = RaceManager.PlayerSpawnPosition.Selected;
		return RaceManager.instance;
	}

	protected static void Frames(int count){
		for (int i = 0; i < count; i++) {
			Engine.Frame (0.05f);
		}
	}

	protected static void Seconds(float seconds){
		Frames ((int)Math.Round (seconds * 20));
	}

	protected static GameObject Find(string name){
		return GameObject.Find (name);
	}

	protected static GameObject Player => GameObject.FindGameObjectWithTag ("Player");

	protected static GameObject[] Opponents => GameObject.FindGameObjectsWithTag ("Opponent");
}
