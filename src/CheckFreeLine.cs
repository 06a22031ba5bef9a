using UnityEngine;

/// <summary>
/// Sits on a spawn position and tells the obstacle, bot and bonus managers whether they may spawn
/// there. Update runs before LevelManager.LateUpdate, where the managers spawn, so both flags are
/// fresh for them each frame.
/// </summary>
public class CheckFreeLine : MonoBehaviour {

	public bool available;
	public bool alreadyUsedThisFrame;
	public float radius = 2f;

	private Collider ownCollider;

	void Awake() {
		ownCollider = GetComponent<Collider>();
	}

	void Update() {
		// A manager that spawns here sets the flag, so the others skip this spot for the frame.
		alreadyUsedThisFrame = false;
		available = true;
		Collider[] hits = Physics.OverlapSphere(transform.position, radius);
		for(int i=0;i<hits.Length;i++) {
			// Disabled colliders are things already hit by the car, which no longer take the spot.
			if(hits[i] != ownCollider && hits[i].enabled) {
				available = false;
				break;
			}
		}
	}
}
