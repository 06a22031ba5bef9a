/*
 * Static event hub between loading transitions, popups and their listeners. Each raiser invokes
 * its event only when it has subscribers, so raising an event with none does nothing.
 */
using UnityEngine;

/// <summary>
/// Loading events.
/// </summary>
public class LoadingEvents : MonoBehaviour {
	// what happens against the main camera
	public delegate void PositiveLoadingTransition(LoadingScript instance);
	/// <summary>
	/// Carries the LoadingScript so a listener can call its Continue method to finish the
	/// transition.
	/// </summary>
	public static event PositiveLoadingTransition onPositiveLoadingTransitionDone;

	// what happens in front of the main camera
	public delegate void NegativeLoadingTransition();
	public static event NegativeLoadingTransition onNegativeLoadingTransitionDone;	

	public delegate void NewInterfaceLoading(GameObject currentInterface);
	public static event NewInterfaceLoading onNewInterfaceLoadingDone;	

	public delegate void PopupDestroyed(GameObject currentPopup, bool close = true);
	/// <summary>
	/// close defaults to true. PopupManager raises it with false when another screen is being
	/// loaded, and LevelManager resumes only on true.
	/// </summary>
	public static event PopupDestroyed onPopupDestroyedDone;	

	public delegate void MiddleTransition();
	public static event MiddleTransition onMiddleTransitionReached;
	
	public static void PositiveLoadingTransitionDone(LoadingScript instance)
	{		
		if (onPositiveLoadingTransitionDone != null)
		{
			Debug.Log("hai ma");
			onPositiveLoadingTransitionDone(instance);
		}
	}	
	
	public static void NegativeLoadingTransitionDone()
	{
		if (onNegativeLoadingTransitionDone != null)
		{
			onNegativeLoadingTransitionDone();
		}
	}	

	public static void NewInterfaceLoadingDone(GameObject currentInterface)
	{
		if (onNewInterfaceLoadingDone != null)
		{
			onNewInterfaceLoadingDone(currentInterface);
		}
	}	

	public static void PopupDestroyedDone(GameObject currentPopup, bool close = true)
	{
		if(onPopupDestroyedDone != null)
		{
			onPopupDestroyedDone(currentPopup, close);
		}
	}	

	public static void MiddleTransitionReached()
	{
		if (onMiddleTransitionReached != null)
		{
			onMiddleTransitionReached();
		}
	}
}
