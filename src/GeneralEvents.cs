/*
 * Static event hub: gameplay code raises enemy, road, obstacle, bonus, completion, ad-closed and
 * coin events through the static methods, and listeners subscribe to the matching on-prefixed
 * events. Static events keep their handlers alive across scene loads, so each listener must remove
 * its handler when it goes away.
 */
using UnityEngine;

public class GeneralEvents : MonoBehaviour {
	public delegate void EnemyDestroyed(GameObject bot);
	public delegate void RoadDestroyed(GameObject road, float speed);
	public delegate void RoadObstacleDestroyed(GameObject obstacle);
	public delegate void RoadObstacleHit(GameObject obstacle);
	public delegate void BonusCollected(GameObject bonus, float bonusValue);
	public delegate void BonusDestroyed(GameObject bonus);
	public delegate void AllDone();
	public delegate void FullScreenAddClosed();
	public delegate void CoinsUpdate();

	public static event EnemyDestroyed onEnemyDestroyed;
	public static event RoadDestroyed onRoadDestroyed;
	public static event RoadObstacleDestroyed onRoadObstacleDestroyed;
	public static event RoadObstacleHit onRoadObstacleHit;
	public static event BonusCollected onBonusCollected;
	public static event BonusDestroyed onBonusDestroyed;
	public static event AllDone onAllDone;
	public static event FullScreenAddClosed onFullScreenAddClosed;
	public static event CoinsUpdate onCoinsUpdate;
	public static void DestroyEnemy(GameObject bot)
	{
		// Invoking an event with no subscribers throws NullReferenceException. Every raiser
		// therefore checks for null first, and with no listener the call does nothing.
		if (onEnemyDestroyed != null)
			onEnemyDestroyed(bot);
	}

	public static void DestroyRoad(GameObject road, float speed)
	{
		if (onRoadDestroyed != null)
			onRoadDestroyed(road,speed);
	}

	public static void DestroyRoadObstacle(GameObject obstacle)
	{
		if (onRoadObstacleDestroyed != null)
			onRoadObstacleDestroyed(obstacle);
	}

	public static void HitRoadObstacle(GameObject obstacle)
	{
		if (onRoadObstacleHit != null)
			onRoadObstacleHit(obstacle);
	}

	public static void BonusPicked(GameObject bonus, float bonusValue)
	{
		if (onBonusCollected != null)
			onBonusCollected(bonus,bonusValue);
	}

	public static void BonusDestroy(GameObject bonus)
	{
		if (onBonusDestroyed != null)
			onBonusDestroyed(bonus);
	}
	
	public static void AllIsDone()
	{
		if (onAllDone != null)
			onAllDone();
	}

	public static void FullScreenAddClose()
	{
		if (onFullScreenAddClosed != null)
			onFullScreenAddClosed();
	}

	
	public static void CoinsUpdated(){
		if (onCoinsUpdate != null)
			onCoinsUpdate();
	}



}
