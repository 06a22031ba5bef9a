/*
 * Holds static references to the manager components of the title and level scenes, plus game state
 * that other scripts share without any lookups. MakeTitleReferences and MakeLevelReferences each
 * find the cameras and take components off a named holder object. Each then runs Reset and
 * notifies GameManager, and the level call reuses the GameManager that the title call found.
 * LoadLocalSave fills the upgrade values and coins from SaveManager, separately from Reset. The
 * link methods derive a referrer host from the page URL, then either navigate the hosting page or
 * open a URL, and some also send a named event.
 */
using UnityEngine;
using System;

public class ProjectReferences : MonoBehaviour {

	public static AssetsLoader AssetsLoaderRef;
	public static InputManager InputManagerRef;
	public static InGameInterface InGameInterfaceRef;
	public static GameManager GameManagerRef;
	public static SoundManager SoundManagerRef;
	public static LevelManager LevelManagerRef;
	public static CarController CarControllerRef;
	public static RoadManager RoadManagerRef;
	public static CustomTween CustomTweenRef;
	public static BotManager BotManagerRef;
	public static ExplosionManager ExplosionManagerRef;
	public static ObstacleManager ObstacleManagerRef;
	public static BonusManager BonusManagerRef;
	public static TimeManager TimeManagerRef;
	
	public static GameObject mainCameraRef, guiCameraRef, popupCameraRef;
	
	/// <summary>
	/// Of these flags, only gameOver is written in this class; the others are set and read by other
	/// scripts.
	/// </summary>
	public static bool allReferencesDone;
	public static bool isPause;
	public static bool popupIsActive;
	public static bool transitionIsActive;
	
	public static bool gameOver;
	
	public static GameObject currentInterface;
	public static string oldInterface;
	
	public static Vector3 initialCameraPoz, initialCameraRot;
	
	/// <summary>
	/// Filled by LoadLocalSave, which passes the matching default field below as the fallback
	/// argument.
	/// </summary>
	public static float acceleration;
	public static float maxLife;
	public static float maxTime;
	
	public static int coins;
	public static int levelCoins;
	public static float maxLevelSpeed;
	
	/// <summary>
	/// Reset starts these at 25 for bots, 70 for obstacles, 100 for life, 212 for time and 280 for
	/// coins.
	/// </summary>
	public static float distanceToNextBot;
	public static float distanceToNextObstacle;
	public static float distanceToNextTimeBonus;
	public static float distanceToNextLifeBonus;
	public static float distanceToNextCoinBonus;
	
	public static int currentLevel;
	
	public static float levelDistance;
	public static float distance;
	
	public static float defaultAcceleration = 10f;
	public static float defaultTime = 20;
	public static float defaultLife = 100f;
	
