   /*
    * Runs the in-game loop of a driving level. Each LateUpdate first applies tutorial or
    * level-progression settings. Then, unless paused, it ramps the speed toward a cap (or down
    * after game over) and turns it into a per-frame distance for the road, obstacle, bot and bonus
    * managers. After that it updates the countdown and raises and tilts the camera with the speed.
    * Shared state lives in static ProjectReferences fields, which GenerateLevel rewrites and the
    * managers read. OnEnable leaves the level paused, and StartLevel must run to reset camera,
    * timer and speed and unpause; a popup closing with close=true resumes after PauseGame.
    */
   using UnityEngine;

public class LevelManager : MonoBehaviour {
	/************************************************************
	* DECLARATIONS
	************************************************************/
	private float levelSpeed;	
	/// <summary>
	/// Cap for levelSpeed and the divisor in UpdateCamera's speed-to-camera mapping;
	/// setMaxLevelSpeed copies the shared ProjectReferences value into it.
	/// </summary>
	private float maxLevelSpeed;
	/// <summary>
	/// While true, LateUpdate only runs GenerateLevel, so nothing moves; every change is mirrored
	/// into ProjectReferences.isPause.
	/// </summary>
	private bool pauseLevel;
	/// <summary>
	/// Camera height at zero speed; StartLevel sets it 5 below the initial height and maxCameraPoz
	/// 1 above it.
	/// </summary>
	private float minCameraPoz;
	private float maxCameraPoz;
    /// <summary>
    /// GenerateLevel reads these flags every frame: showTutorial picks the tutorial branch over
    /// level progression, stages 1 to 3 choose which spawn settings apply, and tutorialDone
    /// triggers the return to saved settings.
    /// </summary>
    public static bool showTutorial;
    public static bool showTutorial1;
    public static bool showTutorial2;
    public static bool showTutorial3;
    public static bool tutorialDone;
    public static int nrOfCars;
    public static int nrOfObstacles;
    public static int nrOfBonuses;

	private float minCameraRot;
	private float maxCameraRot;
	private float averageFPS;
	/// <summary>
	/// Distance covered this frame; ThingsToUpdate later clamps it to 1, but only after the
	/// managers have received it.
	/// </summary>
	private float realLevelSpeed;
	
	/************************************************************
	* CYCLE AND RELATED
	************************************************************/	
	void OnEnable () {
		// OnDisable switches off the same eight components and removes the same two handlers, so
		// the enable and disable pairs stay balanced.
		ProjectReferences.InGameInterfaceRef.enabled = true;
		ProjectReferences.CarControllerRef.enabled = true;
		ProjectReferences.RoadManagerRef.enabled = true;
		ProjectReferences.BotManagerRef.enabled = true;
		ProjectReferences.ObstacleManagerRef.enabled = true;
		ProjectReferences.BonusManagerRef.enabled = true;
		ProjectReferences.ExplosionManagerRef.enabled = true;
		ProjectReferences.TimeManagerRef.enabled = true;
		KeyEvents.onKeyHold += KeyHoldEventHandler;
		GeneralEvents.onRoadObstacleHit += ObstacleHit;
       
		// The level stays frozen after enabling until StartLevel clears the pause.
		pauseLevel = true;
	}
	
	void OnDisable () {
		ProjectReferences.SoundManagerRef.FadeOutEngine();
		
		ProjectReferences.InGameInterfaceRef.enabled=false;
		ProjectReferences.CarControllerRef.enabled=false;
		ProjectReferences.RoadManagerRef.enabled=false;
		ProjectReferences.BotManagerRef.enabled=false;
		ProjectReferences.ObstacleManagerRef.enabled=false;
		ProjectReferences.BonusManagerRef.enabled=false;
		ProjectReferences.ExplosionManagerRef.enabled=false;
		ProjectReferences.TimeManagerRef.enabled=false;
	
		KeyEvents.onKeyHold -= KeyHoldEventHandler;
		GeneralEvents.onRoadObstacleHit -= ObstacleHit;
	}
	
