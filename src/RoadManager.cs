/*
 * Scrolls the ground by cycling two active tiles, each moved by a RoadTile component on every
 * UpdateRoad call. Tiles come in pairs: a plain tile and a b tile with the same number. When a
 * tile passes behind the player, ResetRoad runs through the road-destroyed event, recycles that
 * tile to the back and counts down roadLength. When the count runs out, a different pair is chosen
 * at random; its plain tile joins first and its b tile joins on the next swap.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RoadManager : MonoBehaviour {
	public Transform GroundTilesHolder;
	
	Vector3 		initialPoz;
	
	/// <summary>
	/// i is a loop counter shared by Start and UpdateRoad.
	/// </summary>
	int 				availableTilesCount,
						currentTile,
						i,
						roadLength;
	
	bool 			changeTile;
	
	List<GameObject> 		availableTiles = new List<GameObject>();
	/// <summary>
	/// Index 0 is the tile nearer the player and index 1 is the next tile ahead.
	/// </summary>
	GameObject[] 			activeTiles = new GameObject[2];
	RoadTile[] 				activeTilesComponents = new RoadTile[2];
	
	void OnEnable ()
	{
		GeneralEvents.onRoadDestroyed += ResetRoad;
	}
	void OnDisable ()
	{
		GeneralEvents.onRoadDestroyed -= ResetRoad;
	}
	
    void Start ()
	{
		// Create and store all tiles that will change
		for(int j = 1; j <= (GroundTilesHolder.childCount / 2); j++)
		{
			for(i = 0; i < GroundTilesHolder.childCount; i++)
			{
				if(GroundTilesHolder.GetChild(i).name == ("Tile" + j))
				{
					availableTiles.Add(GroundTilesHolder.GetChild(i).gameObject);
				}
			}
		}
		// Same as above but for the 2 lanes tiles.
		for(int j = 1; j <= (GroundTilesHolder.childCount / 2); j++)
		{
			for(i = 0; i < GroundTilesHolder.childCount; i++)
			{
				if(GroundTilesHolder.GetChild(i).name == ("Tile" + j + "b"))
				{
					availableTiles.Add(GroundTilesHolder.GetChild(i).gameObject);
				}
			}
		}
		availableTilesCount = availableTiles.Count / 2;
		
		GroundTilesHolder = null;
		
		currentTile = 0;
		
		activeTiles[0] = availableTiles[0];
		activeTiles[0].SetActive(true);
		// A new RoadTile is added whenever a tile becomes active, because RoadTile removes itself
		// once the tile passes -100.
		activeTilesComponents[0] = activeTiles[0].AddComponent<RoadTile>();
		activeTilesComponents[0].MakeReferences();
		activeTiles[0].transform.localPosition = new Vector3(0, 0, -100f);
		
		activeTiles[1] = availableTiles[availableTilesCount];
		activeTilesComponents[1] = activeTiles[1].AddComponent<RoadTile>();
		activeTilesComponents[1].MakeReferences();
		activeTiles[1].SetActive(true);
		
		roadLength = 4;
    }
	// Event receiver when road tile reach -100
	void ResetRoad (GameObject road, float speed)
	{
		roadLength--;
		if(roadLength > 0)
		{
			GameObject oldRoad = activeTiles[0];
			activeTiles[0].transform.position = new Vector3(0, 0, 100f);
			activeTiles[0] = activeTiles[1];
			activeTilesComponents[0] = activeTilesComponents[1];
			if(changeTile)
			{
				activeTiles[1] = availableTiles[currentTile + (availableTiles.Count / 2)];
				activeTiles[1].SetActive(true);
				oldRoad.SetActive(false);
				// Noua tile vine ceva mai in spate
				oldRoad.transform.position = new Vector3(0, 0, 100f);
				changeTile = false;
			}
			else
			{
				activeTiles[1] = oldRoad;
			}
			activeTilesComponents[1] = activeTiles[1].AddComponent<RoadTile>();
			activeTilesComponents[1].MakeReferences();
		
			activeTiles[0].transform.position = new Vector3(0, 0, -speed);
		}
		else
		{
			activeTiles[0].SetActive(false);
			activeTiles[0].transform.position = new Vector3(0, 0, 100f);
			activeTiles[0] = activeTiles[1];
			activeTilesComponents[0] = activeTilesComponents[1];
			
			// Alege o alta tile
			int lastTile = currentTile;
			// With int arguments Range excludes the maximum, giving 0 to pairs minus one. This
			// loop needs at least two pairs to find a different index.
			currentTile = UnityEngine.Random.Range(0, availableTiles.Count / 2);
			while(currentTile == lastTile)
			{
				currentTile = UnityEngine.Random.Range(0, availableTiles.Count / 2);
			}
			// Gives 3 or 4.
			roadLength = UnityEngine.Random.Range(3,5);
			changeTile = true;
			
			activeTiles[1] = availableTiles[currentTile];
			activeTilesComponents[1] = activeTiles[1].AddComponent<RoadTile>();
			activeTilesComponents[1].MakeReferences();
			activeTiles[1].SetActive(true);
			
			// Noua tile vine ceva mai in spate
			activeTiles[0].transform.position = new Vector3(0, 0, -speed);
		}
	}
	public void UpdateRoad(float speed)
	{
		for(i = 0; i < 2; i++)
		{
			activeTilesComponents[i].MoveTile(speed);
		}
	}
}
