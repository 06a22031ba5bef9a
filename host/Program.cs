// The example host that plays the engine's part: it loads the first scene (Scenes.cs lays out the
// scenes and resources), runs frames of a fixed step on the stand-in engine and turns typed
// commands into the input a player would give. It adds no game logic: the game's own scripts run.
//
// Options: --phone (runs as on an Android phone), --seed N (fixes Random), --prefs FILE (where
// PlayerPrefs keep the saves). Commands, one a line on standard input:
//   wait S | click NAME | key NAME | tap left|right | pause | look
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

static class Program {
	/// <summary>
	/// Each Step advances the game by 0.02 s, so "wait 1" runs 50 frames and "wait 0.5" runs 25.
	/// </summary>
	const float FrameTime = 0.02f;
	/// <summary>
	/// Set by --phone. Click then presses objects with a touch instead of the mouse.
	/// </summary>
	static bool phone;
	/// <summary>
	/// Holds each audio source's oneShotCount as of the last look, so Look reports only the
	/// one-shots played since then.
	/// </summary>
	static readonly Dictionary<AudioSource, int> heardOneShots = new Dictionary<AudioSource, int>();

	static int Main(string[] args) {
		// Invariant culture on this thread and on new ones keeps the decimal point a dot, both
		// when wait parses its seconds and when Look prints numbers.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--phone") {
				phone = true;
				Engine.Platform = RuntimePlatform.Android;
			} else if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[i + 1], out int seed)) {
				UnityEngine.Random.InitState(seed);
				i++;
			} else if (args[i] == "--prefs" && i + 1 < args.Length) {
				PlayerPrefs.FilePath = args[++i];
			} else {
				Console.WriteLine("unknown option: " + args[i]);
			}
		}
		Scenes.Register();
		// Scene 0 is Preloader in Scenes.Register. If loading it throws, the error is printed and
		// the host still goes on to read commands.
		Guard(() => Engine.LoadScene(0));
		string line;
		// Reading stops at the end of standard input, or as soon as the game asks to quit; any
		// remaining lines are then left unread.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
			line = line.Trim();
			// Blank lines and lines starting with # are skipped without being echoed.
			if (line.Length == 0 || line.StartsWith("#")) {
				continue;
			}
			// Each command is echoed before its output, so a transcript shows which command
			// printed which lines.
			Console.WriteLine("> " + line);
			Run(line);
		}
		return 0;
	}

	static void Run(string line) {
		// The command is the text before the first space and the argument is the trimmed rest, so
		// "click  PlayButton" gives command click and argument PlayButton.
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (command) {
		case "wait":
			double seconds;
			if (!double.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
				Console.WriteLine("wait needs seconds: " + line);
				return;
			}
			// The seconds are rounded to a whole number of frames. A negative count runs nothing,
			// and the loop stops early once Step reports that the game asked to quit.
			long frames = (long)Math.Round(seconds / FrameTime);
			for (long i = 0; i < frames && Step(); i++) {
			}
			break;
		case "click":
			Click(argument);
			break;
		case "key":
			KeyCode key;
			// Enum.TryParse also accepts numeric text and maps it to the value with that number,
			// so arguments starting with a digit are refused. Case is ignored, so "escape" gives
			// KeyCode.Escape.
			if (!Enum.TryParse(argument, true, out key) || argument.Length == 0 || char.IsDigit(argument[0])) {
				Console.WriteLine("unknown key: " + argument);
				return;
			}
			Engine.PressKey(key);
			// One frame runs so that the game's scripts see the key during it.
			Step();
			break;
		case "tap":
			if (argument != "left" && argument != "right") {
				Console.WriteLine("tap left or tap right, not: " + argument);
				return;
			}
			// The touch lands 10 pixels above the bottom edge, at 10 or 90 percent of the screen
			// width. On a 1000-pixel-wide screen, tap left touches x 100 and tap right touches x
			// 900.
			Touch(new Vector2(Screen.width * (argument == "left" ? 0.1f : 0.9f), 10));
			break;
		case "pause":
			// Every object gets the pause message and one frame runs. Then the resume message is
			// sent and another frame runs, unless the game quit during the paused frame.
			Engine.SendMessageToAll("OnApplicationPause", true);
			if (Step()) {
				Engine.SendMessageToAll("OnApplicationPause", false);
				Step();
			}
			break;
		case "look":
			Look();
			break;
		default:
			Console.WriteLine("unknown command: " + line);
			break;
		}
	}

	/// <summary>Runs one frame; false once the game asked to quit.</summary>
	static bool Step() {
		// An exception thrown during the frame is printed by Guard, and the return value still
		// reflects any quit that was requested.
		Guard(() => Engine.Step(FrameTime));
		return !Engine.QuitRequested;
	}

	/// <summary>An exception in the game's code is reported and play goes on, as in the engine.</summary>
	static void Guard(Action action) {
		try {
			action();
		} catch (Exception e) {
			// Only the first stack line is kept, which is the frame where the exception was
			// thrown.
			string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message + " " + where);
		}
	}

	static void Touch(Vector2 point) {
		// Began and Ended go to separate frames, so the game sees the press in one frame and the
		// release in the next. Ended is skipped if the game quit in between.
		Engine.AddTouch(point, TouchPhase.Began);
		if (Step()) {
			Engine.AddTouch(point, TouchPhase.Ended);
			Step();
		}
	}

	/************************************************************
	* CLICK: point at the object through the camera that shows it
	************************************************************/
	static void Click(string name) {
		// The first live, active object with this name, an enabled collider and a camera that
		// shows it gets the click. Same-named objects that fail any test are passed over, so a
		// CloseButton outside every view does not hide one that is on screen.
		foreach (GameObject go in Engine.LiveObjects()) {
			if (go == null || go.name != name || !go.activeInHierarchy) {
				continue;
			}
			Collider collider = go.GetComponent<Collider>();
			if (collider == null || !collider.enabled) {
				continue;
			}
			Vector3 center = collider.bounds.center;
			Camera camera = CameraShowing(center);
			if (camera == null) {
				continue;
			}
			// The collider's bounds centre is projected to pixels through the chosen camera, so
			// the press lands where that camera draws the object.
			Vector3 point = camera.WorldToScreenPoint(center);
			if (phone) {
				Touch(new Vector2(point.x, point.y));
			} else {
				// Presses the mouse at that pixel for one frame.
				Engine.SetMouse(point, true);
				Step();
			}
			return;
		}
		// Reached only when no object with this name passed every test.
		Console.WriteLine("not on screen: " + name);
	}

	/// <summary>The active camera whose view holds the point, the nearest in y if several do.</summary>
	static Camera CameraShowing(Vector3 point) {
		Camera best = null;
		foreach (Camera camera in Cameras()) {
			// The view test ignores camera rotation. It checks only that the point is in front in
			// z and that its offset from the camera's position is within the half sizes.
			Vector3 at = camera.transform.position;
			float halfHeight = camera.orthographicSize;
			// The half width follows the screen's aspect: on a 4:3 screen with size 5, it is 5 * 4
			// / 3 = 6.67.
			float halfWidth = halfHeight * Screen.width / Screen.height;
			if (point.z <= at.z || Math.Abs(point.x - at.x) > halfWidth || Math.Abs(point.y - at.y) > halfHeight) {
				continue;
			}
			// On a tie, the camera found first is kept. A button at y 100 lies in the GUI camera's
			// span of 95 to 105, but it is 94 away from the main camera at y 6, beyond that
			// camera's half height of 10.
			if (best == null || Math.Abs(point.y - at.y) < Math.Abs(point.y - best.transform.position.y)) {
				best = camera;
			}
		}
		return best;
	}

	static List<Camera> Cameras() {
		List<Camera> cameras = new List<Camera>();
		foreach (GameObject go in Engine.LiveObjects()) {
			Camera camera = go == null ? null : go.GetComponent<Camera>();
			// A camera counts only if it is enabled and its object is active in the hierarchy.
			if (camera != null && camera.enabled && go.activeInHierarchy) {
				cameras.Add(camera);
			}
		}
		return cameras;
	}

	/************************************************************
	* LOOK: what the screen and the speakers show
	************************************************************/
	static void Look() {
		Console.WriteLine("== look");
		Console.WriteLine("scene " + Application.loadedLevelName);
		// Texts, clickable objects and pictures are each printed in the order LiveObjects returns
		// them.
		List<GameObject> shown = new List<GameObject>();
		foreach (GameObject go in Engine.LiveObjects()) {
			if (go != null && go.activeInHierarchy) {
				shown.Add(go);
			}
		}
		foreach (Camera camera in Cameras()) {
			Console.WriteLine("camera " + camera.name + " at " + At(camera.transform.position) + " size " + camera.orthographicSize.ToString("0.0"));
		}
		foreach (GameObject go in shown) {
			TextMesh text = go.GetComponent<TextMesh>();
			if (text != null) {
				Console.WriteLine("text " + go.name + ": " + text.text);
			}
		}
		// Objects with an enabled collider are the ones click can reach.
		foreach (GameObject go in shown) {
			Collider collider = go.GetComponent<Collider>();
			if (collider != null && collider.enabled) {
				Console.WriteLine("object " + go.name + " at " + At(go.transform.position));
			}
		}
		foreach (GameObject go in shown) {
			Renderer renderer = go.GetComponent<Renderer>();
			// Any collider, even a disabled one, leaves an object out of this list, so pictures
			// are only the renderers without a collider.
			if (renderer == null || go.GetComponent<Collider>() != null) {
				continue;
			}
			string line = "picture " + go.name + " at " + At(go.transform.position);
			SpriteRenderer sprite = renderer as SpriteRenderer;
			// A sprite alpha below 1 is shown, for example 0.00 for the Black sheet as it is
			// built. Otherwise a nonzero _Cutoff from the material is shown.
			if (sprite != null && sprite.color.a < 1) {
				line += " alpha " + sprite.color.a.ToString("0.00");
			} else if (renderer.material != null && renderer.material.GetFloat("_Cutoff") != 0) {
				line += " cutoff " + renderer.material.GetFloat("_Cutoff").ToString("0.00");
			}
			// Width is the world scale in x: a Picture's width multiplied by its parents' x
			// scales.
			line += " width " + go.transform.lossyScale.x.ToString("0.00");
			Console.WriteLine(line);
		}
		foreach (AudioSource source in Sources()) {
			if (source.isPlaying && source.clip != null) {
				Console.WriteLine("sound " + source.clip.name + " volume " + source.volume.ToString("0.00") + " pitch " + source.pitch.ToString("0.00"));
			}
			// A source never seen before counts as 0 heard, so one with oneShotCount 3 reports 3.
			// If the count was 3 at the last look and is 5 now, it reports 2. Silent sources print
			// nothing, but their count is still recorded.
			int heard;
			heardOneShots.TryGetValue(source, out heard);
			if (source.oneShotCount > heard && source.lastOneShot != null && source.volume > 0) {
				Console.WriteLine("sound " + source.lastOneShot.name + " once (" + (source.oneShotCount - heard) + " one-shots since the last look)");
			}
			heardOneShots[source] = source.oneShotCount;
		}
		Console.WriteLine("== end");
	}

	static AudioSource[] Sources() {
		AudioSource[] sources = UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		// An empty array is returned when the search or the cast gives null, so Look's loop needs
		// no null check.
		return sources ?? new AudioSource[0];
	}

	static string At(Vector3 v) {
		return "(" + One(v.x) + ", " + One(v.y) + ", " + One(v.z) + ")";
	}

	static string One(float value) {
		double rounded = Math.Round(value, 1);
		// Rounding to one decimal can give negative zero. The comparison with 0 maps it to plain
		// 0, so -0.04 prints as 0.0.
		return (rounded == 0 ? 0 : rounded).ToString("0.0");
	}
}
