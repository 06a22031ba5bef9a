/*
 * Drives the in-game HUD. It keeps coin, distance, time and health displays in step with the game,
 * animates collected bonuses, slides a level or tutorial banner in and out on the popup camera,
 * and opens the in-game menu on a button, on Escape or on application pause. Handlers for buttons,
 * keys and bonuses are attached while the object is enabled. Bars are drawn by setting the
 * material's "_Cutoff" value, and a pulsing animation on each bar's parent is turned on only when
 * that bar crosses its threshold.
 */
using UnityEngine;

public class InGameInterface : MonoBehaviour {
	//ingame interface starts

	//reference vars
	public GameObject infoBar;
	public TextMesh infoBarText;
	public MeshRenderer healthBar;
	public MeshRenderer timeBar;
	public TextMesh coinText;
	public TextMesh healthText;
	public TextMesh timeText;
	public TextMesh distanceText;
	public GameObject[] collectableObjects;
	//end of reference vars


	//local vars
	private bool allowDisable;
	private bool timeAnimationActive=false;
	private bool healthAnimationActive=false;
	//end of local vars
	//functions
	void OnEnable() {	
		Debug.Log("Enable in game interface");
		ButtonEvents.onButtonClick += PerformClickActionsInGameInterface;
		KeyEvents.onKeyPressed+=KeyPressedEventHandler;
		GeneralEvents.onBonusCollected+=BonusCollected;
		// Both bar pulses start off and their flags are cleared, so the next SetTime or SetHealth
		// call decides again whether each pulse should run.
		healthBar.gameObject.transform.parent.GetComponent<Animation>().enabled=false;
		timeBar.gameObject.transform.parent.GetComponent<Animation>().enabled=false;
		timeAnimationActive = false;
		healthAnimationActive = false;
	}
	
	void OnDisable() {
		Debug.Log("Disable in game interface");
		ButtonEvents.onButtonClick -= PerformClickActionsInGameInterface;
		KeyEvents.onKeyPressed-=KeyPressedEventHandler;
		GeneralEvents.onBonusCollected-=BonusCollected;
	}
	
	void OnDestroy() {
		Debug.Log("DISABLE IN GAME INTERFACE");
		ButtonEvents.onButtonClick -= PerformClickActionsInGameInterface;
		GeneralEvents.onBonusCollected-=BonusCollected;

	}

	public void ShowLevel(string currentLevel){
		Debug.Log("show me your level! "+currentLevel);
		// Clearing this stops a DisableCamera still pending from an earlier hide from turning the
		// camera off while the banner is showing.
		allowDisable = false;
		ProjectReferences.popupCameraRef.SetActive(true);
		infoBarText.text = "Level " + currentLevel;
		// The tween's completion message "LevelShown" goes to this object, which schedules
		// HideLevel 0.1 s later, and HideLevel schedules DisableCamera 1 s after that.
		ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo",infoBar,0,105,0,0.5f,iTween.EaseType.easeOutElastic,true,"LevelShown",this.gameObject,0,string.Empty);

	}

	public void ShowTutorial(string currentLevel){
		Debug.Log("SHOW TUTORIAL");
		allowDisable = false;
		ProjectReferences.popupCameraRef.SetActive(true);
		infoBarText.text = currentLevel;
		// The banner is first placed at y 107, its hidden position, so it always drops in from the
		// same spot.
		infoBar.transform.localPosition = new Vector3(0, 107, 0);
		ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo",infoBar,0,105,0,1f,iTween.EaseType.easeOutElastic,true,"OnCompleteTween",null,0,string.Empty);
	}

	void LevelShown() {
		Invoke("HideLevel",0.1f);
	}

	void HideLevel(){
		allowDisable = true;
		ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo",infoBar.gameObject,0,107,0,0.3f,iTween.EaseType.linear,true,"OnCompleteTween",null,0,string.Empty);
		Invoke("DisableCamera",1f);
	}

	public void HideTutorial(){
		allowDisable = true;
		ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo",infoBar.gameObject,0,107,0,0.3f,iTween.EaseType.linear,true,"OnCompleteTween",null,0,string.Empty);
		Invoke("DisableCamera",1f);
	}

	void DisableCamera(){
		// A popup opened since the hide keeps the camera it shows on.
		if(allowDisable && !ProjectReferences.popupIsActive){
			ProjectReferences.popupCameraRef.SetActive(false);
		}
	}

	void Update () {
		// The level counts as 1000 units. For example, level 2 with distance 345.6 shows 2345.
		distanceText.text=(int)(ProjectReferences.currentLevel*1000+ProjectReferences.distance)+"";
	}

	public void SetTime(float timePercent) {
		if(timePercent>0.98f) {
			timePercent=0.98f;
		}
		// Below 20% time left the bar's pulse is switched on once, and it is switched off once the
		// value is back at or above 20%.
		if(timePercent < 0.2) {
			if(!timeAnimationActive) { 
				timeBar.gameObject.transform.parent.GetComponent<Animation>().enabled=true;
				timeAnimationActive = true;
			}
		} else {
			if(timeAnimationActive) {
				timeBar.gameObject.transform.parent.GetComponent<Animation>().enabled=false;
				timeAnimationActive = false;
			}
		}
		// The cutoff is the inverse of the fraction left. For example, 0.1 gives 0.9, and 1.0 is
		// first clamped to 0.98, which gives 0.02.
		timeBar.GetComponent<Renderer>().material.SetFloat("_Cutoff",1-timePercent);
	}
	
