using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// A run on the road, the first-run tutorial and the in-game menu; then the rules
/// they rest on: lanes, obstacle, bot and bonus hits, level-ups and the spawn pools.
/// </summary>
public class RunTests
{
	const string Road = "wait 11;click play-btn;wait 2;click PlayButton;wait 1.5";

	static string Do(HostRun game, string commands)
	{
		string output = game.Do(commands);
		Assert.DoesNotContain("error: ", output);
		return output;
	}

	/// <summary>The objects of the last look: name, x and z.</summary>
	static List<(string Name, float X, float Z)> Things(string output)
	{
		return Regex.Matches(HostRun.Look(output), @"object (\S+) at \((\S+), \S+, (\S+)\)")
			.Select(m => (m.Groups[1].Value, Parse(m.Groups[2].Value), Parse(m.Groups[3].Value))).ToList();
	}

	static float Parse(string number)
	{
		return float.Parse(number, CultureInfo.InvariantCulture);
	}

	static float Car(string output)
	{
		return Things(output).First(t => t.Name == "Car").X;
	}

	/// <summary>The number after a label in the last look ("HudTime: ", "Main Camera at (0.0, ").</summary>
	static float Num(string output, string label)
	{
		return Parse(Regex.Match(HostRun.Look(output), Regex.Escape(label) + @"(-?[\d.]+)").Groups[1].Value);
	}

	/// <summary>Keys to the lane of the nearest thing of a kind ahead, or (away) out of the lane of one close ahead.</summary>
	static string Steer(string output, string kind, bool away = false)
	{
		float car = Car(output);
		var ahead = Things(output).Where(t => t.Name.Contains(kind) && t.Z > 0).OrderBy(t => t.Z).ToList();
		float lane = car;
		if (!away && ahead.Count > 0) {
			lane = ahead[0].X;
		} else if (away && ahead.Any(t => t.X == car && t.Z < 40)) {
			lane = new[] { car - 4, car + 4, car - 8, car + 8 }.FirstOrDefault(l => Math.Abs(l) <= 4 && !ahead.Any(t => t.X == l && t.Z < 40), car);
		}
		return string.Concat(Enumerable.Repeat(lane < car ? "key LeftArrow;" : "key RightArrow;", (int)Math.Abs(lane - car) / 4));
	}

	/// <summary>Drives toward (or away from) a kind in steps until the output holds a text.</summary>
	static string Drive(HostRun game, string look, string until, string kind, bool away = false, string step = "wait 0.1")
	{
		return Drive(game, look, o => o.Contains(until), kind, away, step);
	}

	static string Drive(HostRun game, string look, Func<string, bool> done, string kind, bool away, string step)
	{
		for (int i = 0; i < 5000 && !done(look); i++) {
			look = Do(game, Steer(look, kind, away) + step);
		}
		Assert.True(done(look));
		return look;
	}

	[Fact]
	public void RunBuildsSpeedCountsDownChangesLanesAndEndsOnTheGameOverScreenAtTimeOut()
	{
		using HostRun game = new HostRun(HostRun.NewPrefs("showTutorial=0"), "--seed", "3");
		string start = Do(game, Road);
		string later = Do(game, "wait 1");
		Assert.True(Num(later, "Main Camera at (0.0, ") > Num(start, "Main Camera at (0.0, "));
		Assert.Equal(Num(start, "HudTime: ") - 1, Num(later, "HudTime: "));
		Assert.True(Num(later, "HudDistance: ") > Num(start, "HudDistance: ") + 10);
		Assert.Equal(-4, Car(Do(game, "key LeftArrow")));
		Assert.Equal(4, Car(Do(game, "key RightArrow;key RightArrow")));
		// Top speed 50: the camera 1 above its start height, the engine at its top pitch.
		string full = Do(game, "wait 4.5");
		Assert.Contains("camera Main Camera at (0.0, 7.0, -12.0)", full);
		Assert.Contains("sound Car_engine volume 1.00 pitch 1.30", full);
		string look = full;
		for (int i = 0; i < 60 && !look.Contains("HudTime: 0\n"); i++) {
			look = Do(game, "wait 0.5");
		}
		string slowing = Do(game, "wait 1");
		string slower = Do(game, "wait 1.5");
		Assert.Contains("scene Testing_torrinia", slower);
		Assert.Contains("text HudTime: 0\n", slower);
		Assert.True(Num(slower, "Main Camera at (0.0, ") < Num(slowing, "Main Camera at (0.0, "));
		Assert.True(Num(slower, "Car_engine volume ") < Num(slowing, "Car_engine volume "));
		string over = Do(game, "wait 5");
		Assert.Contains("scene TitleScreen", over);
		foreach (string button in new[] { "MainMenuButton", "RestartButton", "UpgradeButton" }) {
			Assert.Contains("object " + button + " at", over);
		}
	}

