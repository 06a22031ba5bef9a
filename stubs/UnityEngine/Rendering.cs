// Stand-in for the Unity engine's rendering types (renderers, materials, sprites, textures, text, GUI), so the game's scripts run without Unity; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>Keeps the values set on it.</summary>
	public class Material : Object {
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Color color = Color.white;

		public void SetFloat(string propertyName, float value) {
			floats[propertyName] = value;
		}

		public float GetFloat(string propertyName) {
			float value;
			return floats.TryGetValue(propertyName, out value) ? value : 0;
		}
	}

	public class Renderer : Component {
		Material ownMaterial;

		/// <summary>The drawn size before scaling; bounds is this box scaled by the object's world scale, at its position.</summary>
		public Vector3 size = Vector3.one;

		public Material material {
			get { return ownMaterial ?? (ownMaterial = new Material()); }
			set { ownMaterial = value; }
		}

		public Bounds bounds {
			get {
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Sprite : Object {
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class Animation : Behaviour {
	}

	public static class GUI {
		public static void DrawTexture(Rect position, Texture image) {
		}
	}
}
