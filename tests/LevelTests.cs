/*
 * Checks that a race turns on only the level saved for its track, that this level sets which
 * traffic objects are active, and where the player's pointer sits.
 */
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest {

	static LevelManager Levels => Find ("LevelManager").GetComponent<LevelManager> ();

	static bool[] LevelsOn(){
		LevelManager levels = Levels;
		return new[] { levels.Level1.activeSelf, levels.Level2.activeSelf, levels.Level3.activeSelf, levels.Level4.activeSelf, levels.Level5.activeSelf };
	}

	[Fact]
	public void OnlyTheSavedLevelOfTheTrackTurnsOnAndSetsItsTraffic(){
		Race (track: 2, level: 1);
		// Overwriting LevelIndex2 after Race and before any frame makes level 4, not level 1, the
		// one turned on.
		PlayerPrefs.SetInt ("LevelIndex2", 4);
		LevelFourScript four = Levels.Level4.GetComponent<LevelFourScript> ();
		Frames (2);
		Assert.Equal (new[] { false, false, false, true, false }, LevelsOn ());
		Assert.False (four.Truck.activeSelf);
		Assert.False (four.Bus.activeSelf);
		Assert.False (four.SimpleTraffic.activeSelf);
		Assert.True (Find ("FiringTraffic").activeSelf);
	}

	[Fact]
	public void ALevelOutsideOneToFiveTurnsOnNoLevel(){
		Race (track: 1, level: 6);
		Frames (2);
		Assert.Equal (new bool[5], LevelsOn ());
	}

	[Fact]
	public void PointerFollowsItsRacerAtAFixedHeightAndIsScaledOnTrackOne(){
		Race (track: 1);
		Frames (2);
		Transform pointer = Find ("PlayerPointer(Clone)").transform;
		// The pointer keeps the racer's x and z but sits at y 25, whatever the racer's height of
		// 7.
		Player.transform.position = new Vector3 (40, 7, 60);
		Frames (1);
		Assert.Equal (new Vector3 (40, 25, 60), pointer.position);
		Assert.Equal (30, pointer.localScale.x);
		Assert.Equal (30, pointer.localScale.z);
	}
}
