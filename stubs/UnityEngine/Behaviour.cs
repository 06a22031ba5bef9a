// Stand-in for the Unity engine's Behaviour and MonoBehaviour (scripts), so the game's scripts run without Unity.
using System.Collections;

namespace UnityEngine {
	/// <summary>A component that can be switched on and off.</summary>
	public class Behaviour : Component {
		bool isEnabled = true;

		/// <summary>For a script, a change sends OnEnable or OnDisable (when it is awake on an active object).</summary>
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled != value) {
					isEnabled = value;
					if (this is MonoBehaviour script) {
						Engine.UpdateScript(script);
					}
				}
			}
		}
	}

	/// <summary>
	/// Base of the game's scripts. The engine calls their messages (Awake, OnEnable, Start, Update,
	/// LateUpdate, OnGUI, OnDisable, OnDestroy, ...) by name, private ones too.
	/// </summary>
	public class MonoBehaviour : Behaviour {
		internal bool awake, isOn, started, queued;

		/// <summary>Calls the method by name after the delay (in game time), even while the script is disabled.</summary>
		public void Invoke(string methodName, float time) {
			Engine.AddInvoke(this, methodName, time);
		}

		/// <summary>Runs the routine to its first yield now; after that one step a frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine coroutine = new Coroutine { owner = this, routine = routine, frame = Engine.frame };
			if (routine.MoveNext()) {
				Engine.coroutines.Add(coroutine);
			}
			return coroutine;
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
	}
}
