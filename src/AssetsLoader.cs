using UnityEngine;
//Scrip that loads respectively destroys levels, interfaces and prefabs
public class AssetsLoader : MonoBehaviour {
    //This var is a boolean in order to decide if is time to show or not debugMessages during our code. It will make it easier later when it comes for publishing
    public static bool showDebugMessages = true;

    private bool loadInterface;
    private bool continueTransition;
    
    private string interfaceToLoad;
    private string levelToLoad;
    
    private GameObject currentLoadingInterface;
    private GameObject currentInterface;
    
    private LoadingScript  LoadingScriptInstance;
	
	void Start () {

	}
	
	void Update () {

	}
	
	//This function load a new interface 
	public  void LoadNewInterface(string interfaceName, GameObject _currentInterface, bool autoTransition = true)
	{
        GameObject _currentLoadingScreen = GameObject.Instantiate(Resources.Load("Interfaces/LoadingScreen")) as GameObject;
		_currentLoadingScreen.GetComponent<LoadingScript>().StartInterfaceTransition();
		
		interfaceToLoad = interfaceName;
		currentInterface = _currentInterface;
		continueTransition = autoTransition;
		// Only one transition may run at a time, because the target names and flags live in shared
		// fields that each call overwrites.
		LoadingEvents.onPositiveLoadingTransitionDone += ContinueLoadingInterface;
	}
	
	private void ContinueLoadingInterface(LoadingScript LoadingScriptRef)
	{
		Debug.Log("Continue loading interface");
		
		// The handler unsubscribes itself first so it runs once for each LoadNewInterface call.
		LoadingEvents.onPositiveLoadingTransitionDone -= ContinueLoadingInterface;
		Destroy(currentInterface);
		LoadingScriptInstance = LoadingScriptRef;
		currentLoadingInterface = Instantiate(Resources.Load("Interfaces/" + interfaceToLoad)) as GameObject;
        // Instantiate appends "(Clone)" to the name, so the resource name is restored for later
        // lookups.
        currentLoadingInterface.name = interfaceToLoad;
		// When autoTransition is false, the loading screen holds at its midpoint until someone
		// calls ContinueInterfaceTransition.
		if(continueTransition)
		{
			ContinueInterfaceTransition();
		}
		else
		{
			LoadingEvents.MiddleTransitionReached();				
		}
	}
	
	public void ContinueInterfaceTransition()
	{
		continueTransition = false;
		LoadingScriptInstance.ContinueInterfaceTransition();
		LoadingEvents.onNegativeLoadingTransitionDone += LoadingInterfaceComplete;
	}
	
	private void LoadingInterfaceComplete()
	{
		LoadingEvents.onNegativeLoadingTransitionDone -= LoadingInterfaceComplete;
		
		// This runs after the old interface was destroyed, so that interface's assets are no
		// longer referenced and can be released.
		Resources.UnloadUnusedAssets();
		
		Debug.Log(currentLoadingInterface + " was loaded");

        LoadingEvents.NewInterfaceLoadingDone(currentLoadingInterface);

	}
	
	//This function loads a new level AFTER it finishes the transition
	public void LoadNewLevel(string levelName, bool autoTransition = true)
	{
		Debug.Log("I LoadNewLevel");
		
		GameObject _currentLoadingScreen = GameObject.Instantiate(Resources.Load("Interfaces/LoadingScreen")) as GameObject;
		_currentLoadingScreen.GetComponent<LoadingScript>().StartLevelTransition();
		
		levelToLoad = levelName;
		continueTransition = autoTransition;
		LoadingEvents.onPositiveLoadingTransitionDone += BeginLoadingLevelProcess;
	}
	
	//After the transition is done, it actually starts the process of laoding a new level
	private void BeginLoadingLevelProcess(LoadingScript instance)
	{
        Debug.Log("II BeginLoadingLevelProcess");
		LoadingScriptInstance = instance;

        Application.LoadLevel(levelToLoad);	
		LoadingEvents.onPositiveLoadingTransitionDone -= BeginLoadingLevelProcess;

	}
	
	//When the loading of the level is done, another interface is loaded
	void OnLevelWasLoaded(int iLevel)
	{
        Debug.Log("III OnLevelWasLoaded" + Application.loadedLevelName);
		if(continueTransition)
		{
			ContinueLevelTransition();
		}
		else
		{
			LoadingEvents.MiddleTransitionReached();				
		}
	}
	
	public void ContinueLevelTransition()
	{
		Debug.Log("IV ContinueLevelTransition");
		continueTransition = false;
		
		// loadInterface is set only by LoadInterfaceInNewLevel. In that case the interface is
		// instantiated into the freshly loaded scene instead of just finishing the level
		// transition, and only its own completion handler runs.
		if(loadInterface)
		{
			ContinueLoadingInterfaceInNewScene();
		}
		else
		{
			LoadingScriptInstance.ContinueLevelTransition();			
			LoadingEvents.onNegativeLoadingTransitionDone += LoadingLevelComplete;
		}
	}

	private void LoadingLevelComplete()
	{
		Debug.Log("V LoadingLevelComplete");

		LoadingEvents.onNegativeLoadingTransitionDone -= LoadingLevelComplete;
		
		Resources.UnloadUnusedAssets();

        LoadingEvents.NewInterfaceLoadingDone(currentLoadingInterface);
	}	
	
	//This function laods an interface in another scene and NOT the current 
	public void LoadInterfaceInNewLevel(string interfaceName, string levelName, bool autoTransition = true)
	{
		continueTransition = autoTransition;
		
		GameObject _currentLoadingScreen = GameObject.Instantiate(Resources.Load("Interfaces/LoadingScreen")) as GameObject;
		_currentLoadingScreen.GetComponent<LoadingScript>().StartLevelTransition();
		
		levelToLoad = levelName;
		interfaceToLoad = interfaceName;
		
		LoadingEvents.onPositiveLoadingTransitionDone += BeginLoadingLevelProcessForNewInterface;
	}
	
	private void BeginLoadingLevelProcessForNewInterface(LoadingScript instance)
	{
		// The handler is removed before the load so that one call triggers exactly one scene load.
		LoadingEvents.onPositiveLoadingTransitionDone -= BeginLoadingLevelProcessForNewInterface;
		loadInterface = true;
        LoadingScriptInstance = instance;

		Application.LoadLevel(levelToLoad);
			
		
	}
	
	private void ContinueLoadingInterfaceInNewScene()
	{
		loadInterface = false;
		
		currentLoadingInterface = Instantiate(Resources.Load("Interfaces/" + interfaceToLoad)) as GameObject;
        currentLoadingInterface.name = interfaceToLoad;
        LoadingScriptInstance.ContinueInterfaceTransition();

        
		LoadingEvents.onNegativeLoadingTransitionDone += LoadingLevelAndInterfaceComplete;
	}
	
	private void LoadingLevelAndInterfaceComplete()
	{
		LoadingEvents.onNegativeLoadingTransitionDone -= LoadingLevelAndInterfaceComplete;

		Resources.UnloadUnusedAssets();

        LoadingEvents.NewInterfaceLoadingDone(currentLoadingInterface);
	}
	
	//This function loads a new popup
	public GameObject LoadPopup(string type="")
	{
		// If nothing matches the type under Resources/Popups, Resources.Load returns null and
		// Instantiate fails.
		GameObject currentPopup = Instantiate(Resources.Load("Popups/" + type)) as GameObject;
        currentPopup.name = type;
		return currentPopup;
	}
}
