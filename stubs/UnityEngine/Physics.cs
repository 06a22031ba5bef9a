// Stand-in for the Unity engine's physics queries (rays and spheres against box colliders), so the game's scripts run without Unity.
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled { get; set; } = true;

		/// <summary>The collider's box in world space.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	/// <summary>World box: transform.position + center, size scaled by the object's world scale.</summary>
	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds {
			get {
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.position + center, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
	}

	public struct LayerMask {
		public int value;

		public static implicit operator int(LayerMask mask) {
			return mask.value;
		}
	}

	public static class Physics {
		public const int AllLayers = -1;

		/// <summary>The nearest enabled collider of an active object on a layer in the mask; a ray starting inside a box does not hit it.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Colliders(layerMask)) {
				float distance;
				if (Hits(c.bounds, ray, out distance) && distance <= maxDistance && (!found || distance < hitInfo.distance)) {
					found = true;
					hitInfo = new RaycastHit { collider = c, distance = distance };
				}
			}
			return found;
		}

		/// <summary>The enabled colliders of active objects whose box meets the sphere.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) {
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders(layerMask)) {
				Bounds b = c.bounds;
				Vector3 nearest = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
				if ((nearest - position).sqrMagnitude <= radius * radius) {
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		static IEnumerable<Collider> Colliders(int layerMask) {
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0) {
					foreach (Component c in go.components) {
						if (c is Collider collider && collider.enabled && !c.destroyed) {
							yield return collider;
						}
					}
				}
			}
		}

		static bool Hits(Bounds box, Ray ray, out float distance) {
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			distance = 0;
			for (int i = 0; i < 3; i++) {
				float o = ray.origin[i], d = ray.direction[i], low = box.min[i], high = box.max[i];
				if (Mathf.Abs(d) < 1e-9f) {
					if (o < low || o > high) {
						return false;
					}
					continue;
				}
				float t1 = (low - o) / d, t2 = (high - o) / d;
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
				if (near > far) {
					return false;
				}
			}
			distance = near;
			return near >= 0;
		}
	}
}
