// Stand-in for the Unity engine's Camera (a plain orthographic projection), so the game's scripts run without Unity.
namespace UnityEngine {
	/// <summary>
	/// Looks along +z from its position. Screen (0,0) is the bottom-left and (Screen.width,
	/// Screen.height) the top-right; the view is 2*orthographicSize high and as wide as the screen's
	/// aspect gives, centred on the camera's x,y; screen z is the distance along z from the camera.
	/// </summary>
	public class Camera : Behaviour {
		public bool orthographic = true;
		public float orthographicSize = 5f;

		/// <summary>The enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects) {
					Camera camera = go.tag == "MainCamera" && go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (camera != null && camera.enabled) {
						return camera;
					}
				}
				return null;
			}
		}

		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x / Screen.width * 2 - 1) * HalfWidth, c.y + (position.y / Screen.height * 2 - 1) * orthographicSize, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 c = transform.position;
			return new Vector3(((position.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((position.y - c.y) / orthographicSize + 1) / 2 * Screen.height, position.z - c.z);
		}

		/// <summary>From the screen point at the camera's z, along +z.</summary>
		public Ray ScreenPointToRay(Vector3 position) {
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);
		}
	}
}
