using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of bot cars under botArray, spawned at set distances on free spawn positions and sent back
/// to the pool when they pass the player or are hit.
/// </summary>
public class BotManager : MonoBehaviour {

	/************************************************************
	* DECLARATIONS
	************************************************************/
	public Transform botArray;
	public Transform[] spawnPosition;
	private float distanceToNextBot;
	private float currentDistance;
	private int nrOfIdleBots;
	private List<GameObject> availableBots = new List<GameObject>();
	private CheckFreeLine[] availablePositions;

	/************************************************************
	* CYCLE AND RELATED
	************************************************************/
	void Start()
	{
		distanceToNextBot = ProjectReferences.distanceToNextBot;
		for(int i=0;i<botArray.childCount;i++)
		{
			availableBots.Add(botArray.GetChild(i).gameObject);
		}
		nrOfIdleBots = availableBots.Count;
		availablePositions = new CheckFreeLine[spawnPosition.Length];
		for(int i=0;i<availablePositions.Length;i++)
		{
			availablePositions[i] = spawnPosition[i].GetComponent<CheckFreeLine>();
		}
	}

	public void UpdateTimeToNextBot(float newDistance)
	{
		distanceToNextBot = newDistance;
	}

	void OnEnable () {
		GeneralEvents.onEnemyDestroyed += EnemyDestroyed;
	}

	void OnDisable () {
		GeneralEvents.onEnemyDestroyed -= EnemyDestroyed;
	}

	private void EnemyDestroyed(GameObject bot)
	{
		// A bot already back in the pool is not counted twice.
		if(!bot.activeSelf)
		{
			return;
		}
		// The bot returns to the pool inactive and at the origin, ready for reuse.
		nrOfIdleBots++;
		bot.SetActive(false);
		bot.transform.eulerAngles = Vector3.zero;
		bot.transform.position = Vector3.zero;
	}

	public void UpdateBots(float distance)
	{
		currentDistance+=distance;
		if(currentDistance > distanceToNextBot)
		{
			currentDistance = 0;
			GenerateBot();
		}

		for(int i=0;i<availableBots.Count;i++)
		{
			if(availableBots[i].activeSelf)
			{
				MoveBot(availableBots[i].transform, distance);
			}
		}
	}

	private void MoveBot(Transform bot, float distance)
	{
		bot.position = new Vector3(bot.position.x, bot.position.y, bot.position.z - distance);
		// Behind the player the bot is reported, which sends it back to the pool.
		if(bot.position.z < -100f)
		{
			GeneralEvents.DestroyEnemy(bot.gameObject);
		}
	}

	private void GenerateBot()
	{
		if(nrOfIdleBots > 0)
		{
			// As in ObstacleManager: the idle-th inactive bot on a random spawn position, and
			// nothing spawns when that spot is taken.
			int idle = Random.Range(0,nrOfIdleBots);
			int spawnPos = Random.Range(0,spawnPosition.Length);
			if(availablePositions[spawnPos].available && !availablePositions[spawnPos].alreadyUsedThisFrame)
			{
				availablePositions[spawnPos].alreadyUsedThisFrame = true;
				for(int i=0;i<availableBots.Count;i++)
				{
					if(!availableBots[i].activeSelf)
					{
						if(idle == 0)
						{
							GameObject bot = availableBots[i];
							bot.SetActive(true);
							// The car disables a bot's collider when it hits it.
							bot.GetComponent<Collider>().enabled = true;
							bot.transform.position = spawnPosition[spawnPos].position;
							nrOfIdleBots --;
							break;
						}
						idle--;
					}
				}
			}
		}
	}
}
