using UnityEngine;

public class InfoPopup : PopupManager {
	//infoPopup starts
	
	//functions
	public override void Start () {
		// Adds nothing to PopupManager; kept as its own type for the info popup.
		base.Start();
	}

	//info popup end
}