	[Fact]
	public void FirstRunTeachesCarsObstaclesAndBonusesThenRestoresTheSavedValuesAndLaterRunsSkipIt()
	{
		string prefs = HostRun.NewPrefs("MaxTime=30");
		using (HostRun game = new HostRun(prefs, "--seed", "3")) {
			string look = Do(game, Road + ";wait 1");
			Assert.Contains("text InfoBarText: Hit some cars \n", look);
			Assert.Contains("picture InfoBar at (0.0, 204.0,", look);
			look = Drive(game, look, "text InfoBarText: Avoid some obstacles\n", "Bot");
			Assert.Contains("sound CarHit", look);
			look = Drive(game, look, "text InfoBarText: Collect some bonuses\n", "Obstacle", true);
			look = Drive(game, look, "text InfoBarText: Real level will start now\n", "Bonus");
			Assert.Matches("sound (Coin|Health|Time)Pick once", look);
			// The saved 30 s are back on a stopped clock; the banner goes and the clock starts 3 s on.
			Assert.Contains("text HudTime: 30\n", Do(game, "wait 2.5"));
			string real = Do(game, "wait 1");
			Assert.Contains("picture InfoBar at (0.0, 206.0,", real);
			Assert.Contains("text HudTime: 29\n", real);
			// A menu opened as the banner goes keeps the camera it shows on, and closes.
			Assert.Contains("camera Popup Camera", Do(game, "click MenuButton;wait 1"));
			Assert.DoesNotContain("object CloseButton", Do(game, "click CloseButton;wait 0.6"));
		}
		Assert.Contains("showTutorial=0\n", File.ReadAllText(prefs));
		using HostRun again = new HostRun(prefs, "--seed", "3");
		string second = Do(again, Road + ";wait 1");
		Assert.Contains("text InfoBarText: \n", second);
		Assert.Contains("picture InfoBar at (0.0, 206.0,", second);
		Assert.Contains("text HudTime: 28\n", second);
	}

	[Fact]
	public void TutorialLeftHalfwayStartsAgainWithCars()
	{
		using HostRun game = new HostRun(null, "--seed", "3");
		string look = Drive(game, Do(game, Road + ";wait 1"), "text InfoBarText: Avoid some obstacles\n", "Bot");
		look = Do(game, "click MenuButton;wait 0.6;click RestartButton;wait 6");
		Assert.Contains("text InfoBarText: Hit some cars \n", look);
		Assert.Contains(Things(look), t => t.Name.StartsWith("Bot"));
		Assert.DoesNotContain(Things(look), t => t.Name.StartsWith("Obstacle"));
	}

	[Fact]
	public void InGameMenuPausesTheRunAndItsClockSwitchesSoundsAndLeadsOn()
	{
		string prefs = HostRun.NewPrefs("showTutorial=0");
		using (HostRun game = new HostRun(prefs, "--seed", "3")) {
			Do(game, Road);
			string menu = Do(game, "click MenuButton;wait 0.6");
			foreach (string button in new[] { "CloseButton", "MusicButton", "SoundButton", "RestartButton", "MainMenuButton", "UpgradeButton" }) {
				Assert.Contains("object " + button + " at", menu);
			}
			string still = Do(game, "key LeftArrow;wait 2");
			Assert.Equal(0, Car(still));
			Assert.Equal(Num(menu, "HudTime: "), Num(still, "HudTime: "));
			Assert.Equal(Things(menu), Things(still));
			string off = Do(game, "click MusicButton;click SoundButton");
			Assert.Contains("sound MainSound volume 0.00", off);
			Assert.Contains("sound Car_engine volume 0.00", off);
			string resumed = Do(game, "click CloseButton;wait 1.5");
			Assert.DoesNotContain("object CloseButton", resumed);
			Assert.True(Num(resumed, "HudDistance: ") > Num(still, "HudDistance: "));
			Assert.True(Num(resumed, "HudTime: ") < Num(still, "HudTime: "));
			string saved = File.ReadAllText(prefs);
			Assert.Contains("MusicVolume=0\n", saved);
			Assert.Contains("FxVolume=0\n", saved);

			string paused = Do(game, "wait 3;pause;wait 0.6");
			Assert.Contains("object RestartButton at", paused);
			Assert.Equal(Num(paused, "HudTime: "), Num(Do(game, "wait 1"), "HudTime: "));
			string restarted = Do(game, "click RestartButton;wait 3");
			Assert.Contains("scene Testing_torrinia", restarted);
			Assert.DoesNotContain("object RestartButton", restarted);
			Assert.True(Num(restarted, "HudTime: ") > Num(paused, "HudTime: "));
			Assert.Contains("object AddTime at", Do(game, "click MenuButton;wait 0.6;click UpgradeButton;wait 3"));
		}
		using HostRun phone = new HostRun(prefs, "--seed", "3", "--phone");
		Do(phone, Road);
		string back = Do(phone, "key Escape;wait 0.6");
		Assert.Contains("object MainMenuButton at", back);
		Assert.Equal(Num(back, "HudTime: "), Num(Do(phone, "wait 1"), "HudTime: "));
		Assert.Contains("object PlayButton at", Do(phone, "click MainMenuButton;wait 3"));
	}