	public void StartLevel () {	
		// Resetting also restarts the running average below from zero.
		averageFPS = 0;	
		pauseLevel = false;
		ProjectReferences.isPause = pauseLevel;
		
		// Speed starts at zero and the camera is placed at its zero-speed height and pitch, so
		// UpdateCamera begins without a jump.
		levelSpeed = 0;
        // For example, an initial height of 10 gives a range of 5 to 11.
        minCameraPoz = ProjectReferences.initialCameraPoz.y - 5;
        maxCameraPoz = ProjectReferences.initialCameraPoz.y + 1;

        ProjectReferences.mainCameraRef.transform.position = new Vector3(
                        ProjectReferences.initialCameraPoz.x,
                        minCameraPoz,
                        ProjectReferences.initialCameraPoz.z
                        );

        minCameraRot = ProjectReferences.initialCameraRot.x;
        // Pitch rises by up to 5 degrees from the initial angle as speed reaches the cap.
        maxCameraRot = ProjectReferences.initialCameraRot.x + 5;

        ProjectReferences.mainCameraRef.transform.localEulerAngles = new Vector3(minCameraRot,
                ProjectReferences.initialCameraRot.y,
                ProjectReferences.initialCameraRot.z
            );

        // In the tutorial, GenerateLevel overwrites this cap on the next frame with the current
        // stage's value.
        maxLevelSpeed = ProjectReferences.maxLevelSpeed;
		ProjectReferences.CarControllerRef.ResetCarPosition();
		ProjectReferences.TimeManagerRef.StartTimer();
		ProjectReferences.InGameInterfaceRef.UpdateCoins(0);
		ProjectReferences.CarControllerRef.UpdateCarLife();
		
		ProjectReferences.SoundManagerRef.AddEngineSound("Car_engine",true);




        // The saved flag decides whether GenerateLevel runs the tutorial branch or normal level
        // progression.
        SaveManager.Load(SaveManager.SavedItems.showTutorial, out showTutorial, true);
        // The tutorial always begins at its first stage, also after one left halfway; GenerateLevel
        // reapplies that stage's settings every frame while the flag stays set.
        showTutorial1 = true;
        showTutorial2 = showTutorial3 = false;
        if(showTutorial)
        {
            Debug.Log("dc????");
            ProjectReferences.InGameInterfaceRef.ShowTutorial("Hit some cars ");
        }
		
		
	}
	/// <summary>
	/// Only the cap changes; if it drops below the current speed, the next running LateUpdate
	/// clamps levelSpeed down.
	/// </summary>
	public void setMaxLevelSpeed(float speed)
	{
		maxLevelSpeed = speed;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Runs before the pause check, so tutorial settings keep being reapplied while paused.
		GenerateLevel();
		if(!pauseLevel)
		{
			if(ProjectReferences.gameOver == false)
			{
				// Each frame halves the old value and adds half the current FPS: starting at 0,
				// two frames at 60 give 30, then 45.
				averageFPS = (averageFPS+HUDFPS.FPS)/2;
				
				// Speed grows by acceleration per second and is held at the cap; at 10 per second
				// it reaches a cap of 40 after 4 seconds.
				levelSpeed += ProjectReferences.acceleration*Time.deltaTime;
				if(levelSpeed > maxLevelSpeed)
				{
					levelSpeed = maxLevelSpeed;
				}
			}
			else
			{	
               
				// After game over, speed falls at the same rate, and GameOverSettings is called on
				// each running frame where it is at or below zero.
				levelSpeed -= ProjectReferences.acceleration*Time.deltaTime;
				if(levelSpeed <= 0)
				{
                    GameOverSettings();
				}
			}
			
			// World first, then the timer (which can set gameOver for the next frame), then the
			// camera.
			ThingsToUpdate();
			UpdateInterface();
			UpdateCamera();
		}
	}
	
	
	
	public void GameOverSettings()
	{

        ProjectReferences.GameManagerRef.GameOver();

	}
	
