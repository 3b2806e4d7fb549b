using UnityEngine;

/// <summary>
/// Plays the game's sounds by name and keeps the game's volume.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager instance;
	public AudioSource audioSource;
	public AudioClip[] sounds;
	public float volume = 1;

	void Awake(){
		instance = this;
	}

	// With interrupt off, a sound already playing is not cut short.
	public void PlaySound(string soundName, bool interrupt){
		if (!interrupt && audioSource.isPlaying) {
			return;
		}
		foreach (AudioClip sound in sounds) {
			if (sound.name == soundName) {
				audioSource.clip = sound;
				audioSource.Play ();
			}
		}
	}

	public void SetVolume(){
		AudioListener.volume = volume;
	}
}
