/*
 * Persistent controller for scene and interface flow. It survives scene loads, runs the startup
 * chain from saved data to the title screen, and starts level, title, game-over and upgrade loads
 * through AssetsLoader. Each load subscribes a private handler to a LoadingEvents event, and the
 * handler removes itself when it fires, so each load gets one callback. Input moves between the
 * GUI and popup cameras around loads and popups, and the ProjectReferences flags
 * transitionIsActive and popupIsActive follow that flow.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	/// <summary>
	/// Static, so the flag outlives the scene reloads that bring in fresh copies of this object.
	/// The first Awake claims it.
	/// </summary>
	private static bool created = false;
	public bool showDebugText;
	public bool skipIntro;	
	private bool inLevel=false;
	/// <summary>
	/// Counts LoadMainGame calls. Once it passes 4, GameOverManager hides its link buttons and
	/// shows the thumbs group instead.
	/// </summary>
	public static int numberOfLevelRestart;
	public static int reclamaRandom;
	
	private void Awake() {
		if (!created) {
			Debug.Log("First time");
			// this is the first instance - make it persist
			DontDestroyOnLoad (this.gameObject);
			created = true;
		} else {
			// this must be a duplicate from a scene reload - DESTROY!
			Debug.Log ("exists");
			DestroyImmediate (this.gameObject);
		}
	}

	// Use this for initialization
	private void Start () {
		Debug.Log("Start");
		ProjectReferences.MakeTitleReferences();
	}

	public void GeneralInitializationsComplete() {
		ProjectReferences.InputManagerRef.enabled=true;
		ProjectReferences.InputManagerRef.SetCamera(ProjectReferences.guiCameraRef);
		LoadSavedItems (); 
	}

	//Load the player items
	private void LoadSavedItems(){
		ProjectReferences.LoadLocalSave();
		ContinueLoadingSavedItems();
		ProjectReferences.initialCameraPoz=ProjectReferences.mainCameraRef.transform.position;
		ProjectReferences.initialCameraRot=ProjectReferences.mainCameraRef.transform.localEulerAngles;
		Debug.Log("Load Items");
	}

	//continue loading player save items
	private void ContinueLoadingSavedItems(){
		GeneralFunctions.StopLoadingIndicator();
		//check if we are in the title screen
		if(Application.loadedLevelName=="TitleScreen"){
			if(!skipIntro)
				LoadItemsComplete();
			else
				ShowTitleScreen();

		}
		//if we are not on the title screen, we are on the game scene
		else{
			inLevel=true;
			StartGame();
		}
	}

	//All the items are loaded
	public void LoadItemsComplete(){
		Debug.Log("Load items complete");
		ShowAds();
	}
	
	private void ShowAds(){
		ShowTitleScreen();
	}

	public void ShowTitleScreen(){
		Debug.Log("Show title screen");
		LoadInterface("TitleScreen");
		ProjectReferences.SoundManagerRef.AddLoopSound("MainSound",true);
	}

	public void LoadMainGame(){
		ProjectReferences.transitionIsActive=true;
		Debug.Log("Game Manager -> Load main game");
		ProjectReferences.AssetsLoaderRef.LoadNewLevel("Testing_torrinia",false);
		// The handler is added right after the load starts. MiddleTransitionReached unsubscribes
		// itself, then builds the level references.
		LoadingEvents.onMiddleTransitionReached+=MiddleTransitionReached;
		ScriptsManager.DisableInput();
		ProjectReferences.popupCameraRef.SetActive(true);
		numberOfLevelRestart++;
	}

	private void MiddleTransitionReached(){
		LoadingEvents.onMiddleTransitionReached-=MiddleTransitionReached;
		StartGame();
	}

	private void StartGame(){
		Debug.Log("Start game");
		ProjectReferences.MakeLevelReferences();
	}

	/// <summary>
	/// During a transition, StartLevel waits for NewInterfaceLoaded, which calls it when a whole
	/// scene is loaded (null interface) and that scene is Testing_torrinia.
	/// </summary>
	public void LevelInitializationsComplete(){
		ScriptsManager.EnableGameScripts();
		// True when reached through LoadMainGame, whose transition is continued here. False when
		// the game scene was opened directly through ContinueLoadingSavedItems.
		if(ProjectReferences.transitionIsActive){
			Debug.Log("CONTINUE TRANSITION");
			ProjectReferences.AssetsLoaderRef.ContinueLevelTransition();
			LoadingEvents.onNewInterfaceLoadingDone+=NewInterfaceLoaded;
		}
		else{
			Debug.Log("NO TRANSITION");
			ProjectReferences.LevelManagerRef.StartLevel();
		}
	}
	
	//A new interface has been loaded
	private void NewInterfaceLoaded(GameObject currentInterface){
		ProjectReferences.MakeCameraRef();
		// Hides the popup camera that LoadMainGame showed during the load. Input goes back to the
		// GUI camera further down.
		ProjectReferences.popupCameraRef.SetActive(false);
		Debug.Log("Game Manager -> NewInterfaceLoaded");
		if(currentInterface!=null){
			Debug.Log("interface loaded-> " + currentInterface.name);
		}
		else{
			if(Application.loadedLevelName=="Testing_torrinia"){
				Debug.Log("scene loaded-> " + Application.loadedLevelName);
				ProjectReferences.LevelManagerRef.StartLevel();
			}
			else
				Debug.Log("scene loaded-> " + Application.loadedLevelName);
		}
		ProjectReferences.currentInterface=currentInterface;
		ScriptsManager.EnableInput(ProjectReferences.guiCameraRef);
		LoadingEvents.onNewInterfaceLoadingDone-=NewInterfaceLoaded;
		ProjectReferences.transitionIsActive=false;
		
	}
	
	//load the title screen
	public void LoadTitleScreen(){
		Debug.Log("Load title screen");
		ProjectReferences.transitionIsActive=true;
		ProjectReferences.AssetsLoaderRef.LoadInterfaceInNewLevel("TitleScreen","TitleScreen",true);
		ScriptsManager.DisableInput();
		LoadingEvents.onNewInterfaceLoadingDone+=NewInterfaceLoaded;

	}
	
	//Load popup
	public void LoadPopup(string popupName,string parentPopup="",string message="",Sprite sprite=null){
		Debug.Log("Load popup");
		GameObject popup=ProjectReferences.AssetsLoaderRef.LoadPopup(popupName);
		// Attaches the popup behaviour by name at load time. Unknown names get the plain
		// PopupManager, and InfoPopup is the only case with no parent set. InGameMenu also pauses
		// the level.
		switch (popupName) {
		case "InGameMenu": 
			popup.AddComponent<InGamePopup>().SetParent(parentPopup);
			ProjectReferences.LevelManagerRef.PauseGame();
			break;
		case "NotEnoughMoneyPopup":
			popup.AddComponent<NotEnoughMoneyPopup>().SetParent(parentPopup);
			break;
		case "ExitPopup":
			popup.AddComponent<ExitPopup>().SetParent(parentPopup);
			break;
		case "GenericPopup":
			popup.AddComponent<GenericPopup>().SetParent(parentPopup);			
			// An empty message skips SetPopupMessage, but SetPopupPicture runs even when sprite is
			// null.
			if(message!=string.Empty)
				popup.GetComponent<GenericPopup>().SetPopupMessage(message);
			popup.GetComponent<GenericPopup>().SetPopupPicture(sprite);
			break;
		case "InfoPopup":
			popup.AddComponent<InfoPopup>();
			break;
		default:
			popup.AddComponent<PopupManager>().SetParent(parentPopup);
			break;

		}
		
		ProjectReferences.popupCameraRef.SetActive(true);
		// Input stays on the popup camera until PopupDestroyed reports the popup closed.
		ScriptsManager.EnableInput(ProjectReferences.popupCameraRef);
		LoadingEvents.onPopupDestroyedDone+=PopupDestroyed;
		ProjectReferences.popupIsActive=true;
	}

	//load a given interface
	public void LoadInterface(string interfaceName){
		Debug.Log("Interface loaded" + ProjectReferences.currentInterface);
		ProjectReferences.AssetsLoaderRef.LoadNewInterface(interfaceName,ProjectReferences.currentInterface,true);
		LoadingEvents.onNewInterfaceLoadingDone+=NewInterfaceLoaded;

	}
	
	//Popup destroyed
	private void PopupDestroyed(GameObject currentPopup,bool closed){
		Debug.Log("POPUP DESTROYED closed= "+closed);
		// Input returns to the GUI camera only when closed is true. A false call leaves input and
		// the popup camera as they are, but still clears popupIsActive and the subscription.
		if(closed){
			ScriptsManager.EnableInput(ProjectReferences.guiCameraRef);
			ProjectReferences.popupCameraRef.SetActive(false);
		}
		LoadingEvents.onPopupDestroyedDone-=PopupDestroyed;
		ProjectReferences.popupIsActive=false;
	}


	public void GameOver(){
		ProjectReferences.transitionIsActive=true;
		// Passes GameOver and TitleScreen to LoadInterfaceInNewLevel. It disables the LevelManager
		// component, so its Update no longer runs.
		ProjectReferences.AssetsLoaderRef.LoadInterfaceInNewLevel("GameOver","TitleScreen",true);
		ScriptsManager.DisableInput();
		LoadingEvents.onNewInterfaceLoadingDone+=NewInterfaceLoaded;
		ProjectReferences.LevelManagerRef.enabled=false;
	}

	/// <summary>
	/// Follows the same sequence as GameOver, but for the Upgrades interface. transitionIsActive is
	/// left unchanged here.
	/// </summary>
	public void LoadUpgrades(){
		ProjectReferences.AssetsLoaderRef.LoadInterfaceInNewLevel("Upgrades","TitleScreen",true);
		ScriptsManager.DisableInput();
		LoadingEvents.onNewInterfaceLoadingDone+=NewInterfaceLoaded;
		ProjectReferences.LevelManagerRef.enabled=false;
	}

	public static void setReclamaRandom() {
		// The int overload of Random.Range excludes its upper bound, so the result is 1, 2 or 3.
		reclamaRandom=Random.Range(1,4);
		Debug.Log("RECLAMA RANDOM: "+reclamaRandom);
	}
}
