using UnityEngine;

/// <summary>
/// The player's saved currency and unlocks, kept in PlayerPrefs.
/// </summary>
public static class PlayerData {

	public static void AddCurrency(int amount){
		PlayerPrefs.SetInt ("Currency", PlayerPrefs.GetInt ("Currency") + amount);
		PlayerPrefs.Save ();
	}

	// A car or track is unlocked when its name is saved as 1.
	public static void Unlock(string name){
		PlayerPrefs.SetInt (name, 1);
		PlayerPrefs.Save ();
	}
}
