using UnityEngine;

/// <summary>
/// Static input events raised by InputManager and InputManagerPreloader: a button clicked or
/// hovered (by its collider's name) and a touch anywhere on the screen.
/// </summary>
public class ButtonEvents : MonoBehaviour {

	public delegate void ButtonClick(string buttonName);
	public static event ButtonClick onButtonClick;

	public delegate void ButtonHover(string buttonName);
	public static event ButtonHover onButtonHover;

	public delegate void ScreenTouch(Vector2 position);
	public static event ScreenTouch onScreenTouch;

	public static void TriggerClickEvent(string buttonName) {
		// Raised only when there are listeners, since invoking an event with none would throw.
		if(onButtonClick!=null) {
			onButtonClick(buttonName);
		}
	}

	public static void TriggerHoverEvent(string buttonName) {
		if(onButtonHover!=null) {
			onButtonHover(buttonName);
		}
	}

	public static void TriggerScreenTouchEvent(Vector2 position) {
		if(onScreenTouch!=null) {
			onScreenTouch(position);
		}
	}

}
