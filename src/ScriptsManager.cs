using UnityEngine;

/// <summary>
/// Switches input and the level's scripts on and off through the references in ProjectReferences.
/// </summary>
public class ScriptsManager : MonoBehaviour {

	public static void DisableInput() {
		ProjectReferences.InputManagerRef.enabled = false;
	}

	/// <summary>
	/// Clicks are then cast through the given camera, so only the buttons it shows can be hit.
	/// </summary>
	public static void EnableInput(GameObject camera) {
		ProjectReferences.InputManagerRef.SetCamera(camera);
		ProjectReferences.InputManagerRef.enabled = true;
	}

	/// <summary>
	/// The level's scripts start disabled in the scene; LevelManager.OnEnable turns on the rest.
	/// </summary>
	public static void EnableGameScripts() {
		ProjectReferences.LevelManagerRef.enabled = true;
	}
}