	/// <summary>
	/// GameObject.Find returns only active objects, so a popup camera that MakeTitleReferences hid
	/// is switched back on before the lookup. Unity's object bool test is false for null and also
	/// for a camera destroyed with an unloaded scene, so those cases are skipped.
	/// </summary>
	public static void MakeCameraRef ()
	{
		mainCameraRef = GameObject.Find("Main Camera");
		guiCameraRef = GameObject.Find("GUI Camera");
		if(popupCameraRef)
		{
			popupCameraRef.SetActive(true);
		}
		popupCameraRef = GameObject.Find("Popup Camera");
	}
	/// <summary>
	/// All five components must sit on GeneralScriptsHolder. GameManager is notified last, so it
	/// sees every reference and the reset state.
	/// </summary>
	public static void MakeTitleReferences ()
	{
		MakeCameraRef();
		GameObject scriptsHolderRef = GameObject.Find("GeneralScriptsHolder");
		
		InputManagerRef 						= scriptsHolderRef.GetComponent<InputManager>();
		GameManagerRef 							= scriptsHolderRef.GetComponent<GameManager>();
		CustomTweenRef 							= scriptsHolderRef.GetComponent<CustomTween>();
		AssetsLoaderRef 						= scriptsHolderRef.GetComponent<AssetsLoader>();
		SoundManagerRef 						= scriptsHolderRef.GetComponent<SoundManager>();
		
		SoundManagerRef.SetCamera(mainCameraRef);
		
		// The camera is hidden only after Find has located it. This throws if no active Popup
		// Camera existed.
		popupCameraRef.SetActive(false);
		
		Reset();
		
		GameManagerRef.GeneralInitializationsComplete();
	}
	/// <summary>
	/// GameManagerRef is not assigned here, so MakeTitleReferences must have run earlier for the
	/// final call to reach a GameManager.
	/// </summary>
	public static void MakeLevelReferences ()
	{
		Debug.Log ("Make level references");
		MakeCameraRef();
		GameObject scriptsHolderRef = GameObject.Find("ScriptsHolder");
		
		InGameInterfaceRef 						 = scriptsHolderRef.GetComponent<InGameInterface>();
		LevelManagerRef 						 = scriptsHolderRef.GetComponent<LevelManager>();
		CarControllerRef 						 = scriptsHolderRef.GetComponent<CarController>();
		RoadManagerRef 							 = scriptsHolderRef.GetComponent<RoadManager>();
		BotManagerRef 							 = scriptsHolderRef.GetComponent<BotManager>();
		ExplosionManagerRef 					 = scriptsHolderRef.GetComponent<ExplosionManager>();
		ObstacleManagerRef 						 = scriptsHolderRef.GetComponent<ObstacleManager>();
		BonusManagerRef 						 = scriptsHolderRef.GetComponent<BonusManager>();
		TimeManagerRef 							 = scriptsHolderRef.GetComponent<TimeManager>();
		
		Reset();
		
		GameManagerRef.LevelInitializationsComplete();
	}
	/// <summary>
	/// Neither setup method calls this, so coins and upgrades keep their old values until it is
	/// called.
	/// </summary>
	public static void LoadLocalSave ()
	{
		SaveManager.Load(SaveManager.SavedItems.Acceleration, out acceleration, defaultAcceleration);
		SaveManager.Load(SaveManager.SavedItems.MaxLife, out maxLife, defaultLife);
		SaveManager.Load(SaveManager.SavedItems.MaxTime, out maxTime, defaultTime);
		SaveManager.Load(SaveManager.SavedItems.Coins, out coins, 0);
	}
	/// <summary>
	/// Reloads the sound toggles and restarts sound, then returns per-run values to their start:
	/// level 0, no level coins, maxLevelSpeed 50 and levelDistance 1000. Saved coins and upgrades
	/// are untouched.
	/// </summary>
	public static void Reset ()
	{
		SaveManager.Load(SaveManager.SavedItems.FxVolume, out SoundManager.fxOn, true);
		
		SaveManager.Load(SaveManager.SavedItems.MusicVolume, out SoundManager.musicOn, true);
		SoundManager.StartSound();
		
		gameOver										= false;
		distance										= 0;
		
		currentLevel 									= 0;
		levelCoins										= 0;
		maxLevelSpeed									= 50f;
		
		distanceToNextBot 								= 25f;
		distanceToNextObstacle 							= 70f;
		distanceToNextTimeBonus 						= 212f;
		distanceToNextCoinBonus 						= 280f;
		distanceToNextLifeBonus 						= 100f;
		levelDistance									= 1000f;
	}
	
	#region links
	
