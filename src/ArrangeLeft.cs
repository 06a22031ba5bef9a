/*
 * Places this object at the screen's top-left corner, 9.85 units from the GUI camera, on start.
 */
using UnityEngine;

public class ArrangeLeft : MonoBehaviour {
	
	void Start () {
		Debug.Log("camera" + ProjectReferences.guiCameraRef);
		Vector3 topLeft = ProjectReferences.guiCameraRef.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, Screen.height, 9.85f));
		gameObject.transform.position = topLeft;
	}
}
