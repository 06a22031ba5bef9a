// Stand-in for the Unity engine's Transform (the object hierarchy), so the game's scripts run without Unity.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Place in the hierarchy. World values follow the parents: a child's position is the parent's
	/// position plus the local position scaled by the parent's world scale; rotations are only
	/// stored and added along the hierarchy (they do not turn positions).
	/// </summary>
	public class Transform : Component {
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localEulerAngles { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>Setting it keeps the local values, so the world values now follow the new parent.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				if (ReferenceEquals(parentTransform, value)) {
					return;
				}
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				Engine.UpdateTree(gameObject);
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			return children[index];
		}

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set {
				if (parentTransform == null) {
					localPosition = value;
					return;
				}
				Vector3 offset = value - parentTransform.position, scale = parentTransform.lossyScale;
				localPosition = new Vector3(Divide(offset.x, scale.x), Divide(offset.y, scale.y), Divide(offset.z, scale.z));
			}
		}

		public Vector3 eulerAngles {
			get { return parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles; }
			set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
		}

		static float Divide(float a, float b) {
			return b == 0 ? 0 : a / b;
		}
	}
}
