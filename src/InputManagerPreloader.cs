/*
 * Runs mouse-only button input for the preloader. It raycasts from mainCamera against
 * ButtonLayers, fires click and hover events, swaps the custom cursor over buttons, and logs the
 * hovered name every frame. Unlike InputManager it raises no key events and has no camera setter.
 */
using UnityEngine;

public class InputManagerPreloader : MonoBehaviour 
{

	//reference scripts
	public GameObject mainCamera;
	//end of reference scripts
	
	//local vars
	int cursorSizeX =32, cursorSizeY = 32;
	string clickedObject;
	string hoverObject;
	bool touchClicked;
	bool touchPressed;
	bool touchStarted;
	GameObject clickedGameObject;
	RaycastHit hit;
	Ray ray;
	Touch touch;
	public Texture2D myCursor;
	public Texture2D normal;
	public Texture2D link;
	public LayerMask ButtonLayers;
	//end of local vars
	
	//functions
	
	void Awake(){
		myCursor = normal;
	}
	
	void Start () {
		Screen.showCursor = false;
	}
	
	void OnGUI() {

		GUI.DrawTexture(new Rect(Event.current.mousePosition.x - cursorSizeX/8, Event.current.mousePosition.y- cursorSizeY/8, cursorSizeX, cursorSizeY), myCursor); 
	}	
	
	void Update () {
		clickedGameObject=null;
		clickedObject=null;
		hoverObject=null;
		touchStarted = false;
		touchPressed = false;
		touchClicked = false;
	
		// mainCamera must be assigned in the inspector, because nothing in this class sets it.
		ray = mainCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
		if(Physics.Raycast(ray ,out hit, Mathf.Infinity,ButtonLayers)) {
			myCursor = link;
			if(Input.GetButton("Fire1")) {
				touchStarted = true;
			}
			if(Input.GetButtonDown("Fire1")) {
				clickedGameObject= hit.collider.gameObject;
				clickedObject = hit.collider.name;
				ButtonEvents.TriggerClickEvent(hit.collider.name);
				touchClicked = true;
			}
			hoverObject = hit.collider.name;
			ButtonEvents.TriggerHoverEvent(hit.collider.name);
			// This logs every frame while the pointer stays over a button.
			Debug.Log(hoverObject);
			touchPressed = true;
		} else {
			myCursor = normal;
		}
	}
	//end of functions
}
