/*
 * Tests for the game-over screen, the upgrades shop and saved progress, each driving a HostRun
 * game with semicolon-separated scripts through Do and checking the text it returns. Most tests
 * create a prefs file with HostRun.NewPrefs, start the game with seed 3 and read the same file
 * back afterwards to see what was saved. Shows and Objects scan the look section of the output for
 * "text " and "object " lines. A test's steps must run in order on one game, because each Do
 * continues from where the previous script stopped.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The game-over screen, the upgrades shop and saved progress.
/// </summary>
public class ShopTests
{
	/// <summary>
	/// Waits past the preloader until play-btn exists, clicks it, then waits 2 seconds for the
	/// title screen to finish its transition.
	/// </summary>
	const string Title = "wait 11;click play-btn;wait 2";

	static void Shows(string look, params string[] texts)
	{
		foreach (string text in texts) {
			// The trailing newline makes each value match a whole line, so "LevelText: 1" cannot
			// pass on a line reading "LevelText: 12".
			Assert.Contains("text " + text + "\n", look);
		}
	}

	static string[] Objects(string output)
	{
		// Keeps only the "object " lines of the look and takes the second space-separated word,
		// the object's name, in order of appearance.
		return HostRun.Look(output).Split('\n').Where(l => l.StartsWith("object ")).Select(l => l.Split(' ')[1]).ToArray();
	}

	[Fact]
	public void RunEndsOnTheGameOverScreenWithItsNumbersARecordAndLinks()
	{
		string prefs = HostRun.NewPrefs("showTutorial=0", "MaxTime=30", "Coins=7", "TotalScore=1000");
		using HostRun game = new HostRun(prefs, "--seed", "3");
		string look = game.Do(Title + ";click PlayButton;wait 40");
		Assert.DoesNotContain("error: ", look);
		// The screen loads into the title scene and is announced once.
		Assert.DoesNotContain("LoadingLevelComplete", look.Substring(look.IndexOf("interface loaded-> GameOver")));
		// Level 1 reached, two coin bonuses of 10 on top of the 7 saved, 1000 for the level + 274.
		Shows(look, "HIGHSCORE: New high score!", "LevelText: 1", "CoinsLevel: 20", "CoinValueText: 27", "DistanceText: 1274");
		string saved = File.ReadAllText(prefs);
		// 1274 beats the saved 1000, so the new record is written; the 27 coins are saved along
		// with it.
		Assert.Contains("TotalScore=1274", saved);
		Assert.Contains("Coins=27", saved);
		string output = game.Do("click MoreGamesButton;click LogoButton");
		Assert.Contains("utm-medium=more-games-lostScreen&", output);
		Assert.Contains("utm-medium=logo-lostScreen&", output);
		// A new run plays on: the last run's game over is not carried into it.
		look = game.Do("click RestartButton;wait 3");
		Assert.Contains("scene Testing_torrinia", look);
		// With MaxTime=30 the restarted clock must read between 26 and 29 after the 3-second wait,
		// which fails if the run resumes the finished one.
		Assert.Matches(@"text HudTime: 2[6-9]\n", look);
	}

	[Fact]
	public void LowerScoreDropsTheMarkerAndTheFifthGameSwapsTheLinksForThumbs()
	{
		using HostRun game = new HostRun(HostRun.NewPrefs("showTutorial=0", "MaxTime=1", "TotalScore=99999"), "--seed", "3");
		string fourth = game.Do(Title + ";click PlayButton;wait 6");
		Assert.Contains("text DistanceText: ", fourth);
		Assert.DoesNotContain("HIGHSCORE", fourth);
		// A lower score leaves the saved record as it was.
		Assert.Contains("TotalScore=99999", File.ReadAllText(game.Prefs));
		// Restarts play games two to four; fourth ends up holding the fourth game-over look.
		for (int i = 2; i <= 4; i++) {
			fourth = game.Do("click RestartButton;wait 6");
		}
		string fifth = game.Do("click RestartButton;wait 6");
		// Except keeps the order of the first list, so the two links must be missing from the
		// fifth screen in this order.
		Assert.Equal(new[] { "MoreGamesButton", "LogoButton" }, Objects(fourth).Except(Objects(fifth)));
		string[] thumbs = Objects(fifth).Except(Objects(fourth)).ToArray();
		Assert.Equal(3, thumbs.Length);
		for (int i = 0; i < 3; i++) {
			string output = game.Do("click " + thumbs[i]);
			// Thumbs are numbered by their order on screen, so the first one found sends Thumb1
			// and the medium congrats-thumb1.
			Assert.Contains("GA queued GA_Event: event_id=Thumb" + (i + 1), output);
			Assert.Contains("OpenURL: http://www.racing-portal.example/game/" + thumbs[i] + "/?utm-source=&utm-medium=congrats-thumb" + (i + 1) + "&", output);
		}
		Assert.Contains("object PlayButton at", game.Do("click MainMenuButton;wait 2"));
	}

	[Fact]
	public void ShopBuysAtTheBasePricesAndPlayGameButtonStartsARunWithThem()
	{
		// With 100 coins every item is bought at the lowest prices seen in these tests: 10 for
		// time, 5 for health, 15 for acceleration.
		string prefs = HostRun.NewPrefs("showTutorial=0", "Coins=100");
		using HostRun game = new HostRun(prefs, "--seed", "3");
		string look = game.Do(Title + ";click PlayButton;wait 2;click MenuButton;wait 1;click UpgradeButton;wait 2");
		Shows(look, "CoinValueTextUpgrades: 100", "TimeValueText: 10 $", "HealthValueText: 5 $", "AccValueText: 15 $");
		look = game.Do("click AddTime;click AddLife;click AddAcc");
		// The three buys cost 10 + 5 + 15 = 30, leaving 70, and each price rises by 6.
		Shows(look, "CoinValueTextUpgrades: 70", "TimeValueText: 16 $", "HealthValueText: 11 $", "AccValueText: 21 $");
		// The bars show maxTime / 100 and acceleration / 100.
		Assert.Matches(@"picture timeBar at \(.*\) width 0\.21\n", look);
		Assert.Matches(@"picture accBar at \(.*\) width 0\.11\n", look);
		look = game.Do("click PlayGameButton;wait 2");
		// 21 s on the clock, over a second gone.
		Shows(look, "HudCoins: 70", "HudTime: 19");
		string saved = File.ReadAllText(prefs);
		// Each buy raises its value by one: time to 21, life to 101, acceleration to 11.
		foreach (string line in new[] { "Coins=70", "MaxTime=21", "MaxLife=101", "Acceleration=11" }) {
			Assert.Contains(line + "\n", saved);
		}
	}

	[Fact]
	public void ShopPricesRiseBySixAStepSellForHalfAndRefuseWhatCoinsCannotPay()
	{
		// MaxTime=21 is one step up, so time costs 10 + 6 = 16; Acceleration=12 is two steps up,
		// so it costs 15 + 12 = 27, more than the 20 coins.
		string prefs = HostRun.NewPrefs("showTutorial=0", "Coins=20", "MaxTime=21", "Acceleration=12");
		using HostRun game = new HostRun(prefs, "--seed", "3");
		string look = game.Do(Title + ";click PlayButton;wait 2;click MenuButton;wait 1;click UpgradeButton;wait 2");
		Shows(look, "CoinValueTextUpgrades: 20", "TimeValueText: 16 $", "HealthValueText: 5 $", "AccValueText: 27 $");
		look = game.Do("click AddAcc;wait 1");
		Shows(look, "MessageText: Not enough coins", "CoinValueTextUpgrades: 20", "AccValueText: 27 $");
		look = game.Do("click CloseButton;wait 1");
		// Closing the message removes its text from the next look.
		Assert.DoesNotContain("MessageText", look);
		// 27 / 2 = 13, then 16 bought, 22 / 2 = 11 back, 5 bought, 11 / 2 = 5 back.
		Shows(game.Do("click RemoveAcc"), "CoinValueTextUpgrades: 33", "AccValueText: 21 $");
		Shows(game.Do("click AddTime"), "CoinValueTextUpgrades: 17", "TimeValueText: 22 $");
		Shows(game.Do("click RemoveTime"), "CoinValueTextUpgrades: 28", "TimeValueText: 16 $");
		Shows(game.Do("click AddLife"), "CoinValueTextUpgrades: 23", "HealthValueText: 11 $");
		Shows(game.Do("click RemoveLife"), "CoinValueTextUpgrades: 28", "HealthValueText: 5 $");
		Assert.Contains("object PlayButton at", game.Do("click CloseButtonUpgrades;wait 2"));
		string saved = File.ReadAllText(prefs);
		// Selling undoes each buy, so time, life and acceleration end at 21, 100 and 11, with the
		// coins kept from the sales.
		foreach (string line in new[] { "Coins=28", "MaxTime=21", "MaxLife=100", "Acceleration=11" }) {
			Assert.Contains(line + "\n", saved);
		}
	}

	[Fact]
	public void CoinsUpgradesHighScoreAndFirstRunFlagSurviveARestart()
	{
		// MaxTime=3 ends the run within the 10-second wait at a distance of 92, a new record over
		// no saved score.
		string prefs = HostRun.NewPrefs("showTutorial=0", "MaxTime=3", "Coins=40");
		using (HostRun game = new HostRun(prefs, "--seed", "3")) {
			string look = game.Do(Title + ";click PlayButton;wait 10");
			Shows(look, "HIGHSCORE: New high score!", "DistanceText: 92");
			// Health at its lowest price costs 5, taking 40 coins to 35.
			Shows(game.Do("click UpgradeButton;wait 2;click AddLife"), "CoinValueTextUpgrades: 35", "HealthValueText: 11 $");
			game.Do("click CloseButtonUpgrades;wait 2");
		}
		// Disposing the first game leaves the prefs file with FirstRun=0 for the second launch to
		// read.
		Assert.Contains("FirstRun=0\n", File.ReadAllText(prefs));
		using HostRun again = new HostRun(prefs, "--seed", "3");
		Shows(again.Do(Title + ";click PlayButton;wait 2"), "HudCoins: 35");
		string gameOver = again.Do("wait 8");
		// The same run ties the saved record, so no new one.
		Shows(gameOver, "DistanceText: 92", "CoinValueText: 35");
		Assert.DoesNotContain("HIGHSCORE", gameOver);
		// The bought health step is still shown at its raised price of 11.
		Shows(again.Do("click UpgradeButton;wait 2"), "CoinValueTextUpgrades: 35", "HealthValueText: 11 $");
		Assert.Contains("FirstRun=0\n", File.ReadAllText(prefs));
	}
}
