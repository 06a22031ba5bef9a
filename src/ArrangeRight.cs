/*
 * Places this object at the GUI camera's top-right screen corner, 9.85 units out, on start.
 */
using UnityEngine;

public class ArrangeRight : MonoBehaviour {
	
	void Start () {
		Vector3 topRight = ProjectReferences.guiCameraRef.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 9.85f));
		gameObject.transform.position = topRight;
	}
}
