/*
 * Popup with no behavior of its own: each override calls straight into PopupManager, so the fade,
 * slide, Close button, Escape key and unsubscription all come from the base class.
 */
using UnityEngine;

public class NotEnoughMoneyPopup : PopupManager 
{
	/************************************************************
	* DECLARATIONS
	************************************************************/
	Sprite[] Sprites;
	bool buttonPressed;

	/************************************************************
	* CYCLE AND RELATED
	************************************************************/	
	public override void Start () 
	{	
		base.Start();			
	}
	
	/************************************************************
	* MAIN METHODS
	************************************************************/		
	// makes all button clicks	
	public override void PerformClickActionsPopupManager (string buttonName)
	{	
		// Button names other than CloseButton are ignored, since the base handles only that one.
		base.PerformClickActionsPopupManager(buttonName);		
				
	}		
	
	

	public override void OnDestroy () 
	{		
		base.OnDestroy();

	}		
}
