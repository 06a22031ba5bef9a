/*
 * Static helpers. IsMobile reports true on Android, iPhone and WP8 players, and in the Windows or
 * macOS editor only while a touch is present, as when input comes through Unity Remote.
 */
using UnityEngine;

public class GeneralFunctions : MonoBehaviour {
	//start the loading animation
	public static void StartLoadingIndicator(){
	}
	
	//stop the loading animation
	public static void StopLoadingIndicator(){
	}

	public static bool IsMobile(){
		if(Application.platform==RuntimePlatform.Android 
		   ||Application.platform==RuntimePlatform.IPhonePlayer
		   ||Application.platform==RuntimePlatform.WP8Player
		   )
			return true;
		if(Application.platform==RuntimePlatform.WindowsEditor 
		   || Application.platform==RuntimePlatform.OSXEditor){
			if(Input.touchCount!=0){
				Debug.Log("Using Unity Remote");			
				return true;
			}
		}
		return false;
	}
}
