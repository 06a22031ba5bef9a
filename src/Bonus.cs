/*
 * A pickup that a caller moves along negative z and that flies to a stored destination when hit.
 * MakeReferences must run first: it stores the destination, enables the collider and sets every
 * reward to 10. BonusHit starts scale and move tweens and returns a reward chosen by the object's
 * name. The move tween is given ResetObstacle as its completion name, and ResetObstacle raises the
 * picked event with the same reward.
 */
using UnityEngine;

public class Bonus : MonoBehaviour {
	
	public bool notMovable;
	
	private Transform currentBonus;
	private Vector3 destination;
	
	private float timeReward;
	private float lifeReward;
	private float coinReward;
	
	
	public void MakeReferences(Vector3 _destination)
	{
		destination = _destination;
		currentBonus = gameObject.transform;
		GetComponent<Collider>().enabled = true;
		notMovable = false;

	    timeReward = 10f;
	    lifeReward = 10f;
	    coinReward = 10f;
	}
	
	public void MoveBonus(float speed)
	{
		currentBonus.transform.position = new Vector3(currentBonus.transform.position.x, currentBonus.transform.position.y, currentBonus.transform.position.z - speed);
		
		// Past z = -100 the bonus reports itself destroyed. Destroy(this) removes only this
		// component, not the GameObject.
		if(currentBonus.transform.position.z < -100)
		{
			GeneralEvents.BonusDestroy(gameObject);
			Destroy(this);
		}
	}
	
	public float BonusHit()
	{
		if(LevelManager.showTutorial3 && !LevelManager.tutorialDone)
		{
			LevelManager.nrOfBonuses++;
			
			if(LevelManager.nrOfBonuses > 0)
			{
				LevelManager.showTutorial3 = false;
				LevelManager.tutorialDone = true;
				ProjectReferences.InGameInterfaceRef.ShowTutorial("Real level will start now");
			}
		}		
		
	    notMovable = true;
	    // Screen point from the main camera, mapped back through the GUI camera, keeps the object
	    // at the same spot on screen.
	    Vector3 screenPos = ProjectReferences.mainCameraRef.GetComponent<Camera> ().WorldToScreenPoint (gameObject.transform.position);
	    gameObject.transform.position = ProjectReferences.guiCameraRef.GetComponent<Camera> ().ScreenToWorldPoint (screenPos);

        ProjectReferences.CustomTweenRef.CustomTweenType("ScaleTo", currentBonus.gameObject, 0.1f, 0.1f, 0.1f, 0.4f, iTween.EaseType.linear, true, "OnCompleteTween", null, 0, "");
        ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", currentBonus.gameObject, destination.x, destination.y, destination.z, 0.4f, iTween.EaseType.linear, false,"ResetObstacle", gameObject, 0, "");

		// Names containing Coin give coinReward, and names containing Health give lifeReward.
		// Anything else gives timeReward.
		if(currentBonus.name.Contains("Coin"))
		{
            ProjectReferences.SoundManagerRef.AddFxSound(ProjectReferences.SoundManagerRef.coinPickSound, 1, false);
			return coinReward;
		}
        else if(currentBonus.name.Contains("Health"))
		{
            ProjectReferences.SoundManagerRef.AddFxSound(ProjectReferences.SoundManagerRef.healthPickSound, 1, false);
			return lifeReward;
		}
		else
		{
            ProjectReferences.SoundManagerRef.AddFxSound(ProjectReferences.SoundManagerRef.timePickSound, 1, false);
			return timeReward;
		}

	}
	
	private void ResetObstacle()
	{
		if(currentBonus.name.Contains("Coin"))
		{
			GeneralEvents.BonusPicked(gameObject, coinReward);
		}
        else if(currentBonus.name.Contains("Health"))
		{
			GeneralEvents.BonusPicked(gameObject, lifeReward);
		}
		else
		{
			GeneralEvents.BonusPicked(gameObject, timeReward);
		}
		
		Destroy(this);
	}
}
