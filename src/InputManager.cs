/*
 * Turns the mouse or the first touch into button events by raycasting from the current input
 * camera against ButtonLayers. It also draws a custom cursor that changes over buttons and
 * forwards arrow and Escape keys as key events. Other scripts compare mainCamera with the popup
 * and GUI cameras to decide which of them answers Escape.
 */
using UnityEngine;

public class InputManager : MonoBehaviour 
{
	//input manager start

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
	public void SetCamera(GameObject _camera) {
		// Switching cameras also switches which scene the raycasts can hit.
		mainCamera = _camera;
	}
	
	void Awake(){
		myCursor = normal;
	}
	
	void Start () {
		Screen.showCursor = false;
	}
	
	
	void OnGUI() {
		// The cursor image is shifted up and left by a quarter of an eighth of its size: 32/8 = 4
		// pixels in integer division.
		GUI.DrawTexture(new Rect(Event.current.mousePosition.x - cursorSizeX/8, Event.current.mousePosition.y- cursorSizeY/8, cursorSizeX, cursorSizeY), myCursor); 
	}

	void Update () {
		// All per-frame click state is cleared, so it only describes the current frame.
		clickedGameObject=null;
		clickedObject=null;
		hoverObject=null;
		touchStarted = false;
		touchPressed = false;
		touchClicked = false;
		if(GeneralFunctions.IsMobile()) {
			if(Input.touchCount > 0) {
				touch = Input.GetTouch(0);
				if(touch.phase== TouchPhase.Began) {
					// The screen-touch event fires on every new touch, whether or not it hits a
					// button.
					ButtonEvents.TriggerScreenTouchEvent(touch.position);
				}
				ray = mainCamera.GetComponent<Camera>().ScreenPointToRay(Input.GetTouch(0).position);
				if(Physics.Raycast(ray ,out hit, Mathf.Infinity,ButtonLayers)) {
					if(touch.phase== TouchPhase.Began) {
						// On touch a click fires when the touch begins, while on release the hit
						// is only recorded and no event fires.
						ButtonEvents.TriggerClickEvent(hit.collider.name);
						touchStarted = true;
					}
					if(touch.phase== TouchPhase.Ended) {
						clickedGameObject= hit.collider.gameObject;
						clickedObject = hit.collider.name;
						touchClicked = true;
					}
					ButtonEvents.TriggerHoverEvent(hit.collider.name);
					touchStarted = true;
				}
			}
			if(Input.GetKeyDown(KeyCode.Escape)) {
				KeyEvents.TriggerKeyPressedEvent(KeyCode.Escape);
			}
		} else {
			ray = mainCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray ,out hit, Mathf.Infinity,ButtonLayers)) {
				// The cursor turns into the link image only while the pointer is over something on
				// ButtonLayers.
				myCursor = link;
				if(Input.GetButton("Fire1")) {
					touchStarted = true;
				}
				if(Input.GetButtonDown("Fire1")) {
					clickedGameObject= hit.collider.gameObject;
					clickedObject = hit.collider.name;
					// The click fires on the frame the button goes down, not on release.
					ButtonEvents.TriggerClickEvent(hit.collider.name);
					touchClicked = true;
				}
				ButtonEvents.TriggerHoverEvent(hit.collider.name);
				touchPressed = true;
			} else {
				myCursor = normal;
			}
			if(Input.GetKey(KeyCode.UpArrow)) {
				KeyEvents.TriggerKeyHoldEvent(KeyCode.UpArrow);
			}
			if(Input.GetKeyDown(KeyCode.LeftArrow)) {
				KeyEvents.TriggerKeyPressedEvent(KeyCode.LeftArrow);
			}
			if(Input.GetKeyDown(KeyCode.RightArrow)) {
				KeyEvents.TriggerKeyPressedEvent(KeyCode.RightArrow);
			}
		}

	}
	//end of functions

	//input manager end
}
