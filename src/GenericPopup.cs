/*
 * Shows a popup whose text and optional picture are set before Start, closes it through the parent
 * popup on the close button, and goes back to the parent on Escape.
 */
using UnityEngine;

public class GenericPopup : PopupManager 
{
	//popup start

	//reference vars
	private string popupText;
	//end reference vars

	//functions
	public override void Start ()
	{
		Debug.Log("START"+popupText);
		// SetPopupMessage must be called before Start runs, because the text is copied into the
		// label only here.
		GameObject.Find("PopupText").GetComponent<TextMesh>().text=popupText;
		base.Start();
	}

	public void SetPopupMessage(string message){
		Debug.Log("message");
		popupText=message;
	}

	public void SetPopupPicture(Sprite picture){
		if(picture==null){
			Destroy(GameObject.Find("AchievementHolder"));
		}
		else{
			GameObject.Find("AchievementHolder").GetComponent<SpriteRenderer>().sprite=picture;
		}
	}

	public override void PerformClickActionsPopupManager(string buttonName){
		if(buttonName=="CloseButton"){
			try{
				LoadParentPopup();	
			}catch{
				ClosePopup();
			}
		}
	}

	public override void ButtonPressedPopupManager(KeyCode keycode){
		if(ProjectReferences.InputManagerRef.mainCamera==ProjectReferences.popupCameraRef){
			if(keycode==KeyCode.Escape){
				LoadParentPopup();
			}
		}
	}

	//end functions

	//popup end
}
