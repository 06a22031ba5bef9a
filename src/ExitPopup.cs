/*
 * Extends the popup base with a quit action: the ExitButton plays a click sound, then closes the
 * application.
 */
using UnityEngine;

public class ExitPopup : PopupManager {

	public override void Start(){
		base.Start();
	}

	public override void PerformClickActionsPopupManager(string buttonName){
		base.PerformClickActionsPopupManager(buttonName);
		if(buttonName=="ExitButton"){
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");
			Debug.Log("QUIT");
			Application.Quit();
		}

	}
}
