using UnityEngine;
using System.Collections.Generic;

public class ExplosionManager : MonoBehaviour {
	public GameObject[] smallExplosion;
	public GameObject[] bigExplosion;
	public List<GameObject> activeExplosions;
	int smallExplosionIndex=0;
	int bigExplosionIndex=0;
	float ypoz=0f;
	private void OnEnable(){
		smallExplosionIndex=0;
		bigExplosionIndex=0;
	}

	/// <summary>
	/// Round-robin pool. The index advances before use, so after OnEnable slot 1 is used first and
	/// slot 0 only after wrapping.
	/// </summary>
	public void AddSmallExplosion(Vector3 position){
		smallExplosionIndex++;
		if(smallExplosionIndex==smallExplosion.Length)
			smallExplosionIndex=0;
		ypoz=position.y+0.5f;
		smallExplosion[smallExplosionIndex].transform.position=new Vector3(position.x,ypoz,position.z);
		smallExplosion[smallExplosionIndex].SetActive(true);
		// Starts at half a unit above the hit point and moves along z to -60 over the default one
		// second.
		ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo",smallExplosion[smallExplosionIndex],position.x,ypoz,-60f);
		activeExplosions.Add(smallExplosion[smallExplosionIndex]);
		// Each call schedules one disable that removes the oldest active entry, so
		// activeExplosions behaves as a first-in, first-out queue. An object reused before its
		// disable stays on until its last entry goes.
		Invoke("DisableSmallExplosion",2.1f);
	}

	private void DisableSmallExplosion(){
		GameObject explosion=activeExplosions[0];
		activeExplosions.RemoveAt(0);
		if(!activeExplosions.Contains(explosion))
			explosion.SetActive(false);
	}
}
