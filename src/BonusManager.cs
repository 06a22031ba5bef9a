using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of bonuses under bonusArray. The name tells the kind (Coin, Health or Time), and each kind
/// spawns after its own distance on a free spawn position.
/// </summary>
public class BonusManager : MonoBehaviour {

	/************************************************************
	* DECLARATIONS
	************************************************************/
	public Transform bonusArray;
	public Transform[] spawnPosition;
	private float distanceToNextTimeBonus;
	private float distanceToNextLifeBonus;
	private float distanceToNextCoinBonus;
	private float currentTimeDistance;
	private float currentLifeDistance;
	private float currentCoinDistance;
	private Bonus[] activeComponents;
	private Vector3[] initialScales;
	private List<GameObject> availableBonuses = new List<GameObject>();
	private CheckFreeLine[] availablePositions;

	/************************************************************
	* CYCLE AND RELATED
	************************************************************/
	void Start()
	{
		distanceToNextTimeBonus = ProjectReferences.distanceToNextTimeBonus;
		distanceToNextLifeBonus = ProjectReferences.distanceToNextLifeBonus;
		distanceToNextCoinBonus = ProjectReferences.distanceToNextCoinBonus;
		for(int i=0;i<bonusArray.childCount;i++)
		{
			availableBonuses.Add(bonusArray.GetChild(i).gameObject);
		}
		// Indexed the same as availableBonuses, one slot per pooled object.
		activeComponents = new Bonus[availableBonuses.Count];
		initialScales = new Vector3[availableBonuses.Count];
		for(int i=0;i<availableBonuses.Count;i++)
		{
			initialScales[i] = availableBonuses[i].transform.localScale;
		}
		availablePositions = new CheckFreeLine[spawnPosition.Length];
		for(int i=0;i<availablePositions.Length;i++)
		{
			availablePositions[i] = spawnPosition[i].GetComponent<CheckFreeLine>();
		}
	}

	/// <summary>
	/// Sets the spacing of the time, life and coin bonuses.
	/// </summary>
	public void UpdateTimeToNextObstacle(float time, float life, float coin)
	{
		distanceToNextTimeBonus = time;
		distanceToNextLifeBonus = life;
		distanceToNextCoinBonus = coin;
	}

	void OnEnable () {
		GeneralEvents.onBonusDestroyed += BonusDestroyed;
		GeneralEvents.onBonusCollected += BonusCollected;
	}

	void OnDisable () {
		GeneralEvents.onBonusDestroyed -= BonusDestroyed;
		GeneralEvents.onBonusCollected -= BonusCollected;
	}

	private void BonusDestroyed(GameObject bonus)
	{
		ReturnToPool(bonus);
	}

	private void BonusCollected(GameObject bonus, float bonusValue)
	{
		ReturnToPool(bonus);
	}

	private void ReturnToPool(GameObject bonus)
	{
		int index = availableBonuses.IndexOf(bonus);
		if(index < 0 || !bonus.activeSelf)
		{
			return;
		}
		// A picked bonus was shrunk on its way to the HUD, so its scale is put back too.
		bonus.SetActive(false);
		bonus.transform.eulerAngles = Vector3.zero;
		bonus.transform.position = Vector3.zero;
		bonus.transform.localScale = initialScales[index];
	}

	public void UpdateRoadBonuses(float distance)
	{
		currentTimeDistance+=distance;
		if(currentTimeDistance > distanceToNextTimeBonus)
		{
			currentTimeDistance = 0;
			GenerateBonus("Time", 2);
		}
		currentLifeDistance+=distance;
		if(currentLifeDistance > distanceToNextLifeBonus)
		{
			currentLifeDistance = 0;
			GenerateBonus("Health", 1);
		}
		currentCoinDistance+=distance;
		if(currentCoinDistance > distanceToNextCoinBonus)
		{
			currentCoinDistance = 0;
			GenerateBonus("Coin", 0);
		}

		// A picked bonus is flying to the HUD and is no longer moved with the road.
		for(int i=0;i<availableBonuses.Count;i++)
		{
			if(availableBonuses[i].activeSelf && activeComponents[i] != null && !activeComponents[i].notMovable)
			{
				activeComponents[i].MoveBonus(distance);
			}
		}
	}

	/// <summary>
	/// Spawns an idle bonus whose name holds kind; iconIndex is its HUD icon in
	/// InGameInterface.collectableObjects (0 coin, 1 health, 2 time).
	/// </summary>
	private void GenerateBonus(string kind, int iconIndex)
	{
		int nrOfIdle = 0;
		for(int i=0;i<availableBonuses.Count;i++)
		{
			if(IsIdle(i, kind))
			{
				nrOfIdle++;
			}
		}
		if(nrOfIdle > 0)
		{
			int idle = Random.Range(0,nrOfIdle);
			int spawnPos = Random.Range(0,spawnPosition.Length);
			if(availablePositions[spawnPos].available && !availablePositions[spawnPos].alreadyUsedThisFrame)
			{
				availablePositions[spawnPos].alreadyUsedThisFrame = true;
				for(int i=0;i<availableBonuses.Count;i++)
				{
					if(IsIdle(i, kind))
					{
						if(idle == 0)
						{
							GameObject bonus = availableBonuses[i];
							bonus.SetActive(true);
							bonus.transform.position = spawnPosition[spawnPos].position;
							// A fresh Bonus is added on every spawn; it removes itself when done.
							activeComponents[i] = bonus.AddComponent<Bonus>();
							activeComponents[i].MakeReferences(ProjectReferences.InGameInterfaceRef.collectableObjects[iconIndex].transform.position);
							break;
						}
						idle--;
					}
				}
			}
		}
	}

	private bool IsIdle(int index, string kind)
	{
		return !availableBonuses[index].activeSelf && availableBonuses[index].name.Contains(kind);
	}
}
