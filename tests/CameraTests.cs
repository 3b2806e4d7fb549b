/*
 * Checks which camera renders, judged by Camera.enabled, through the race intro and in two smaller
 * camera scripts, advancing the scene with the SceneTest helpers Frames and Seconds. The intro
 * test follows the handover from the intro camera to the top camera and then to the player camera.
 * The other tests check a timed switch and a menu camera car that depends on the panel's name.
 */
using UnityEngine;
using Xunit;

public class CameraTests : SceneTest {

	static bool Renders(string camera){
		return Find (camera).GetComponent<Camera> ().enabled;
	}

	static bool CanvasCameraOn => Find ("IntroCamera").GetComponent<AnimateCamera1> ().CanvasCamera.activeSelf;

	[Fact]
	public void IntroGlidesThenRisesThenHandsOverToThePlayerCameraOnce(){
		Race (track: 1);
		Frames (1);
		Assert.Equal (0.9f, Find ("IntroCamera").transform.localPosition.z, 3);
		Assert.True (Renders ("IntroCamera"));
		// After 78 frames the intro camera has reached at least 70 along local z, and on the next
		// frame the top camera takes over.
		Frames (77);
		Assert.True (Find ("IntroCamera").transform.localPosition.z >= 70);
		Frames (1);
		Assert.True (Renders ("TopCamera"));
		Assert.False (Renders ("IntroCamera"));
		Assert.Equal (0.09f, Find ("IntroTarget").transform.localPosition.y, 3);
		Assert.False (CanvasCameraOn);
		Frames (101);
		Assert.True (Renders ("PlayerCamera"));
		Assert.True (Find ("PlayerCamera").GetComponent<PlayerCamera> ().enabled);
		Assert.True (CanvasCameraOn);
		Assert.False (Renders ("TopCamera"));
		// Turning the player camera off afterwards stays in effect, so the handover is not
		// repeated.
		Find ("PlayerCamera").GetComponent<Camera> ().enabled = false;
		Frames (1);
		Assert.False (Renders ("PlayerCamera"));
	}

	[Fact]
	public void IntroWithoutTrackIndexKeepsTheIntroCamera(){
		Race (track: 0);
		Frames (300);
		Assert.True (Renders ("IntroCamera"));
		Assert.False (Renders ("PlayerCamera"));
		Assert.False (CanvasCameraOn);
	}

	[Fact]
	public void TimedSwitchHandsOverOnceAfterSwitchCameraTime(){
		GameObject player = new GameObject ("Player Camera");
		player.AddComponent<Camera> ();
		GameObject intro = new GameObject ("Camera");
		intro.AddComponent<Camera> ();
		intro.AddComponent<CameraAnimation> ().playerCamera = player.GetComponent<Camera> ();
		// The switch falls between 4.9 and 5.1 seconds, and re-enabling the intro camera
		// afterwards is not undone.
		Seconds (4.9f);
		Assert.True (intro.GetComponent<Camera> ().enabled);
		Assert.False (player.GetComponent<Camera> ().enabled);
		Seconds (0.2f);
		Assert.False (intro.GetComponent<Camera> ().enabled);
		Assert.True (player.GetComponent<Camera> ().enabled);
		intro.GetComponent<Camera> ().enabled = true;
		Frames (1);
		Assert.True (intro.GetComponent<Camera> ().enabled);
	}

	[Fact]
	public void MenuCarCameraShowsOnlyOnCarSelection(){
		GameObject cameraCar = new GameObject ("CameraCar");
		GameObject panel = new GameObject ("CarSelection");
		panel.AddComponent<CarSelectionCamera> ().cameraCar = cameraCar;
		cameraCar.SetActive (false);
		// One frame with the panel named CarSelection reactivates the car, while Settings leaves
		// an already active car on.
		Frames (1);
		Assert.True (cameraCar.activeSelf);
		panel.name = "MainPanel";
		Frames (1);
		Assert.False (cameraCar.activeSelf);
		panel.name = "CarSelection";
		Frames (1);
		panel.name = "TrackSelection";
		Frames (1);
		Assert.False (cameraCar.activeSelf);
		cameraCar.SetActive (true);
		panel.name = "Settings";
		Frames (1);
		Assert.True (cameraCar.activeSelf);
	}
}
