/*
 * Moves one obstacle toward the player and handles hits on it. MakeReferences must run first: it
 * records each child's local position and rotation, enables the collider and sets the damage to
 * 20. ObstacleHit scatters the children with tweens and returns the damage, and ResetObstacle
 * restores them from the recorded values. Once past z -200, the obstacle raises the destroy event,
 * removes this component and may advance the tutorial.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RoadObstacle : MonoBehaviour {
	
	Transform 								currentObstacle;
	
	List<Transform>							children = new List<Transform>();
	List<Vector3>							positions = new List<Vector3>();
	List<Vector3>							rotations = new List<Vector3>();
	
	bool									allowReset;
	float									damage;
	
	public void MakeReferences ()
	{
		allowReset = false;
		currentObstacle = transform;
		for(int i = 0; i < currentObstacle.childCount; i++)
		{
			children.Add(currentObstacle.GetChild(i));
			positions.Add(currentObstacle.GetChild(i).localPosition);
			rotations.Add(currentObstacle.GetChild(i).localEulerAngles);
		}
		
		collider.enabled = true;
		
		damage = 20f;
	}
	public void MoveObstacle (float speed)
	{
		currentObstacle.transform.position = new Vector3(currentObstacle.transform.position.x, currentObstacle.transform.position.y, currentObstacle.transform.position.z - speed);
		// Daca a atins minimul, atunci il distruge.
		if(currentObstacle.transform.position.z < -200f)
		{
			DestroyObject();
			
			// While tutorial step 2 is showing, an obstacle left behind advances the tutorial to
			// step 3 and its message once the count is positive.
			if(LevelManager.showTutorial2 && !LevelManager.showTutorial3)
			{
				LevelManager.nrOfObstacles ++;
				if(LevelManager.nrOfObstacles > 0)
				{
					LevelManager.showTutorial2 = false;
					LevelManager.showTutorial3 = true;
					
					ProjectReferences.InGameInterfaceRef.ShowTutorial("Collect some bonuses");
				}
			}
		}
	}
	public float ObstacleHit ()
	{
		GeneralEvents.HitRoadObstacle(gameObject);
		
		float destDir;
		for(int i = 0; i < currentObstacle.childCount; i++)
		{
			// The int overload yields a whole number from -5 to 4. The same draw feeds both
			// tweens, so each piece's spin and flight come from one random value.
			destDir = UnityEngine.Random.Range(-5, 5);
			ProjectReferences.CustomTweenRef.CustomTweenType("RotateBy", currentObstacle.GetChild(i).gameObject, 0, -1f, (destDir / 2f), 1f, iTween.EaseType.easeOutQuad, false, "OnCompleteTween", null, 0f, string.Empty);
			// Passes ResetObstacle and this GameObject, which pair with the restore method below.
			ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", currentObstacle.GetChild(i).gameObject, destDir, 30f, -55f, 2f, iTween.EaseType.easeOutExpo, false, "ResetObstacle", gameObject, 0f, string.Empty);
		}
		return damage;
	}
	void ResetObstacle ()
	{
		for(int i = 0; i < currentObstacle.childCount; i++)
		{
			currentObstacle.GetChild(i).localPosition = positions[i];
			currentObstacle.GetChild(i).localEulerAngles = rotations[i];
		}
	}
	void DestroyObject ()
	{
		GeneralEvents.DestroyRoadObstacle(gameObject);
		// Removes only this component; the GameObject itself stays.
		Destroy(this);
	}
}