	public static void PreloaderLink()
	{
		Debug.Log("preloader clicked");
		string refUrl;
		try
		{
			refUrl 									= Application.absoluteURL.Split('/')[2].Replace("www.", string.Empty);
		}
		catch
		{
			// A URL with fewer than three parts throws on the index and falls back to the whole
			// URL. A null URL throws on Split and leaves refUrl null, which the ?? below turns
			// into an empty string.
			refUrl 									= Application.absoluteURL;
		}
		
		// ExternalEval runs script in the hosting page and replaces the parent frame's location,
		// so it only has an effect when the game runs inside a web page.
		Application.ExternalEval("parent.location.href='http://www.racing-portal.example/?utm-source=" + Uri.EscapeDataString(refUrl ?? string.Empty) + "&utm-medium=preloader-&utm-campaign=gt-supercar-challenge'");
	}
	/// <summary>
	/// Uses the same host extraction as PreloaderLink, but location is appended without escaping,
	/// so callers must pass text that is valid in a query string.
	/// </summary>
	public static void MoreGamesLink(string location)
	{
		Debug.Log("mg clicked");
		string refUrl;
		try
		{
			refUrl 									= Application.absoluteURL.Split('/')[2].Replace("www.", string.Empty);
		}
		catch
		{
			refUrl 									= Application.absoluteURL;
		}
		
		Application.ExternalEval("parent.location.href='http://www.racing-portal.example/?utm-source=" + Uri.EscapeDataString(refUrl ?? string.Empty) + "&utm-medium=more-games-" + location + "&utm-campaign=gt-supercar-challenge'");
	}
	/// <summary>
	/// Same as MoreGamesLink, but with a logo- medium prefix.
	/// </summary>
	public static void LogoLink(string location)
	{
		Debug.Log("logo clicked");
		string refUrl;
		try
		{
			refUrl 									= Application.absoluteURL.Split('/')[2].Replace("www.", string.Empty);
		}
		catch
		{
			refUrl 									= Application.absoluteURL;
		}
		
		Application.ExternalEval("parent.location.href='http://www.racing-portal.example/?utm-source=" + Uri.EscapeDataString(refUrl ?? string.Empty) + "&utm-medium=logo-" + location + "&utm-campaign=gt-supercar-challenge'");
	}
	
	/// <summary>
	/// Unlike the links above, this opens the URL with Application.OpenURL and does not escape
	/// refUrl; a null refUrl concatenates as an empty string.
	/// </summary>
	public static void ThumbOneLink()
	{
		Debug.Log ("thumb one clicked");
		GA.API.Design.NewEvent("Thumb1");
		
		string refUrl;
		try
		{
			refUrl 									= Application.absoluteURL.Split('/')[2].Replace("www.", string.Empty);
		}
		catch
		{
			refUrl 									= Application.absoluteURL;
		}
		
		Application.OpenURL("http://www.racing-portal.example/game/3d-test-drive/?utm-source=" + refUrl + "&utm-medium=congrats-thumb1&utm-campaign=gt-supercar-challenge");
	}
	/// <summary>
	/// Same steps as ThumbOneLink, with its own event name and target path.
	/// </summary>
	public static void ThumbTwoLink()
	{
		Debug.Log ("thumb two clicked");
		GA.API.Design.NewEvent("Thumb2");
		
		string refUrl;
		try
		{
			refUrl 									= Application.absoluteURL.Split('/')[2].Replace("www.", string.Empty);
		}
		catch
		{
			refUrl 									= Application.absoluteURL;
		}
		
		Application.OpenURL("http://www.racing-portal.example/game/chaos-truck/?utm-source=" + refUrl + "&utm-medium=congrats-thumb2&utm-campaign=gt-supercar-challenge");
	}
	public static void ThumbThreeLink()
	{
		Debug.Log ("thumb three clicked");
		GA.API.Design.NewEvent("Thumb3");
		
		string refUrl;
		try
		{
			refUrl 									= Application.absoluteURL.Split('/')[2].Replace("www.", string.Empty);
		}
		catch
		{
			refUrl 									= Application.absoluteURL;
		}
		
		Application.OpenURL("http://www.racing-portal.example/game/station-wagun/?utm-source=" + refUrl + "&utm-medium=congrats-thumb3&utm-campaign=gt-supercar-challenge");
	}
	
	/// <summary>
	/// Sends a named event and opens the store page without adding a referrer.
	/// </summary>
	public static void GetItOnGooglePlay ()
	{
		GA.API.Design.NewEvent("GetItOnGooglePlay");
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.gtsupercarchallenge");
	}
	
	#endregion
}
