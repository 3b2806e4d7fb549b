/// <summary>
/// What one finishing rank earns; an empty unlock name unlocks nothing.
/// </summary>
[System.Serializable]
public class RaceRewards {

	public int currency;
	public string carUnlock = string.Empty;
	public string trackUnlock = string.Empty;
}
