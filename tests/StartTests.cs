using Xunit;

/// <summary>
/// Jobs 1 to 5: the preloader, the title screen and its links, Settings and the exit popup.
/// </summary>
public class StartTests
{
	[Fact]
	public void PreloaderPlayButtonLeadsToTheTitleScreenWithMusic()
	{
		using HostRun game = new HostRun();
		Assert.DoesNotContain("object play-btn", game.Do("wait 9.8"));
		Assert.Contains("object play-btn", game.Do("wait 0.4"));
		string title = game.Do("click play-btn;wait 0.1");
		Assert.Contains("scene TitleScreen", title);
		Assert.Contains("sound MainSound volume 0.", title);
		Assert.DoesNotContain("object PlayButton", title);
		Assert.Contains("1. Show loading interface", title);
		title = game.Do("wait 2");
		Assert.Contains("3. Interface Transition Complete", title);
		foreach (string button in new[] { "PlayButton", "SettingsButton", "MoreGamesButton", "LogoButton", "get-it-on-google-play" }) {
			Assert.Contains("object " + button + " at", title);
		}
		Assert.Contains("sound MainSound volume 1.00", title);
	}
}
