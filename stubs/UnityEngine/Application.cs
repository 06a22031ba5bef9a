// Stand-in for the Unity engine's Application, Time, Debug and Resources, so the game's scripts run without Unity.
using System;

namespace UnityEngine {
	public enum RuntimePlatform {
		OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 20
	}

	/// <summary>Nothing is opened: links and page scripts are printed to standard output.</summary>
	public static class Application {
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static string absoluteURL { get { return ""; } }
		public static string loadedLevelName { get; internal set; } = "";

		public static void OpenURL(string url) {
			Console.Out.WriteLine("OpenURL: " + url);
		}

		public static void ExternalEval(string script) {
			Console.Out.WriteLine("ExternalEval: " + script);
		}

		public static void Quit() {
			Console.Out.WriteLine("Application.Quit");
			Engine.QuitRequested = true;
		}

		/// <summary>The load happens at the end of the frame.</summary>
		public static void LoadLevel(int index) {
			Engine.RequestLevel(index);
		}

		public static void LoadLevel(string name) {
			Engine.RequestLevel(Engine.SceneIndex(name));
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;

		internal static void Reset() {
			deltaTime = unscaledDeltaTime = 0;
			timeScale = 1;
		}
	}

	/// <summary>Messages go to standard output.</summary>
	public static class Debug {
		public static void Log(object message) {
			Console.Out.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void LogWarning(object message) {
			Log(message);
		}

		public static void LogError(object message) {
			Log(message);
		}
	}

	/// <summary>Assets registered with Engine.RegisterResource, made once and kept.</summary>
	public static class Resources {
		public static Object Load(string path) {
			return Engine.LoadResource(path, null);
		}

		public static Object Load(string path, Type systemTypeInstance) {
			return Engine.LoadResource(path, systemTypeInstance);
		}

		public static void UnloadUnusedAssets() {
		}
	}
}
