/*
 * Tests for the preloader, the title screen and its links, the Settings screen and the exit popup,
 * run on fresh HostRun games or on one prefs file shared by two launches. The tests wait through
 * the preloader, click play-btn and send clicks and keys, then check the camera, pictures,
 * objects, sounds, texts and external calls in the returned output.
 */
using Xunit;

/// <summary>
/// The preloader, the title screen and its links, Settings and the exit popup.
/// </summary>
public class StartTests
{
	[Fact]
	public void PreloaderPlayButtonLeadsToTheTitleScreenWithMusic()
	{
		using HostRun game = new HostRun();
		// play-btn appears between 9.8 and 10.2 seconds after launch.
		Assert.DoesNotContain("object play-btn", game.Do("wait 9.8"));
		Assert.Contains("object play-btn", game.Do("wait 0.4"));
		string title = game.Do("click play-btn;wait 0.1");
		Assert.Contains("scene TitleScreen", title);
		// Music starts below full volume as the title loads, and the title buttons are not there
		// yet.
		Assert.Contains("sound MainSound volume 0.", title);
		Assert.DoesNotContain("object PlayButton", title);
		Assert.Contains("1. Show loading interface", title);
		title = game.Do("wait 2");
		Assert.Contains("3. Interface Transition Complete", title);
		foreach (string button in new[] { "PlayButton", "SettingsButton", "MoreGamesButton", "LogoButton", "get-it-on-google-play" }) {
			Assert.Contains("object " + button + " at", title);
		}
		// Full volume is reached once the interface transition has finished.
		Assert.Contains("sound MainSound volume 1.00", title);
	}

	[Fact]
	public void PreloaderFitsTheCameraLightsUpAfterTwoSecondsAndPlaneOpensThePortal()
	{
		using HostRun game = new HostRun();
		string look = game.Do("wait 1.9");
		// The background is 9 high on a landscape screen: 4.5 + 3.
		Assert.Contains("camera Main Camera at (0.0, 0.0, -10.0) size 7.5", look);
		// The lights appear between 1.9 and 2.1 seconds.
		Assert.DoesNotContain("picture Light", look);
		look = game.Do("wait 0.2");
		Assert.Contains("picture Light1 at (-5.0, 4.0, 0.0)", look);
		Assert.Contains("picture Light2 at (5.0, 4.0, 0.0)", look);
		// Clicking the plane goes to the portal through a page-level script, tagged with the
		// preloader medium.
		Assert.Contains("ExternalEval: parent.location.href='http://www.racing-portal.example/?utm-source=&utm-medium=preloader-&", game.Do("click Plane"));
	}

	[Fact]
	public void TitleLinksOpenThePortalAndTheStorePageWithAnEvent()
	{
		using HostRun game = new HostRun();
		game.Do("wait 11;click play-btn;wait 2");
		string output = game.Do("click MoreGamesButton;click LogoButton;click get-it-on-google-play");
		Assert.Contains("ExternalEval: parent.location.href='http://www.racing-portal.example/?utm-source=&utm-medium=more-games-titleScreen&", output);
		Assert.Contains("ExternalEval: parent.location.href='http://www.racing-portal.example/?utm-source=&utm-medium=logo-titleScreen&", output);
		// The store link queues an analytics event as well as opening the URL.
		Assert.Contains("GA queued GA_Event: event_id=GetItOnGooglePlay", output);
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.", output);
		// Each of the three clicks plays the Button3 one-shot sound.
		Assert.Contains("sound Button3 once (3 one-shots", output);
		Assert.DoesNotContain("error: ", output);
	}

	[Fact]
	public void SettingsSwitchesSoundsOffAndTheyStayOffAfterARestart()
	{
		string prefs = HostRun.NewPrefs();
		using (HostRun game = new HostRun(prefs)) {
			game.Do("wait 11;click play-btn;wait 2");
			string look = game.Do("click SettingsButton;wait 2");
			Assert.Contains("text MusicText: Music: On", look);
			Assert.Contains("text SoundText: Sound: On", look);
			look = game.Do("click MusicButton;click SoundButton");
			Assert.Contains("text MusicText: Music: Off", look);
			Assert.Contains("text SoundText: Sound: Off", look);
			// Music off drops the main track to zero volume at once.
			Assert.Contains("sound MainSound volume 0.00", look);
			look = game.Do("click CloseButtonSettings;wait 2");
			Assert.Contains("object PlayButton at", look);
			// With Sound off, the close click plays no Button3 sound.
			Assert.DoesNotContain("sound Button3", look);
		}
		using HostRun again = new HostRun(prefs, "--phone");
		string title = again.Do("wait 11;click play-btn;wait 2");
		Assert.Contains("sound MainSound volume 0.00", title);
		string settings = again.Do("click SettingsButton;wait 2");
		Assert.Contains("text MusicText: Music: Off", settings);
		Assert.Contains("text SoundText: Sound: Off", settings);
		title = again.Do("key Escape;wait 2");
		Assert.Contains("object PlayButton at", title);
		// Escape leaves Settings for the title, and the Settings texts are gone.
		Assert.DoesNotContain("text MusicText", title);
	}

	[Fact]
	public void PhoneBackKeyOnTheTitleOpensTheExitPopupThatClosesOrQuits()
	{
		using HostRun game = new HostRun(null, "--phone");
		game.Do("wait 11;click play-btn;wait 2");
		string look = game.Do("key Escape;wait 1");
		Assert.Contains("text ExitText: Exit the game?", look);
		Assert.Contains("object ExitButton at (2.5, 198.0, 0.0)", look);
		look = game.Do("click CloseButton;wait 1");
		// Closing the popup returns to the title without its text.
		Assert.DoesNotContain("ExitText", look);
		Assert.Contains("object PlayButton at", look);
		string output = game.Do("key Escape;wait 1;click ExitButton;wait 1");
		Assert.Contains("Application.Quit", output);
		// After quitting, the output has no look section.
		Assert.DoesNotContain("== look", output);
	}
}
