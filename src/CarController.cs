using UnityEngine;

/// <summary>
/// Moves the player's car across the lanes of the road and handles what it touches: obstacles cost
/// life, bots explode, bonuses are picked up.
/// </summary>
public class CarController : MonoBehaviour {

	/************************************************************
	* DECLARATIONS
	************************************************************/
	public Transform car;
	// x of each lane, from left to right.
	public float[] lanes;
	public int startLane;
	public float hitRadius = 1.5f;

	private int currentLane;
	private float life;
	private Collider carCollider;

	/************************************************************
	* CYCLE AND RELATED
	************************************************************/
	void OnEnable () {
		KeyEvents.onKeyPressed += KeyPressedEventHandler;
		ButtonEvents.onScreenTouch += ScreenTouched;
	}

	void OnDisable () {
		KeyEvents.onKeyPressed -= KeyPressedEventHandler;
		ButtonEvents.onScreenTouch -= ScreenTouched;
	}

	void Start () {
		carCollider = car.GetComponent<Collider>();
	}

	void Update () {
		Collider[] hits = Physics.OverlapSphere(car.position, hitRadius);
		for(int i=0;i<hits.Length;i++) {
			Collider hit = hits[i];
			// A disabled collider has already been counted.
			if(hit == carCollider || !hit.enabled) {
				continue;
			}
			if(HitSomething(hit)) {
				// The run is over; LevelManager has already switched this script off.
				return;
			}
		}
	}

	/************************************************************
	* MAIN METHODS
	************************************************************/
	/// <summary>
	/// Puts the car on its start lane with full life.
	/// </summary>
	public void ResetCarPosition () {
		currentLane = Mathf.Clamp(startLane, 0, lanes.Length - 1);
		car.position = new Vector3(lanes[currentLane], car.position.y, car.position.z);
		life = ProjectReferences.maxLife;
		ProjectReferences.InGameInterfaceRef.SetHealth(1 - life / ProjectReferences.maxLife);
		ShowLife();
	}

	/// <summary>
	/// The health bar's _Cutoff holds the lost part, so the life left is maxLife times the rest. The
	/// bar never shows less than 0.02 lost, so at that floor the life is full.
	/// </summary>
	public void UpdateCarLife () {
		float lost = ProjectReferences.InGameInterfaceRef.healthBar.material.GetFloat("_Cutoff");
		life = lost <= 0.02f ? ProjectReferences.maxLife : ProjectReferences.maxLife * (1 - lost);
		ShowLife();
	}

	private void ShowLife () {
		// Rounded, and never below 0.
		ProjectReferences.InGameInterfaceRef.healthText.text = (life > 0 ? (int)(life + 0.5f) : 0) + "";
	}

	private void KeyPressedEventHandler (KeyCode keyName) {
		if(keyName == KeyCode.LeftArrow) {
			ChangeLane(-1);
		}
		if(keyName == KeyCode.RightArrow) {
			ChangeLane(1);
		}
	}

	private void ScreenTouched (Vector2 position) {
		// A touch on the left half of the screen steers left, on the right half right.
		if(position.x < Screen.width / 2) {
			ChangeLane(-1);
		} else {
			ChangeLane(1);
		}
	}

	private void ChangeLane (int direction) {
		if(ProjectReferences.isPause) {
			return;
		}
		int newLane = Mathf.Clamp(currentLane + direction, 0, lanes.Length - 1);
		// At the edge of the road the car stays and no sound plays.
		if(newLane != currentLane) {
			currentLane = newLane;
			car.position = new Vector3(lanes[currentLane], car.position.y, car.position.z);
			PlayRandomSound(ProjectReferences.SoundManagerRef.changeSideSound);
		}
	}

	/// <summary>
	/// Disables the collider of an obstacle, bot or bonus so it counts once (it is enabled again
	/// when it spawns). Returns true when the hit ended the run.
	/// </summary>
	private bool HitSomething (Collider hit) {
		RoadObstacle obstacle = hit.GetComponent<RoadObstacle>();
		Bonus bonus = hit.GetComponent<Bonus>();
		if(obstacle != null) {
			hit.enabled = false;
			life -= obstacle.ObstacleHit();
			PlayRandomSound(ProjectReferences.SoundManagerRef.obstacleHitSound);
			// SetHealth takes the lost part of the bar.
			ProjectReferences.InGameInterfaceRef.SetHealth(1 - life / ProjectReferences.maxLife);
			ShowLife();
			if(life <= 0) {
				Debug.Log("Car destroyed");
				ProjectReferences.LevelManagerRef.GameOverSettings();
				return true;
			}
		} else if(hit.transform.parent == ProjectReferences.BotManagerRef.botArray) {
			hit.enabled = false;
			ProjectReferences.ExplosionManagerRef.AddSmallExplosion(hit.transform.position);
			PlayRandomSound(ProjectReferences.SoundManagerRef.carHitSound);
			GeneralEvents.DestroyEnemy(hit.gameObject);
			// Only in the tutorial: the first bot hit moves it from step 1 to step 2.
			if(LevelManager.showTutorial && LevelManager.showTutorial1 && !LevelManager.showTutorial2) {
				LevelManager.nrOfCars ++;
				if(LevelManager.nrOfCars > 0) {
					LevelManager.showTutorial1 = false;
					LevelManager.showTutorial2 = true;
					ProjectReferences.InGameInterfaceRef.ShowTutorial("Avoid some obstacles");
				}
			}
		} else if(bonus != null && !bonus.notMovable) {
			hit.enabled = false;
			// The reward reaches the HUD through GeneralEvents.onBonusCollected.
			bonus.BonusHit();
		}
		return false;
	}

	private void PlayRandomSound (AudioClip[] clips) {
		if(clips != null && clips.Length > 0) {
			ProjectReferences.SoundManagerRef.AddFxSound(clips[Random.Range(0, clips.Length)]);
		}
	}
}
