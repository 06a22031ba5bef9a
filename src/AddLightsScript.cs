/*
 * Hides the object named LightsContainer at start, then re-enables it two seconds later.
 */
using UnityEngine;

public class AddLightsScript : MonoBehaviour
{
	GameObject lights;

	void Start(){
		lights = GameObject.Find ("LightsContainer");
		lights.SetActive (false);
		Invoke ("SpawnLights", 2);
	}

	void SpawnLights(){
		lights.SetActive (true);
	}
}
