/*
 * Drives the game-over screen. Start runs once when the screen appears: it computes the run's
 * score, updates the saved best score and coin total, fills the text meshes, and shows link
 * buttons or thumbnails depending on how many games were started. It then subscribes to button and
 * key events, and OnDestroy removes both handlers so the static events keep no handler of a
 * destroyed screen. Each button name maps to a click sound plus a GameManager navigation or an
 * outbound link.
 */
using UnityEngine;

public class GameOverManager : MonoBehaviour {

	/// <summary>
	/// Static, so the count of game-over screens carries across scene loads for the whole session.
	/// </summary>
	public static int restarts=0;
	SpriteRenderer totalCoinsText, levelCoinsText, distanceText;
	private Sprite[] Sprites;
	private TextMesh coinsValue, levelText, levelCoinsValue, distanceTextValue;  
	private float highScore;
	private bool firstUpgrade=false;
	// Use this for initialization
	void Start () {			
		restarts++;
		transform.position=new Vector3(0f,100f,0f);

		// The score folds level and distance together as currentLevel * 1000 + distance, truncated
		// to an int. For example, level 3 with distance 245.7 gives 3245. The result becomes text
		// here and is parsed back into a float below.
		string distances = ((int)(ProjectReferences.currentLevel * 1000 + ProjectReferences.distance)).ToString();
		// From the fifth LoadMainGame call on, the two link buttons are hidden and the thumbs
		// group is shown.
		if (GameManager.numberOfLevelRestart > 4) {
			GameObject.Find ("MoreGamesButton").SetActive (false);
			GameObject.Find ("LogoButton").SetActive (false);
			GameObject.Find ("thumbs").SetActive (true);
		} else {
			GameObject.Find ("MoreGamesButton").SetActive (true);
			GameObject.Find ("LogoButton").SetActive (true);
			GameObject.Find ("thumbs").SetActive (false);
		}
		highScore = 0f;
		float distance = 0f;

		SaveManager.Load (SaveManager.SavedItems.TotalScore , out highScore , highScore);
		float.TryParse(distances, out distance);
		// A tie does not count as a new record. In that case the HIGHSCORE marker is destroyed and
		// the stored value is kept.
		if (distance > highScore) {
			highScore = distance;
			SaveManager.Save(SaveManager.SavedItems.TotalScore , highScore);
		} else {
			Destroy (GameObject.Find ("HIGHSCORE")); 
		}
		// Coins are saved on every game over, whether or not the score beat the record.
		SaveManager.Save (SaveManager.SavedItems.Coins , ProjectReferences.coins);
		Debug.Log ("highscore" + highScore);
		coinsValue = GameObject.Find ("CoinValueText").GetComponent<TextMesh> ();
		coinsValue.text = ProjectReferences.coins.ToString ();
		levelText = GameObject.Find ("LevelText").GetComponent<TextMesh> ();
		levelText.text = ProjectReferences.currentLevel.ToString ();
		levelCoinsValue = GameObject.Find ("CoinsLevel").GetComponent<TextMesh> ();
		levelCoinsValue.text = ProjectReferences.levelCoins.ToString ();
		distanceTextValue = GameObject.Find ("DistanceText").GetComponent<TextMesh> ();
		distanceTextValue.text = (((int)(ProjectReferences.currentLevel * 1000 + ProjectReferences.distance)).ToString ());
		EnableInterface ();
	}

	void OnDestroy(){
		DisableInterface();
	}

	public void EnableInterface(){
		Debug.Log("EnablePopupManager add click actions");
		ButtonEvents.onButtonClick+=PerformClickActionsGameOver;
		KeyEvents.onKeyPressed+=KeyPressedEventHandler;
	}
	
	public virtual void DisableInterface(){
		Debug.Log("DISABLE POPUP MANAGER remove click actions");
		ButtonEvents.onButtonClick-=PerformClickActionsGameOver;
		KeyEvents.onKeyPressed-=KeyPressedEventHandler;
	}

	private void KeyPressedEventHandler(KeyCode keyName){
		// Escape returns to the title only while the input manager is on the GUI camera.
		// GameManager.LoadPopup moves input to the popup camera, so Escape is ignored while a
		// popup is open.
		if(ProjectReferences.InputManagerRef.mainCamera==ProjectReferences.guiCameraRef){
			if(keyName==KeyCode.Escape){
				ProjectReferences.GameManagerRef.LoadTitleScreen();
			}
		}
		
	}

	/// <summary>
	/// Each name is tested on its own, and unlisted names do nothing. Every handled button plays
	/// Button3. Restart, Upgrade and ButtonMenu call showAds before anything else.
	/// </summary>
	public void PerformClickActionsGameOver(string buttonName){
		Debug.Log("aaaaa" + buttonName);
		if(buttonName=="MainMenuButton"){
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");
			Debug.Log("main Menu");
			ProjectReferences.GameManagerRef.LoadTitleScreen();
		}

		if(buttonName=="RestartButton"){
			showAds();
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");
			Debug.Log("Restart");
			ProjectReferences.GameManagerRef.LoadMainGame();
		}

		if(buttonName=="UpgradeButton"){
			showAds();
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");
			Debug.Log("Upgrade");
			ProjectReferences.GameManagerRef.LoadInterface("Upgrades");
		}

		if(buttonName=="ButtonMenu"){
			showAds ();
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");
		}

		if (buttonName == "MoreGamesButton") {
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");
			ProjectReferences.MoreGamesLink ("lostScreen");
		}

		if (buttonName == "LogoButton") {
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");
			ProjectReferences.LogoLink ("lostScreen");
		}

		if (buttonName == "3d-test-drive") {
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");
			ProjectReferences.ThumbOneLink ();
		}
		
		if (buttonName == "chaos-truck") {
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");
			ProjectReferences.ThumbTwoLink ();
		}
		
		if (buttonName == "station-wagun") {
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");
			ProjectReferences.ThumbThreeLink ();
		}
	}

	private void showAds(){
	}

	//load the upgrades	
	private void LoadUpgrades(){
		Debug.Log("DESTROY POPUP");
		Destroy(gameObject);
		LoadingEvents.PopupDestroyedDone(gameObject,false);
		ProjectReferences.GameManagerRef.LoadPopup("Upgrades",name);
	}

	private void AllLoaded(){
		GeneralEvents.onAllDone-=AllLoaded;		
		GeneralFunctions.StopLoadingIndicator();
		EnableInterface();
	}

	private void UpdateSprite(string spriteName, SpriteRenderer obj){
		foreach(Sprite sprite in Sprites){
			if(sprite.name==spriteName){
				obj.sprite=sprite;
			}
		}
	}
	
}
