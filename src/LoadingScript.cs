/*
 * Moves a loading overlay in two tweened steps and reports each step through LoadingEvents. A
 * Start method places it at height 82, tweens it to 100, then raises the positive event with
 * itself. A listener must then call the matching Continue method, which tweens to 110, raises the
 * negative event and destroys the overlay. The level variant also marks the overlay
 * DontDestroyOnLoad so it outlives a scene change.
 */
using UnityEngine;

public class LoadingScript : MonoBehaviour {
		
	/// <summary>
	/// Passed as the timing value to every tween in this class.
	/// </summary>
	float speed = 0.3f;

	public void StartInterfaceTransition()
	{	
        gameObject.transform.position = new Vector3(0, 82, 0);
        Debug.Log("1. Show loading interface");
        // The string names the method called when the tween ends, so renaming these methods breaks
        // the chain.
        ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", gameObject, 0, 100, 0, speed, iTween.EaseType.linear, false, "BeginLoadingInterfaceProcess", gameObject, 0, string.Empty);
	}
	
	void BeginLoadingInterfaceProcess()
	{
        Debug.Log("Bau");
        LoadingEvents.PositiveLoadingTransitionDone(this);
            


	}

	public void ContinueInterfaceTransition()//when onPositiveLoadingTransition es done
	{
		Debug.Log("2. Continue Interface Transition");
        ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", gameObject, 0, 110, 0, speed, iTween.EaseType.linear, false, "InterfaceTransitionComplete", gameObject, 0, string.Empty);
	}
	
	void InterfaceTransitionComplete()
	{
		Debug.Log("3. Interface Transition Complete");
        
		LoadingEvents.NegativeLoadingTransitionDone();
		Destroy(gameObject);
	}
	
	public void StartLevelTransition()
	{
        gameObject.transform.position = new Vector3(0, 82, 0);
        Debug.Log("1. Show loading interface");
        DontDestroyOnLoad(gameObject);
        ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", gameObject, 0, 100, 0, speed, iTween.EaseType.linear, false, "BeginLoadingLevelProcess", gameObject, 0, string.Empty);
	}
	
	void BeginLoadingLevelProcess()
	{     
        Debug.Log("jgfjkhf");
        LoadingEvents.PositiveLoadingTransitionDone(this);

		
	}
	 
	public void ContinueLevelTransition()//when onPositiveLoadingTransition es done
	{
        Debug.Log("2. Continue Level Transition");
        ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", gameObject, 0, 110, 0, speed, iTween.EaseType.linear, false, "LevelTransitionComplete", gameObject, 0, string.Empty);
	}
	
	void LevelTransitionComplete()
	{
		Debug.Log("3. Level Transition Complete");
        
		LoadingEvents.NegativeLoadingTransitionDone();
		Destroy(gameObject);
	}


}
