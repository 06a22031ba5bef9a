/*
 * Drives the title screen: Start moves it to y = 100, records it as the old interface and
 * subscribes to button, key and loading events, and each handled click plays a click sound before
 * opening a link or loading another screen. Handlers are removed on disable or destroy, and the
 * loading handler also removes itself after its first call.
 */
using UnityEngine;

public class TitleScreenManager : MonoBehaviour {
    private bool firstRun = false;
    
	void Start()
	{
		Debug.Log("Start Title Screen");
        transform.position = new Vector3(0,100,0);
		ProjectReferences.oldInterface = gameObject.name;
        LoadingEvents.onNewInterfaceLoadingDone += TitleScreenLoadingDone;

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
		Debug.Log("EnableTitleScreen");
		ButtonEvents.onButtonClick += PerformClickActionsTitleScreen;
		
		KeyEvents.onKeyPressed += KeyPressedEventHandler;
	}
	
	public void DisableInterface()
	{
        Debug.Log("DISABLE TITLE SCREEN");
		ButtonEvents.onButtonClick -= PerformClickActionsTitleScreen;

		KeyEvents.onKeyPressed -= KeyPressedEventHandler;

        LoadingEvents.onNewInterfaceLoadingDone -= TitleScreenLoadingDone;
	}



    /// <summary>
    /// Runs on the first interface load after Start, whatever was loaded, and unsubscribes itself;
    /// only when that interface is named TitleScreen is the stored first-run flag read and, if set,
    /// saved back as false.
    /// </summary>
    private void TitleScreenLoadingDone(GameObject currentInterface)
    {
        Debug.Log("titlescreen loading done");

        if (currentInterface.name == "TitleScreen")
        {
            SaveManager.Load(SaveManager.SavedItems.FirstRun, out firstRun, true);

            if (firstRun)
            {
                firstRun = false;
                SaveManager.Save(SaveManager.SavedItems.FirstRun, firstRun);
            }
        }

        LoadingEvents.onNewInterfaceLoadingDone -= TitleScreenLoadingDone;
    }

	private void KeyPressedEventHandler(KeyCode keyName){
		// Escape opens the exit popup only while the input manager's main camera is the GUI
		// camera.
		if(ProjectReferences.InputManagerRef.mainCamera == ProjectReferences.guiCameraRef && keyName == KeyCode.Escape)
		{
			ProjectReferences.GameManagerRef.LoadPopup("ExitPopup", string.Empty, string.Empty, null);
		}
	}
	
	private void PerformClickActionsTitleScreen(string buttonName)
	{
		Debug.Log ("title:" + buttonName);

        // More games button
        if (buttonName == "MoreGamesButton")
        {
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");
			ProjectReferences.MoreGamesLink("titleScreen");
        }

        // Game Logo
        if (buttonName == "LogoButton")
        {
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");
			ProjectReferences.LogoLink("titleScreen");
        }


		if (buttonName == "get-it-on-google-play")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");
			ProjectReferences.GetItOnGooglePlay();
		}

        // Play button
        if (buttonName == "PlayButton")
        {
			// Unsubscribes first so no further clicks reach this screen while the main game loads.
			DisableInterface();			
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");
            ProjectReferences.GameManagerRef.LoadMainGame();
        }

        // Settings button
        if (buttonName == "SettingsButton")
        {
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");
            ProjectReferences.GameManagerRef.LoadInterface("Settings");
        }


	}
    
}