	public void UpdateTime(float valueToAdd) {
		ProjectReferences.TimeManagerRef.UpdateTime(valueToAdd);
	}
	
	public void SetHealth(float healthPercent) {
		Debug.Log("SET HEALTH");
		if(healthPercent<0.02f) {
			healthPercent=0.02f;
		}
		// Health above 75% turns the pulse on. The cutoff is set directly to the clamped fraction,
		// with a floor of 0.02.
		if(healthPercent >0.75) {
			if(!healthAnimationActive) {
				healthBar.gameObject.transform.parent.GetComponent<Animation>().enabled=true;
				healthAnimationActive = true;
			}
		} else {
			if(healthAnimationActive) {
				healthBar.gameObject.transform.parent.GetComponent<Animation>().enabled=false;
				healthAnimationActive = false;
			}
		}
		healthBar.GetComponent<Renderer>().material.SetFloat("_Cutoff",healthPercent);
	}
	
	public void UpdateHealth(float valueToAdd) {
		float value = healthBar.GetComponent<Renderer>().material.GetFloat("_Cutoff");
		// This reduces to 1 - cutoff + valueToAdd/maxLife, and the cutoff then becomes 1 minus
		// that. For example, maxLife 100, cutoff 0.5 and +10 give 0.6, so the cutoff goes to 0.4.
		// The 0.98 clamp keeps the cutoff at 0.02 or above.
		value = ((ProjectReferences.maxLife)-((ProjectReferences.maxLife*value) - (valueToAdd)))/(ProjectReferences.maxLife);
		if(value>0.98) {
			value=0.98f;
		}
		healthBar.GetComponent<Renderer>().material.SetFloat("_Cutoff",1-value);
		ProjectReferences.CarControllerRef.UpdateCarLife();
	}
	
	public void SetCoins(float coins) {
		coinText.text=coins+"";
	}
	
	public void UpdateCoins(int valueToAdd) {
		ProjectReferences.coins+=valueToAdd;
		ProjectReferences.levelCoins += valueToAdd;
		coinText.text=ProjectReferences.coins+"";
	}
	
	void KeyPressedEventHandler(KeyCode keyName) {
		// Escape opens the menu only while the input camera is the GUI camera. When the popup
		// camera is active, the popup handles Escape instead.
		if(ProjectReferences.InputManagerRef.mainCamera==ProjectReferences.guiCameraRef){
			if(keyName==KeyCode.Escape) {
				ShowInGameMenu();
			}
		}
	}
	
	void PerformClickActionsInGameInterface(string buttonName){
		if(buttonName=="MenuButton") {
			ProjectReferences.SoundManagerRef.AddFxSound("Button3",1f,false);
			ShowInGameMenu();
		}
	}

	void ShowInGameMenu() {
		ProjectReferences.GameManagerRef.LoadPopup("InGameMenu", string.Empty, string.Empty, null);
	}

	void BonusCollected(GameObject bonus,float bonusValue) {
		// Matching is done on the object's name. Anything that is neither "Coin" nor "Health" is
		// treated as a time bonus, so collectableObjects needs at least three entries.
		if(bonus.name.Contains("Coin")) {
			MakeCollectAnimation(0);
			UpdateCoins((int)bonusValue);
		} else if (bonus.name.Contains("Health")) {
			MakeCollectAnimation(1);
			UpdateHealth(bonusValue);
		} else {
			MakeCollectAnimation(2);
			UpdateTime(bonusValue);
		}
	}

	void MakeCollectAnimation(int objIndex) {
		// The completion message is built from the index, so index 0, 1 or 2 calls RevertObject0,
		// 1 or 2, which scales that icon back to 1.
		ProjectReferences.CustomTweenRef.CustomTweenType("ScaleTo",collectableObjects[objIndex],1.5f,1.5f,1.5f,0.2f,iTween.EaseType.linear,true,"RevertObject"+objIndex,this.gameObject,0,string.Empty);
	}

	void RevertObject0() {
		ProjectReferences.CustomTweenRef.CustomTweenType("ScaleTo",collectableObjects[0],1,1,1,0.2f,iTween.EaseType.linear,true,"OnCompleteTween",null,0,string.Empty);
	}

	void RevertObject1() {
		ProjectReferences.CustomTweenRef.CustomTweenType("ScaleTo",collectableObjects[1],1,1,1,0.2f,iTween.EaseType.linear,true,"OnCompleteTween",null,0,string.Empty);
	}

	void RevertObject2() {
		ProjectReferences.CustomTweenRef.CustomTweenType("ScaleTo",collectableObjects[2],1,1,1,0.2f,iTween.EaseType.linear,true,"OnCompleteTween",null,0,string.Empty);
	}

	void OnApplicationPause(bool pauseState) {
		Debug.Log("PAUSE");
		// The menu opens on pause unless a popup is already up.
		if(pauseState && !ProjectReferences.popupIsActive) {
			ShowInGameMenu();
		}

	} 


	//end of functions


	//ingame interface end
}
