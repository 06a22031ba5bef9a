using UnityEngine;

/// <summary>
/// Preloader input: play-btn loads scene 1, Plane calls PreloaderLink.
/// </summary>
public class PreloaderManager : MonoBehaviour 
{	
  
  	// Use 'this' for initialization
	void  Start () 
	{
		EnableInterface();
	}	
	
	public void EnableInterface()
	{
		Debug.Log("EnablePreloaderNorlafen");
		
		ButtonEvents.onButtonClick += PerformClickActionsPreloader;
	}	
	
	
	public void DisableInterface()
	{		
		Debug.Log("DisablePreloaderNorlafen");
		ButtonEvents.onButtonClick -= PerformClickActionsPreloader;
	}
	
	
	// makes all button clicks	
	void PerformClickActionsPreloader (string buttonName)
	{		
		Debug.Log("preloader: "+buttonName);

	    if (buttonName == "play-btn") 
		{		
			// Unsubscribes before leaving so the handler is not left on the static event after the
			// scene changes.
			DisableInterface();
			Application.LoadLevel(1);
		}
        if (buttonName == "Plane")
        {
            ProjectReferences.PreloaderLink();
        }

	}		
}
