/*
 * Static key events that input scripts raise and UI scripts subscribe to.
 */
using UnityEngine;

public class KeyEvents : MonoBehaviour {

	public delegate void KeyPressed(KeyCode keycode);
	public static event KeyPressed onKeyPressed;

	public delegate void KeyHold(KeyCode keycode);
	public static event KeyHold onKeyHold;

	public static void TriggerKeyPressedEvent(KeyCode keycode) {
		// With no subscribers, the trigger does nothing.
		if(onKeyPressed!=null) {
			onKeyPressed(keycode);
		}
	}

	public static void TriggerKeyHoldEvent(KeyCode keycode) {
		if(onKeyHold!=null) {
			onKeyHold(keycode);
		}
	}

}