	[Fact]
	public void PhoneTapsMoveTheCarALaneAndNeverOffTheRoad()
	{
		using HostRun game = new HostRun(HostRun.NewPrefs("showTutorial=0"), "--seed", "3", "--phone");
		Do(game, Road);
		string left = Do(game, "tap left");
		Assert.Equal(-4, Car(left));
		Assert.Contains("sound ChangeSide", left);
		// At the edge the car stays and no sound plays.
		string edge = Do(game, "tap left");
		Assert.Equal(-4, Car(edge));
		Assert.DoesNotContain("sound ChangeSide", edge);
		string right = Do(game, "tap right;tap right;tap right");
		Assert.Equal(4, Car(right));
		Assert.Contains("once (2 one-shots since the last look)", right);
	}

	[Fact]
	public void EachObstacleStopsTheCarAndCostsTwentyLifeUntilNoneIsLeft()
	{
		using HostRun game = new HostRun(HostRun.NewPrefs("showTutorial=0", "MaxTime=300"), "--seed", "7");
		string look = Do(game, Road);
		int life = 100;
		for (int i = 0; i < 20000 && life > 0; i++) {
			string next = Do(game, Steer(look, "Obstacle") + "wait 0.02");
			if (Num(next, "HudLife: ") != Num(look, "HudLife: ")) {
				life -= 20;
				Assert.Contains("text HudLife: " + life + "\n", next);
				Assert.Contains("picture HealthBar at (-3.9, 103.6, -0.1) cutoff " + ((100 - life) / 100f).ToString("0.00", CultureInfo.InvariantCulture), next);
				Assert.Contains("sound ObstacleHit", next);
				if (life > 0) {
					// Stopped dead: the engine at its lowest pitch.
					Assert.Contains("sound Car_engine volume 0.50 pitch 0.90", next);
				}
			}
			look = next;
		}
		Assert.Equal(0, life);
		Assert.Contains("Car destroyed", look);
		Assert.Contains("object RestartButton at", Do(game, "wait 3"));
	}

	[Fact]
	public void BotHitExplodesAndTheBotGoesBackToThePool()
	{
		using HostRun game = new HostRun(HostRun.NewPrefs("showTutorial=0"), "--seed", "3");
		string look = Do(game, Road);
		var bot = default((string Name, float X, float Z));
		string hit = look;
		for (int i = 0; i < 2000 && bot.Name == null; i++) {
			hit = Do(game, Steer(look, "Bot") + "wait 0.02");
			bot = Things(look).FirstOrDefault(t => t.Name.StartsWith("Bot") && t.X == Car(hit) && t.Z < 5 && !Things(hit).Any(n => n.Name == t.Name));
			look = hit;
		}
		Assert.NotNull(bot.Name);
		Assert.Matches(@"picture SmallExplosion\d at \(" + bot.X.ToString("0.0", CultureInfo.InvariantCulture) + @", 0\.5, ", hit);
		Assert.Contains("sound CarHit", hit);
		Assert.Contains("text HudLife: 100\n", hit);
		// Back in the pool it spawns again long before it could have driven out behind the car.
		float distance = Num(hit, "HudDistance: ");
		for (int i = 0; i < 1000 && !Things(look).Any(t => t.Name == bot.Name); i++) {
			look = Do(game, "wait 0.02");
		}
		Assert.True(Things(look).First(t => t.Name == bot.Name).Z > 140);
		Assert.True(Num(look, "HudDistance: ") - distance < 100);
	}

