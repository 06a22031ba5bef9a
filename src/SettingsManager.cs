using UnityEngine;

/// <summary>
/// The Settings screen: switches music and sound effects on and off and saves the choice; the
/// close button or Escape goes back to the title screen.
/// </summary>
public class SettingsManager : MonoBehaviour {
	private TextMesh musicText;
	private TextMesh soundText;

	void Start()
	{
		Debug.Log("Start Settings");
		// Places the screen at y = 100, before the GUI camera.
		transform.position = new Vector3(0,100,0);
		ProjectReferences.oldInterface = gameObject.name;
		musicText = GameObject.Find("MusicText").GetComponent<TextMesh>();
		soundText = GameObject.Find("SoundText").GetComponent<TextMesh>();
		UpdateTexts();

		EnableInterface();
	}

	void OnDisable()
	{
		DisableInterface();
	}

	void OnDestroy()
	{
		DisableInterface();
	}

	public void EnableInterface()
	{
		Debug.Log("EnableSettings");
		ButtonEvents.onButtonClick += PerformClickActionsSettings;
		KeyEvents.onKeyPressed += KeyPressedEventHandler;
	}

	public void DisableInterface()
	{
		Debug.Log("DISABLE SETTINGS");
		ButtonEvents.onButtonClick -= PerformClickActionsSettings;
		KeyEvents.onKeyPressed -= KeyPressedEventHandler;
	}

	private void KeyPressedEventHandler(KeyCode keyName){
		// Escape only reacts while the GUI camera is the main camera.
		if(ProjectReferences.InputManagerRef.mainCamera == ProjectReferences.guiCameraRef && keyName == KeyCode.Escape)
		{
			CloseSettings();
		}
	}

	private void PerformClickActionsSettings(string buttonName)
	{
		Debug.Log ("settings:" + buttonName);

		if (buttonName == "MusicButton")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");
			SoundManager.ChangeMusicState();
			SaveSettings();
		}

		if (buttonName == "SoundButton")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");
			SoundManager.ChangeFxState();
			SaveSettings();
		}

		if (buttonName == "CloseButtonSettings")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");
			CloseSettings();
		}
	}

	/// <summary>
	/// Saved as the in-game menu saves them, at once, so the choice persists.
	/// </summary>
	private void SaveSettings()
	{
		SaveManager.Save(SaveManager.SavedItems.FxVolume, SoundManager.fxOn);
		SaveManager.Save(SaveManager.SavedItems.MusicVolume, SoundManager.musicOn);
		UpdateTexts();
	}

	private void UpdateTexts()
	{
		musicText.text = "Music: " + (SoundManager.musicOn ? "On" : "Off");
		soundText.text = "Sound: " + (SoundManager.fxOn ? "On" : "Off");
	}

	private void CloseSettings()
	{
		// Handlers are removed first so clicks don't reach this screen while it goes.
		DisableInterface();
		ProjectReferences.GameManagerRef.LoadInterface("TitleScreen");
	}
}
