/*
 * Drives engine components directly in this process, with a fresh world for each test, by stepping
 * a fixed 0.02 s frame clock instead of real time. NewWorld resets the engine and points
 * PlayerPrefs at a new file so no saved value carries over. NewSoundManager builds on that world
 * with registered clips and a camera. Each test calls a component, then checks results after a
 * counted number of frames, so times and volumes follow from 50 frames per simulated second.
 * SoundManager switches and the GA_Queue list are static and shared, so a test resets what it
 * relies on.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Calls that other code makes, run through the stand-in engine.
/// </summary>
public class CallsTests
{
	static void NewWorld()
	{
		Engine.Reset();
		PlayerPrefs.FilePath = HostRun.NewPrefs();
	}

	static void Frames(float seconds)
	{
		// Steps are counted by rounding seconds / 0.02, so 0.2 s gives 10 frames and 65 s gives
		// 3250, even when the float division lands just off a whole number.
		for (int i = 0; i < (int)System.Math.Round(seconds / 0.02f); i++) {
			Engine.Step(0.02f);
		}
	}

	/// <summary>A started sound manager with its camera, music and effects on.</summary>
	static SoundManager NewSoundManager()
	{
		NewWorld();
		foreach (string clip in new[] { "MainSound", "Other", "Button3", "Minigun" }) {
			// foreach gives each pass its own clip variable, so each registered loader creates a
			// clip named after its own resource.
			Engine.RegisterResource("Sounds/" + clip, () => new AudioClip(clip));
		}
		// The static switches are set before StartSound so the manager starts with music and
		// effects on, whatever an earlier test left.
		SoundManager.musicOn = true;
		SoundManager.fxOn = true;
		SoundManager.StartSound();
		SoundManager sound = new GameObject("Sound").AddComponent<SoundManager>();
		sound.SetCamera(new GameObject("Main Camera"));
		Engine.Step(0.02f);
		return sound;
	}

	[Fact]
	public void Md5SumGivesLowercaseHexWithLeadingZeros()
	{
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Wrapper.Md5Sum("abc"));
	}

	[Fact]
	public void TimerFormatsMinutesAndSecondsAndFpsCountsFrames()
	{
		NewWorld();
		GameObject holder = new GameObject("Timer");
		TimeManager timer = holder.AddComponent<TimeManager>();
		holder.AddComponent<HUDFPS>();
		timer.StartTimer();
		Frames(65f);
		// 65 s of frames reads 01:05; with an argument, 3725 s (1 h 2 min 5 s) reads 02:05, so
		// whole hours are dropped.
		Assert.Equal("01:05", timer.GetFormatedTime());
		Assert.Equal("02:05", timer.GetFormatedTime(3725));
		// At 0.02 s per frame the counter settles on 50 frames per second, shown with two
		// decimals.
		Assert.Equal(50f, HUDFPS.FPS, 2);
		Assert.Equal("50.00 FPS", HUDFPS.displayFPS);
	}

	[Fact]
	public void MusicFadesInAndANewLoopWaitsForTheOldToFadeOut()
	{
		SoundManager sound = NewSoundManager();
		sound.AddLoopSound("MainSound");
		// A fading loop starts silent; after 10 frames it is partway up, and it is full after 35.
		Assert.Equal(0f, sound.loopAudioSource.volume);
		Frames(0.2f);
		Assert.InRange(sound.loopAudioSource.volume, 0.3f, 0.5f);
		Frames(0.5f);
		Assert.Equal(1f, sound.loopAudioSource.volume);
		Assert.Equal("MainSound", sound.loopAudioSource.clip.name);

		// The old clip keeps playing while it fades down; only once it has faded out does Other
		// start, then it fades in to full.
		sound.AddLoopSound("Other");
		Frames(0.2f);
		Assert.Equal("MainSound", sound.loopAudioSource.clip.name);
		Assert.InRange(sound.loopAudioSource.volume, 0.5f, 0.7f);
		Frames(0.5f);
		Assert.Equal("Other", sound.loopAudioSource.clip.name);
		Assert.True(sound.loopAudioSource.isPlaying);
		Frames(0.6f);
		Assert.Equal(1f, sound.loopAudioSource.volume);

		// Music volume is clamped to 0..1, so -2 gives 0 and 2 gives 1, each seen on the next
		// frame.
		SoundManager.SetMusicVolume(-2f);
		Engine.Step(0.02f);
		Assert.Equal(0f, sound.loopAudioSource.volume);
		SoundManager.SetMusicVolume(0.5f);
		Engine.Step(0.02f);
		Assert.Equal(0.5f, sound.loopAudioSource.volume);
		SoundManager.SetMusicVolume(2f);
		Engine.Step(0.02f);
		Assert.Equal(1f, sound.loopAudioSource.volume);

		// Without fade-in the new loop just replaces the old one at full volume.
		sound.AddLoopSound("MainSound", false);
		Frames(0.2f);
		Assert.Equal("MainSound", sound.loopAudioSource.clip.name);
		Assert.Equal(1f, sound.loopAudioSource.volume);
	}

	[Fact]
	public void EffectsMuteResumeStopAndSwitches()
	{
		SoundManager sound = NewSoundManager();
		sound.AddLoopSound("MainSound");
		Frames(0.7f);
		sound.AddFxSound("Button3", 0.5f);
		Assert.Equal("Button3", sound.fxAudioSource.lastOneShot.name);
		Assert.Equal(0.5f, sound.fxAudioSource.volume);
		sound.AddMinigunSound("Minigun");
		sound.PlayMinigunSound();
		Assert.True(sound.minigunAudioSource.isPlaying);
		sound.PauseMinigunSound();
		Assert.False(sound.minigunAudioSource.isPlaying);

		// Muting stops the loop and zeroes its volume within 5 frames; resuming brings both back.
		sound.MuteAllSounds();
		Frames(0.1f);
		Assert.False(sound.loopAudioSource.isPlaying);
		Assert.Equal(0f, sound.loopAudioSource.volume);
		sound.ResumeAllSounds();
		Frames(0.1f);
		Assert.True(sound.loopAudioSource.isPlaying);
		Assert.Equal(1f, sound.loopAudioSource.volume);
		// Stopping also clears the clip, and DestroyAllSounds stops a loop started without fade.
		sound.StopAllSounds();
		Assert.False(sound.loopAudioSource.isPlaying);
		Assert.Null(sound.loopAudioSource.clip);
		sound.AddLoopSound("MainSound", false);
		sound.DestroyAllSounds();
		Assert.False(sound.loopAudioSource.isPlaying);

		// Switching effects off zeroes fxVolume. SetFxVolume adds its argument and clamps the sum
		// to 0..1: -0.5 from 0 stays 0, 0.5 reaches 1, and -0.25 then gives 0.75.
		SoundManager.ChangeFxState();
		Assert.False(SoundManager.fxOn);
		Assert.Equal(0f, SoundManager.fxVolume);
		SoundManager.SetFxVolume(-0.5f);
		Assert.Equal(0f, SoundManager.fxVolume);
		SoundManager.ChangeFxState();
		SoundManager.SetFxVolume(0.5f);
		Assert.Equal(1f, SoundManager.fxVolume);
		SoundManager.SetFxVolume(-0.25f);
		Assert.Equal(0.75f, SoundManager.fxVolume);
	}

	[Fact]
	public void NewUserQueuesItsFieldsAndDesignEventsAreQueued()
	{
		NewWorld();
		// The queue is static, so it is emptied first for the counts below to hold.
		GA_Queue.Queued.Clear();
		new GA_User().NewUser(GA_User.Gender.Female, 1990, 0);
		var user = Assert.Single(GA_Queue.Queued);
		Assert.Equal(GA_Submit.CategoryType.GA_User, user.Category);
		// The gender goes in as the char 'F' and the numbers as strings.
		Assert.Equal('F', user.Item["gender"]);
		Assert.Equal("1990", user.Item["birth_year"]);
		Assert.Equal("0", user.Item["friend_count"]);

		// Only the one non-null argument is queued, so this item has a single field.
		new GA_User().NewUser(GA_User.Gender.Unknown, 0, null, null, null, null, null, null, null, null, "ad-1");
		Assert.Equal("ad-1", GA_Queue.Queued[1].Item["android_ad_id"]);
		Assert.Single(GA_Queue.Queued[1].Item);

		StringWriter printed = new StringWriter();
		TextWriter console = System.Console.Out;
		// Console output is captured to read the printed messages; finally restores it even if a
		// call throws, so later tests still write to the real console.
		System.Console.SetOut(printed);
		try {
			new GA_User().NewUser(GA_User.Gender.Unknown, 0, null);
			ProjectReferences.GetItOnGooglePlay();
		} finally {
			System.Console.SetOut(console);
		}
		Assert.Contains("No data to send with NewUser event", printed.ToString());
		// The all-null NewUser queued nothing: the second-to-last item is still the earlier user
		// item, followed by the design event from the store link.
		Assert.Equal(GA_Submit.CategoryType.GA_User, GA_Queue.Queued[^2].Category);
		Assert.Equal(GA_Submit.CategoryType.GA_Event, GA_Queue.Queued[^1].Category);
		Assert.Equal("GetItOnGooglePlay", GA_Queue.Queued[^1].Item["event_id"]);
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", printed.ToString());
	}
}
