/*
 * Pools obstacle objects taken from the children of obstacleArray. Each frame UpdateRoadObstacles
 * adds the travelled distance, and once it passes the spawn spacing, tries to activate a random
 * idle obstacle at a random free spawn point. It then moves all active ones. The destroyed event
 * returns an obstacle to the pool and the idle count.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleManager : MonoBehaviour {
	
	/************************************************************
	* DECLARATIONS
	************************************************************/
	public Transform obstacleArray;
	public Transform[] spawnPosition;
	private float distanceToNextObstacle;
	private float currentDistance;
	private RoadObstacle[] activeComponents;
	private int nrOfIdleObstacle;
	private List<GameObject> availableObstacles = new List<GameObject>();
	/// <summary>
	/// Indexed like spawnPosition, so one random index picks both the point and its free-lane
	/// check.
	/// </summary>
	private CheckFreeLine[] availablePositions;
	
	/************************************************************
	* CYCLE AND RELATED
	************************************************************/	
	void Start()
	{
		distanceToNextObstacle = ProjectReferences.distanceToNextObstacle;
		for(int i=0;i<obstacleArray.childCount;i++)
		{
			availableObstacles.Add(obstacleArray.GetChild(i).gameObject);
		}
		nrOfIdleObstacle = availableObstacles.Count;
		// Indexed like availableObstacles, so slot i holds the component of obstacle i once it is
		// activated.
		activeComponents = new RoadObstacle[nrOfIdleObstacle];
		availablePositions = new CheckFreeLine[spawnPosition.Length];
		for(int i=0;i<availablePositions.Length;i++)
		{
			availablePositions[i] = spawnPosition[i].GetComponent<CheckFreeLine>();
		}
	}

	public void UpdateTimeToNextObstacle(float newDistance)
	{
		distanceToNextObstacle = newDistance;
	}
	
	void OnEnable () {
		GeneralEvents.onRoadObstacleDestroyed += ObstacleDestroyed;

	}
	
	void OnDisable () {
		GeneralEvents.onRoadObstacleDestroyed -= ObstacleDestroyed;
	}
	
	private void ObstacleDestroyed(GameObject obstacle)
	{
		nrOfIdleObstacle++;
		obstacle.SetActive(false);
		obstacle.transform.eulerAngles = Vector3.zero;
		obstacle.transform.position = Vector3.zero;
	}
	
	
	
	public void UpdateRoadObstacles(float speed)
	{
		currentDistance+=speed;
		if(currentDistance > distanceToNextObstacle)
		{
			// The counter resets even when no spawn happens, so a busy spawn point costs a full
			// spacing before the next try.
			currentDistance = 0;
			GenerateObstacle();
		}
				
		for(int i=0;i<availableObstacles.Count;i++)
		{
			if(availableObstacles[i].activeSelf)
			{
				activeComponents[i].MoveObstacle(speed);	
			}
		}		
	}
	
	
	private void GenerateObstacle()
	{	
		if(nrOfIdleObstacle > 0)
		{
			// Picks the idle-th inactive obstacle: with idle 2, the loop skips two inactive
			// entries and takes the third.
			int idle = Random.Range(0,nrOfIdleObstacle);
			int spawnPos = Random.Range(0,spawnPosition.Length);
			if(availablePositions[spawnPos].available && !availablePositions[spawnPos].alreadyUsedThisFrame)
			{
				availablePositions[spawnPos].alreadyUsedThisFrame = true;
				for(int i=0;i<availableObstacles.Count;i++)
				{
					if(!availableObstacles[i].activeSelf)
					{	
						if(idle == 0)
						{
							GameObject obstacle = availableObstacles[i];
							obstacle.SetActive(true);
							// A fresh RoadObstacle is added on each activation and stored at the
							// same index for the move loop.
							activeComponents[i] = obstacle.AddComponent<RoadObstacle>();
							activeComponents[i].MakeReferences();
							obstacle.transform.position = spawnPosition[spawnPos].position;	
							nrOfIdleObstacle --;
							break;
						}
						idle--;
					}		
				}	
			}				
		}		
	}		
}