	[Fact]
	public void BonusFliesToTheHudAndAddsCoinsLifeOrTime()
	{
		using HostRun game = new HostRun(HostRun.NewPrefs("showTutorial=0", "MaxTime=300", "MaxLife=1000"), "--seed", "3");
		// Some life lost first, so a health bonus can show (the bar reads within 2 % of full as full).
		string look = Drive(game, Do(game, Road + ";wait 10"), o => Num(o, "HudLife: ") <= 960, "Obstacle", false, "wait 0.02");
		var hud = new Dictionary<string, string> { ["Coin"] = "HudCoins: ", ["Health"] = "HudLife: ", ["Time"] = "HudTime: " };
		for (int i = 0; i < 5000 && hud.Count > 0; i++) {
			string kind = hud.Keys.FirstOrDefault(k => Things(look).Any(t => t.Name.StartsWith(k) && t.Z > 0)) ?? "none";
			string next = Do(game, Steer(look, kind + "Bonus") + "wait 0.02");
			var taken = Things(look).FirstOrDefault(t => t.Name.StartsWith(kind) && t.X == Car(next) && t.Z > -3 && t.Z < 5 && !Things(next).Any(n => n.Name == t.Name));
			if (taken.Name != null) {
				// Picked: the sound plays at once, the reward only when it reaches its HUD icon.
				Assert.Contains("sound " + kind + "Pick once", next);
				float before = Num(next, hud[kind]);
				Assert.Equal(Num(look, hud[kind]), before);
				next = Do(game, "wait 0.6");
				// 10 more coins or life; the clock goes back 10 s while 0.6 s run.
				Assert.InRange(Num(next, hud[kind]), before + (kind == "Time" ? 9 : 10), before + 10);
				Assert.Matches(kind + @"Icon at .* width 1\.50\n", next);
				hud.Remove(kind);
			}
			look = next;
		}
		Assert.Empty(hud);
	}

	[Fact]
	public void LongRunLevelsUpEveryThousandAndPoolsNeverPutTwoThingsOnOneSpot()
	{
		using HostRun game = new HostRun(HostRun.NewPrefs("showTutorial=0", "MaxTime=120"), "--seed", "7");
		string look = Do(game, Road);
		int level = 0, since = 0, sameFrame = 0;
		for (int i = 0; i < 20000; i++, since++) {
			string next = Do(game, Steer(look, "Obstacle", true) + "wait 0.02");
			if (!next.Contains("scene Testing_torrinia")) {
				break;
			}
			var before = Things(look);
			var now = Things(next).Where(t => t.Name != "Car" && t.Name != "MenuButton").ToList();
			// Things only come toward the car: one back at a spawn spot had left the road (behind or hit) first.
			Assert.DoesNotContain(now, t => before.Any(b => b.Name == t.Name && b.Z >= 10 && t.Z > b.Z));
			// They ride with the road, so two spawned on one spot would stay together.
			Assert.DoesNotContain(now, t => now.Any(n => n.Name != t.Name && n.X == t.X && Math.Abs(n.Z - t.Z) < 1));
			if (now.Count(t => t.Z > 148 && !before.Any(b => b.Name == t.Name)) > 1) {
				sameFrame++;
			}
			if (next.Contains("text InfoBarText: Level " + (level + 1) + "\n")) {
				level++;
				since = 0;
				Assert.Contains("sound New_Level once", next);
				Assert.InRange(Num(next, "HudDistance: "), level * 1000, level * 1000 + 3);
			}
			// The banner drops in, then goes back up, and its camera goes off.
			if (level > 0 && (since == 20 || since == 100)) {
				Assert.InRange(Num(next, "picture InfoBar at (0.0, "), since == 20 ? 203.8f : 206f, since == 20 ? 204.2f : 206f);
				Assert.Equal(since == 20, HostRun.Look(next).Contains("camera Popup Camera"));
			}
			look = next;
		}
		Assert.True(level >= 2);
		Assert.True(sameFrame > 0);
	}
}
