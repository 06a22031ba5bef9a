/*
 * Handles the in-game menu popup. It runs the shared popup button handling first, then acts on its
 * own buttons, and saves the sound and music toggles when it is destroyed.
 */
using UnityEngine;

public class InGamePopup : PopupManager{
	//inGamePopup starts

	//functions
	public override void Start () {
		base.Start();
	}

	public override void PerformClickActionsPopupManager(string buttonName) {
		base.PerformClickActionsPopupManager(buttonName);
		if(buttonName == "MainMenuButton") {
			ProjectReferences.SoundManagerRef.AddFxSound("Button3",1f,false);
			Debug.Log("main Menu");
			// Each leaving button plays the click sound and then force-closes the popup with an
			// action name (title screen, restart or upgrades).
			ForceClosePopup("LoadTitleScreen");
		} 
		if(buttonName == "RestartButton") {
			ProjectReferences.SoundManagerRef.AddFxSound("Button3",1f,false);
			Debug.Log("Restart");
			ForceClosePopup("LoadGame");
		} 

		if(buttonName == "MusicButton") {
			ProjectReferences.SoundManagerRef.AddFxSound("Button3",1f,false);
			SoundManager.ChangeMusicState();
		}

		if(buttonName == "SoundButton") {
			ProjectReferences.SoundManagerRef.AddFxSound("Button3",1f,false);
			SoundManager.ChangeFxState();
		}

		if(buttonName == "UpgradeButton") {
			ProjectReferences.SoundManagerRef.AddFxSound("Button3",1f,false);
			ForceClosePopup("LoadUpgrades");
		}
	}


	public override void OnDestroy(){
		// The toggle states are saved here, so changes made with the music and sound buttons
		// persist after the popup is gone.
		SaveManager.Save(SaveManager.SavedItems.FxVolume,SoundManager.fxOn);
		SaveManager.Save(SaveManager.SavedItems.MusicVolume,SoundManager.musicOn);
		base.OnDestroy();
	}
}
