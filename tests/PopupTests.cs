/*
 * Boots the title scene once for the test class through TitleWorld, an xUnit class fixture, and
 * calls GameManager.LoadPopup from outside. The fixture resets the engine, gives it a fresh prefs
 * file, and registers the host's scenes plus an extra Custom popup resource. It then loads scene 1
 * and runs 2 s of frames. Tests open popups, step frames and close them with Click, which aims the
 * mouse through a camera at an object's collider. Both tests share one scene, so each closes every
 * popup it opens, leaving input on the GUI camera for the next.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The title screen booted once in this process through the host's scenes, for the calls that
/// other code makes to it.
/// </summary>
public sealed class TitleWorld
{
	public TitleWorld()
	{
		Engine.Reset();
		PlayerPrefs.FilePath = HostRun.NewPrefs();
		Scenes.Register();
		Engine.RegisterResource("Popups/Custom", () => {
			GameObject popup = new GameObject("Custom");
			GameObject close = new GameObject("CloseButton");
			close.transform.parent = popup.transform;
			// The close button gets a collider so Click has bounds to aim at.
			close.layer = 5;
			close.AddComponent<BoxCollider>();
			return popup;
		});
		Engine.LoadScene(1);
		Frames(2f);
	}

	public static void Frames(float seconds)
	{
		for (int i = 0; i < (int)Math.Round(seconds / 0.02f); i++) {
			Engine.Step(0.02f);
		}
	}

	/// <summary>Points at the object through the camera and presses Fire1 for a frame.</summary>
	public static void Click(string name, GameObject camera)
	{
		// The centre of the collider's bounds is projected through the given camera to screen
		// coordinates, the mouse is put there with the button down, and one frame runs.
		Vector3 point = camera.GetComponent<Camera>().WorldToScreenPoint(GameObject.Find(name).GetComponent<Collider>().bounds.center);
		Engine.SetMouse(point, true);
		Engine.Step(0.02f);
	}
}

/// <summary>
/// GameManager.LoadPopup for its callers.
/// </summary>
public class PopupTests : IClassFixture<TitleWorld>
{
	static GameObject Popup(string name)
	{
		GameObject found = GameObject.Find(name);
		// A missing object fails here as an assertion rather than as a null reference further on.
		Assert.NotNull(found);
		return found;
	}

	[Fact]
	public void GenericPopupShowsItsMessageAndPictureAndReturnsToItsParent()
	{
		Sprite picture = new Sprite();
		ProjectReferences.GameManagerRef.LoadPopup("GenericPopup", "InfoPopup", "Well done", picture);
		Assert.True(ProjectReferences.popupIsActive);
		Assert.Same(ProjectReferences.popupCameraRef, ProjectReferences.InputManagerRef.mainCamera);
		TitleWorld.Frames(0.1f);
		// The popup slides in from above: it is at 220 after 5 frames and rests at 200 after a
		// second.
		Assert.Equal(220f, Popup("GenericPopup").transform.position.y);
		TitleWorld.Frames(1f);
		Assert.Equal(200f, Popup("GenericPopup").transform.position.y);
		Assert.Equal("Well done", Popup("PopupText").GetComponent<TextMesh>().text);
		Assert.Same(picture, Popup("AchievementHolder").GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(0.8f, Popup("Black(Clone)").GetComponent<SpriteRenderer>().color.a, 3);

		// Closing a popup that has a parent opens the parent and keeps input on the popup camera.
		// Closing the parent removes the dark overlay and hands input back to the GUI camera.
		TitleWorld.Click("CloseButton", ProjectReferences.popupCameraRef);
		TitleWorld.Frames(1f);
		Assert.Null(GameObject.Find("GenericPopup"));
		Assert.NotNull(Popup("InfoPopup").GetComponent<InfoPopup>());
		Assert.Same(ProjectReferences.popupCameraRef, ProjectReferences.InputManagerRef.mainCamera);

		TitleWorld.Click("CloseButton", ProjectReferences.popupCameraRef);
		TitleWorld.Frames(1f);
		Assert.Null(GameObject.Find("InfoPopup"));
		Assert.Null(GameObject.Find("Black(Clone)"));
		Assert.False(ProjectReferences.popupIsActive);
		Assert.False(ProjectReferences.popupCameraRef.activeSelf);
		Assert.Same(ProjectReferences.guiCameraRef, ProjectReferences.InputManagerRef.mainCamera);
	}

	[Fact]
	public void WithoutPictureTheHolderGoesAndOtherNamesGetTheBasePopup()
	{
		ProjectReferences.GameManagerRef.LoadPopup("GenericPopup", string.Empty, string.Empty, null);
		TitleWorld.Frames(1f);
		Assert.Null(GameObject.Find("AchievementHolder"));
		TitleWorld.Click("CloseButton", ProjectReferences.popupCameraRef);
		TitleWorld.Frames(1f);
		Assert.Null(GameObject.Find("GenericPopup"));
		Assert.Same(ProjectReferences.guiCameraRef, ProjectReferences.InputManagerRef.mainCamera);

		ProjectReferences.GameManagerRef.LoadPopup("Custom");
		TitleWorld.Frames(1f);
		// GetType is compared, so the added component must be PopupManager itself, not a subclass.
		Assert.Equal(typeof(PopupManager), Popup("Custom").GetComponent<PopupManager>().GetType());
		Assert.Equal(200f, Popup("Custom").transform.position.y);
		TitleWorld.Click("CloseButton", ProjectReferences.popupCameraRef);
		TitleWorld.Frames(1f);
		Assert.Null(GameObject.Find("Custom"));
	}
}