	private void UpdateCamera()
	{
		// Maps speed linearly onto the height range, then eases toward it: with heights 5 to 11,
		// speed 20 of 40 targets 8, and at 60 FPS each frame closes about 6.7% of the gap.
		float currentHeightPoz = minCameraPoz + levelSpeed*(maxCameraPoz-minCameraPoz)/maxLevelSpeed;
		currentHeightPoz = Mathf.Lerp(ProjectReferences.mainCameraRef.transform.position.y,currentHeightPoz,4*Time.deltaTime);
		ProjectReferences.mainCameraRef.transform.position = new Vector3(
			ProjectReferences.initialCameraPoz.x,
			currentHeightPoz,
			ProjectReferences.initialCameraPoz.z
		);	

		// Same mapping for pitch: half the cap speed targets the initial angle plus 2.5 degrees.
		float currentHeightRot = minCameraRot + levelSpeed*(maxCameraRot-minCameraRot)/maxLevelSpeed;
		currentHeightRot = Mathf.Lerp(ProjectReferences.mainCameraRef.transform.localEulerAngles.x,currentHeightRot,4*Time.deltaTime);
		ProjectReferences.mainCameraRef.transform.localEulerAngles = new Vector3(currentHeightRot,
			ProjectReferences.initialCameraRot.y,
			ProjectReferences.initialCameraRot.z
		);	
	}
	
	
	/// <summary>
	/// Removes itself first, so one PauseGame reacts to only one popup destruction. With close true
	/// it restores GUI input, hides the popup camera and resumes. With close false the game stays
	/// paused while another screen loads.
	/// </summary>
	void PopupDestroyed (GameObject currentPopup, bool close)
	{
		LoadingEvents.onPopupDestroyedDone -= PopupDestroyed;
		if(close)
		{
			ScriptsManager.EnableInput(ProjectReferences.guiCameraRef);
			ProjectReferences.popupCameraRef.SetActive(false);
			
			ResumeGame();

		}
	}
	
	/// <summary>
	/// The subscription made here is undone by PopupDestroyed, which resumes the game when the
	/// popup reports a plain close.
	/// </summary>
	public void PauseGame()
	{
		pauseLevel = true;
		ProjectReferences.isPause = pauseLevel;
		LoadingEvents.onPopupDestroyedDone += PopupDestroyed;
		ProjectReferences.TimeManagerRef.PauseTimer();
	}

	public void ResumeGame()
	{
		pauseLevel = false;
		ProjectReferences.isPause = pauseLevel;
		ProjectReferences.TimeManagerRef.ResumeTimer();
	}

	private void KeyHoldEventHandler (KeyCode keyName)
	{
	}
	
	private void ThingsToUpdate()
	{
		// Per-frame distance is speed times frame time: 30 per second at 0.02 s gives 0.6. The
		// same value goes to all four managers so they move in step, and distance accumulates for
		// GenerateLevel's level check.
		realLevelSpeed = levelSpeed * Time.deltaTime;
		ProjectReferences.distance += realLevelSpeed;
		ProjectReferences.RoadManagerRef.UpdateRoad(realLevelSpeed);
		ProjectReferences.ObstacleManagerRef.UpdateRoadObstacles(realLevelSpeed);
		ProjectReferences.BotManagerRef.UpdateBots(realLevelSpeed);
		ProjectReferences.BonusManagerRef.UpdateRoadBonuses(realLevelSpeed);
	
		
		// This clamp only affects the audio below: volume spans 0.5 to 1.0 times fxVolume and
		// pitch spans 0.9 to 1.3. For example, 0.6 gives volume 0.8 times fxVolume and pitch 1.14.
		if(realLevelSpeed>1)
		{
			realLevelSpeed =1;	
		}
		// Any exception from the sound code is swallowed, so it does not propagate out of the
		// frame's update.
		try
		{
			if(ProjectReferences.SoundManagerRef.engineAudioSource)
			{
				// The engine loop clip is loaded on the first frame it is found missing.
				if(!ProjectReferences.SoundManagerRef.engineAudioSource.clip)
				{
					ProjectReferences.SoundManagerRef.engineAudioSource.clip = ProjectReferences.SoundManagerRef.LoadSoundByName("EngineLoop","Sounds") as AudioClip;
				}
				ProjectReferences.SoundManagerRef.engineAudioSource.volume = (0.5f+Mathf.Abs(0.5f*realLevelSpeed))*SoundManager.fxVolume;
				ProjectReferences.SoundManagerRef.engineAudioSource.pitch = 0.9f+Mathf.Abs(0.4f*realLevelSpeed);
			}		
		}
		catch
		{
		}	
	}
	
	public void ObstacleHit(GameObject obstacle)
	{
        // The car stops dead and LateUpdate accelerates it again from zero on the next running
        // frame, while the camera eases back down.
        levelSpeed = 0;
		
	
	}
	
