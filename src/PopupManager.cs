/*
 * Base behavior for popups. Start spawns a black backdrop, places the popup at height 220 and
 * fades the backdrop toward 0.8 alpha; after 0.5 s it tweens the popup to 200 and subscribes to
 * buttons and keys. Closing tweens it to 215 while fading out, and a string-named callback then
 * destroys it and raises PopupDestroyedDone (true for a plain close, false when another screen
 * loads). OnDestroy removes the static event handlers.
 */
using UnityEngine;
using System.Collections;

public class PopupManager : MonoBehaviour 
{
	/************************************************************
	* DECLARATIONS
	************************************************************/
    string parentPopup;
    GameObject black;
    SpriteRenderer rend;


	/************************************************************
	* CYCLE AND RELATED
	************************************************************/	
	public virtual void Start () 
	{     
        // The backdrop belongs to this popup and is destroyed at the end of FadeOutBlack.
        black = Instantiate(Resources.Load("Textures/Black")) as GameObject;
        black.transform.position = new Vector3(0, 100, 0);
        transform.position = new Vector3(0, 220, 0);
        rend = black.GetComponent<SpriteRenderer>();
        Invoke("StartTween", 0.5f);
        StartCoroutine(FadeInBlack(0.5f,0.8f));
	}
    

	IEnumerator FadeInBlack(float time,float maxAlpha)
	{
        Color c = rend.color;
        // Alpha rises by 1/time per second: from 0 with time 0.5 it reaches 0.8 in 0.4 s, then is
        // set exactly to the maximum.
        while (c.a < maxAlpha)
        {
            c.a += Time.deltaTime / time;
            rend.color = c;
            yield return null;
        }
        c.a = maxAlpha;
        rend.color = c;
	}

    IEnumerator FadeOutBlack(float time)
    {
        Color c = rend.color;
        while (c.a > 0)
        {
            // From 0.8 with time 0.3 this takes 0.24 s before the backdrop is destroyed.
            c.a -= Time.deltaTime / time;
            rend.color = c;
            yield return null;
        }
        Destroy(black);
    }

    void StartTween()
    {   
        ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", gameObject, 0, 200, 0, 0.3f, iTween.EaseType.easeOutExpo, false, "OnCompleteTween", null, 0, string.Empty);
		// Input is hooked only once the slide begins, so clicks during the first 0.5 s are not
		// handled.
		EnableInterface();
    }

    public void SetParent(string _parentPopup)
	{
		parentPopup = _parentPopup;
	}

	public virtual void  OnDestroy () 
	{		
		// The handlers sit on static events, so this removal stops a destroyed popup from still
		// receiving clicks and keys.
		DisableInterface();
	}		
	
	/************************************************************
	* MAIN METHODS
	************************************************************/	
	// input controlled + buttons + keys
	public virtual void EnableInterface()
	{
		Debug.Log("EnablePopupManager add click actions");

		ButtonEvents.onButtonClick += PerformClickActionsPopupManager;
		KeyEvents.onKeyPressed += ButtonPressedPopupManager;
	}	
	
	
	// input controlled + buttons + keys
	public virtual void DisableInterface()
	{	
		Debug.Log("DISABLE POPUP MANAGER remove click actions");
		ButtonEvents.onButtonClick -= PerformClickActionsPopupManager;
		KeyEvents.onKeyPressed -= ButtonPressedPopupManager;
	}	
		
	
	// makes all button clicks
    public virtual void PerformClickActionsPopupManager(string buttonName)
    {
        Debug.Log("popup:" + buttonName);
        
        if (buttonName == "CloseButton")
        {
            ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1, false);
            ClosePopup();
        }
    }


    public virtual void ButtonPressedPopupManager(KeyCode keycode)
    {
        // Escape closes the popup only while the input manager's main camera is the popup camera.
        if (ProjectReferences.InputManagerRef.mainCamera == ProjectReferences.popupCameraRef && keycode == KeyCode.Escape)
        {
           
            ClosePopup();
        }
    }
    
    public void ForceClosePopup(string whatToLoad)
    {
        // whatToLoad names the method called when the tween ends, such as LoadGame, LoadShop,
        // LoadUpgrades or LoadTitleScreen here.
        ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", gameObject, 0, 215, 0, 0.3f, iTween.EaseType.easeInExpo, false, whatToLoad, gameObject, 0, string.Empty);
        StartCoroutine(FadeOutBlack(0.3f));
    }

	public void ClosePopup()
	{	
        Debug.Log("CLOSE POPUP");
		ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", gameObject, 0, 215, 0, 0.3f, iTween.EaseType.easeInExpo, false, "DestroyPopup", gameObject, 0, string.Empty);
        StartCoroutine(FadeOutBlack(0.3f));
	}

    public void HidePopup()
    {
        Debug.Log("Hide POPUP");
        ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", gameObject, 0, 215, 0, 0.3f, iTween.EaseType.easeInExpo, false, "PopupHideComplete", gameObject, 0, string.Empty);
        StartCoroutine(FadeOutBlack(0.3f));
    }

    void PopupHideComplete()
    {
        Destroy(gameObject);
    }

	void DestroyPopup()
	{				 	
        Debug.Log("destroy popup");
		Destroy(gameObject);
        // Unity defers Destroy to the end of the frame, so listeners still receive a valid object.
        LoadingEvents.PopupDestroyedDone(gameObject, true);
    }


    void LoadTitleScreen()
    {

        Destroy(gameObject);
        // close=false keeps LevelManager paused while the next screen loads.
        LoadingEvents.PopupDestroyedDone(gameObject, false);
        ProjectReferences.GameManagerRef.LoadTitleScreen();
    }

    void LoadGame()
    {
  
        Destroy(gameObject);
        LoadingEvents.PopupDestroyedDone(gameObject, false);
        ProjectReferences.GameManagerRef.LoadMainGame();
       

    }

    void LoadShop()
	{
        Destroy(gameObject);
        LoadingEvents.PopupDestroyedDone(gameObject, false);
		ProjectReferences.GameManagerRef.LoadInterface("Shop");
    }

    void LoadUpgrades()
	{
        Destroy(gameObject);
        LoadingEvents.PopupDestroyedDone(gameObject, false);
		ProjectReferences.GameManagerRef.LoadUpgrades();
	}

	
	public void LoadParentPopup()
	{		
		// With a parent, it reports close=false and reopens the parent by name; otherwise it
		// reports close=true so listeners resume. In both cases HidePopup then destroys this popup
		// without raising the event again.
		if(parentPopup != string.Empty)
		{
            LoadingEvents.PopupDestroyedDone(gameObject, false);
			ProjectReferences.GameManagerRef.LoadPopup(parentPopup, string.Empty, string.Empty);
		} 
		else
		{
			LoadingEvents.PopupDestroyedDone(gameObject, true);
		}

        HidePopup();
		
	}	
	
}
