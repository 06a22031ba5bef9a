using UnityEngine;

/// <summary>
/// Moves one road tile each frame. When the tile has passed behind the player, it reports itself to
/// RoadManager and removes itself.
/// </summary>
public class RoadTile : MonoBehaviour {
	Transform currentTile;
	
	public void MakeReferences ()
	{
		currentTile = transform;
	}
	public void MoveTile (float speed)
	{
		currentTile.transform.position = new Vector3(currentTile.transform.position.x, currentTile.transform.position.y, currentTile.transform.position.z - speed);
		// Atunci cand road tile ajunge in spatele playerului, se va resseta si va reaparea in fata lui.
		if(currentTile.transform.position.z < -100f)
		{
			// The event is raised before removal so the handler can still reach this tile and its
			// speed.
			GeneralEvents.DestroyRoad(gameObject, speed);
			Destroy(this);
		}
	}
}