	private void UpdateInterface()
	{
        
		
		// gameOver is rewritten from the timer on every running frame: true once elapsed time
		// passes maxTime, false otherwise. With maxTime 60 and 45 elapsed, the bar gets 0.25 and
		// the text "15"; the int cast truncates, so 14.7 left shows 14.
		float time = ProjectReferences.TimeManagerRef.GetFloatTime();
		if(time>ProjectReferences.maxTime)
		{
			ProjectReferences.gameOver = true;
		}
		else
		{
			ProjectReferences.InGameInterfaceRef.SetTime((ProjectReferences.maxTime-time)/ProjectReferences.maxTime);
            ProjectReferences.InGameInterfaceRef.timeText.text = ((int)(ProjectReferences.maxTime - time)).ToString();
            ProjectReferences.gameOver = false;
		}
	}


    /// <summary>
    /// In the tutorial, each set stage flag rewrites the shared settings every frame. This keeps
    /// distance at 0, so level progression never triggers, and gives the other spawn types
    /// distances many orders of magnitude larger than the stage's own. If several stage flags are
    /// set, the later stage's values win because they are applied in order.
    /// </summary>
    private void GenerateLevel()
    {
        if (showTutorial)
        {
            if (showTutorial1)
            {
                ProjectReferences.maxTime = 1000f;
                ProjectReferences.maxLife = 1000;
                ProjectReferences.distance = 0;
                ProjectReferences.currentLevel = 0;
                ProjectReferences.levelCoins = 0;
                ProjectReferences.maxLevelSpeed = 40;
                // Stage one spaces bots at 50; stage two does this for obstacles, and stage three
                // for time, coin and life bonuses at 50, 60 and 70.
                ProjectReferences.distanceToNextBot = 50;
                ProjectReferences.distanceToNextObstacle = 9999970;
                ProjectReferences.distanceToNextTimeBonus = 9999212;
                ProjectReferences.distanceToNextCoinBonus = 9999280;
                ProjectReferences.distanceToNextLifeBonus = 9999512;

                ProjectReferences.levelDistance = 1000;

                setMaxLevelSpeed(ProjectReferences.maxLevelSpeed);

                ProjectReferences.BotManagerRef.UpdateTimeToNextBot(ProjectReferences.distanceToNextBot);
                ProjectReferences.ObstacleManagerRef.UpdateTimeToNextObstacle(ProjectReferences.distanceToNextObstacle);
                ProjectReferences.BonusManagerRef.UpdateTimeToNextObstacle(ProjectReferences.distanceToNextTimeBonus, ProjectReferences.distanceToNextLifeBonus, ProjectReferences.distanceToNextCoinBonus);
            }
            if (showTutorial2)
            {
                
                ProjectReferences.maxTime = 1000f;
                ProjectReferences.maxLife = 1000;
                ProjectReferences.distance = 0;
                ProjectReferences.currentLevel = 0;
                ProjectReferences.levelCoins = 0;
                ProjectReferences.maxLevelSpeed = 40;
                ProjectReferences.distanceToNextBot = 999950;
                ProjectReferences.distanceToNextObstacle = 50;
                ProjectReferences.distanceToNextTimeBonus = 9999212;
                ProjectReferences.distanceToNextCoinBonus = 9999280;
                ProjectReferences.distanceToNextLifeBonus = 9999512;

                ProjectReferences.levelDistance = 1000;

                setMaxLevelSpeed(ProjectReferences.maxLevelSpeed);

                ProjectReferences.BotManagerRef.UpdateTimeToNextBot(ProjectReferences.distanceToNextBot);
                ProjectReferences.ObstacleManagerRef.UpdateTimeToNextObstacle(ProjectReferences.distanceToNextObstacle);
                ProjectReferences.BonusManagerRef.UpdateTimeToNextObstacle(ProjectReferences.distanceToNextTimeBonus, ProjectReferences.distanceToNextLifeBonus, ProjectReferences.distanceToNextCoinBonus);
            }
            if (showTutorial3)
            {
                
                ProjectReferences.maxTime = 1000f;
                ProjectReferences.maxLife = 1000;
                ProjectReferences.distance = 0;
                ProjectReferences.currentLevel = 0;
                ProjectReferences.levelCoins = 0;
                ProjectReferences.maxLevelSpeed = 40;
                ProjectReferences.distanceToNextBot = 999950;
                ProjectReferences.distanceToNextObstacle = 999950;
                ProjectReferences.distanceToNextTimeBonus = 50;
                ProjectReferences.distanceToNextCoinBonus = 60;
                ProjectReferences.distanceToNextLifeBonus = 70;

                ProjectReferences.levelDistance = 1000;

                setMaxLevelSpeed(ProjectReferences.maxLevelSpeed);

                ProjectReferences.BotManagerRef.UpdateTimeToNextBot(ProjectReferences.distanceToNextBot);
                ProjectReferences.ObstacleManagerRef.UpdateTimeToNextObstacle(ProjectReferences.distanceToNextObstacle);
                ProjectReferences.BonusManagerRef.UpdateTimeToNextObstacle(ProjectReferences.distanceToNextTimeBonus, ProjectReferences.distanceToNextLifeBonus, ProjectReferences.distanceToNextCoinBonus);
            }
            // Acts once, because the flag is cleared straight away. It resets the timer and shared
            // values, reloads saved ones and pushes them to the managers. showTutorial stays true
            // until EndOfTutorial runs 3 seconds later, so progression stays off until then.
            if (tutorialDone)
            {
                
                tutorialDone = false;
                ProjectReferences.TimeManagerRef.ResetTimer();
                ProjectReferences.Reset();
                ProjectReferences.LoadLocalSave();

                setMaxLevelSpeed(ProjectReferences.maxLevelSpeed);

                ProjectReferences.BotManagerRef.UpdateTimeToNextBot(ProjectReferences.distanceToNextBot);
                ProjectReferences.ObstacleManagerRef.UpdateTimeToNextObstacle(ProjectReferences.distanceToNextObstacle);
                ProjectReferences.BonusManagerRef.UpdateTimeToNextObstacle(ProjectReferences.distanceToNextTimeBonus, ProjectReferences.distanceToNextLifeBonus, ProjectReferences.distanceToNextCoinBonus);
                Invoke("EndOfTutorial", 3f);

            }

        }
        else
		if(ProjectReferences.distance > ProjectReferences.levelDistance)
		{

			// The overshoot carries into the next level: e.g. 1200 leaves 200.
			ProjectReferences.distance-=ProjectReferences.levelDistance;
			ProjectReferences.currentLevel++;
			// Each level raises the speed cap and bot spacing by 2, lowers obstacle spacing by 2,
			// and raises each bonus spacing by 5. For example, level 3 with cap 46 and obstacle
			// spacing 40 becomes level 4 with 48 and 38.
			ProjectReferences.maxLevelSpeed += 2;
			ProjectReferences.distanceToNextBot+= 2;
			ProjectReferences.distanceToNextObstacle-=2;
            ProjectReferences.distanceToNextTimeBonus += 5;
            ProjectReferences.distanceToNextCoinBonus += 5;
            ProjectReferences.distanceToNextLifeBonus += 5;
			ProjectReferences.InGameInterfaceRef.ShowLevel(ProjectReferences.currentLevel.ToString());
			ProjectReferences.SoundManagerRef.AddFxSound("New_Level",1,false);
			
			setMaxLevelSpeed(ProjectReferences.maxLevelSpeed);

			ProjectReferences.BotManagerRef.UpdateTimeToNextBot(ProjectReferences.distanceToNextBot);
			ProjectReferences.ObstacleManagerRef.UpdateTimeToNextObstacle(ProjectReferences.distanceToNextObstacle);
            // Bonus distances are passed in the order time, life, coin, the same order the
            // tutorial branches use.
            ProjectReferences.BonusManagerRef.UpdateTimeToNextObstacle(ProjectReferences.distanceToNextTimeBonus,ProjectReferences.distanceToNextLifeBonus,ProjectReferences.distanceToNextCoinBonus);
		
		}
    }

    /// <summary>
    /// Saving the flag as false makes later StartLevel calls skip the tutorial.
    /// </summary>
    private void EndOfTutorial()
    {
        ProjectReferences.TimeManagerRef.StartTimer();
        showTutorial = false;
        SaveManager.Save(SaveManager.SavedItems.showTutorial, showTutorial);
        ProjectReferences.InGameInterfaceRef.HideTutorial();
    }
}
