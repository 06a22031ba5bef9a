using UnityEngine;

/// <summary>
/// Saved progress and settings, kept in PlayerPrefs under each item's name so they survive a
/// restart. Booleans are stored as the ints 1 and 0.
/// </summary>
public static class SaveManager {

	public enum SavedItems {
		showTutorial,
		Acceleration,
		MaxLife,
		MaxTime,
		Coins,
		FxVolume,
		MusicVolume,
		FirstRun,
		TotalScore,
		CurrentTime
	}

	/************************************************************
	* LOAD (the default is given when nothing is saved)
	************************************************************/
	public static void Load(SavedItems item, out bool value, bool defaultValue) {
		value = PlayerPrefs.GetInt(item.ToString(), defaultValue ? 1 : 0) == 1;
	}

	public static void Load(SavedItems item, out float value, float defaultValue) {
		value = PlayerPrefs.GetFloat(item.ToString(), defaultValue);
	}

	public static void Load(SavedItems item, out int value, int defaultValue) {
		value = PlayerPrefs.GetInt(item.ToString(), defaultValue);
	}

	/************************************************************
	* SAVE (written to disk at once)
	************************************************************/
	public static void Save(SavedItems item, bool value) {
		PlayerPrefs.SetInt(item.ToString(), value ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static void Save(SavedItems item, float value) {
		PlayerPrefs.SetFloat(item.ToString(), value);
		PlayerPrefs.Save();
	}

	public static void Save(SavedItems item, int value) {
		PlayerPrefs.SetInt(item.ToString(), value);
		PlayerPrefs.Save();
	}

	public static void Save(SavedItems item, string value) {
		PlayerPrefs.SetString(item.ToString(), value);
		PlayerPrefs.Save();
	}
}
