/*
 * Checks that SaveManager values survive a restart through the prefs file, and when a
 * CheckFreeLine spot counts as taken; each test starts from a reset engine.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules under saved progress and the shared spawn spots of a run.
/// </summary>
public class RulesTests
{
	[Fact]
	public void SavedItemsComeBackAfterARestartElseTheDefaults()
	{
		Engine.Reset();
		PlayerPrefs.FilePath = HostRun.NewPrefs();
		SaveManager.Load(SaveManager.SavedItems.showTutorial, out bool tutorial, true);
		SaveManager.Load(SaveManager.SavedItems.MaxTime, out float maxTime, 20f);
		SaveManager.Load(SaveManager.SavedItems.Coins, out int coins, 7);
		Assert.True(tutorial);
		Assert.Equal(20f, maxTime);
		Assert.Equal(7, coins);

		SaveManager.Save(SaveManager.SavedItems.showTutorial, false);
		SaveManager.Save(SaveManager.SavedItems.MaxTime, 23.5f);
		SaveManager.Save(SaveManager.SavedItems.Coins, 41);
		SaveManager.Save(SaveManager.SavedItems.CurrentTime, "12/14/2026");
		// Engine.Reset acts as a restart. PlayerPrefs.FilePath is not set again, so the loads
		// below read what was saved instead of the defaults.
		Engine.Reset();
		SaveManager.Load(SaveManager.SavedItems.showTutorial, out tutorial, true);
		SaveManager.Load(SaveManager.SavedItems.MaxTime, out maxTime, 20f);
		SaveManager.Load(SaveManager.SavedItems.Coins, out coins, 7);
		Assert.False(tutorial);
		Assert.Equal(23.5f, maxTime);
		Assert.Equal(41, coins);
		// A string item is stored under its enum name and can be read with PlayerPrefs.GetString.
		Assert.Equal("12/14/2026", PlayerPrefs.GetString("CurrentTime"));
	}

	[Fact]
	public void ASpotIsTakenWhileAnEnabledColliderIsOnItAndItsUseLastsOneFrame()
	{
		Engine.Reset();
		CheckFreeLine spot = new GameObject("Spawn").AddComponent<CheckFreeLine>();
		spot.transform.position = new Vector3(0, 0, 150);
		GameObject obstacle = new GameObject("Obstacle");
		BoxCollider box = obstacle.AddComponent<BoxCollider>();
		obstacle.transform.position = new Vector3(0, 0, 151);
		Engine.Step(0.02f);
		// After one frame, an enabled collider 1 unit ahead of the spot marks it taken.
		Assert.False(spot.available);

		box.enabled = false;
		spot.alreadyUsedThisFrame = true;
		Engine.Step(0.02f);
		Assert.True(spot.available);
		// A frame clears alreadyUsedThisFrame, and a disabled collider leaves the spot free.
		Assert.False(spot.alreadyUsedThisFrame);

		box.enabled = true;
		obstacle.transform.position = new Vector3(4, 0, 150);
		Engine.Step(0.02f);
		// An enabled collider 4 units to the side does not take the spot.
		Assert.True(spot.available);
	}
}
