/*
 * Hides the play button and fits the orthographic camera to this renderer's vertical extent plus a
 * margin of 7 in portrait or 3 in landscape. The button is shown ten seconds later.
 */
using UnityEngine;

public class ResizeView : MonoBehaviour
{
	GameObject playBtn;
	
	void Start ()
	{
		playBtn = GameObject.Find ("play-btn");
		playBtn.SetActive (false);
		if (Screen.height >= Screen.width) {
			Camera.main.orthographicSize = renderer.bounds.extents.y + 7f;
		} else if (Screen.height < Screen.width) {
			Camera.main.orthographicSize = renderer.bounds.extents.y + 3f;
		}
		
		Invoke ("ShowPlayButton", 10f);
	}
	void ShowPlayButton ()
	{
		playBtn.SetActive (true);
	}
}
