// Stand-in for the Unity engine's Object base class, so the game's scripts run without Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Base of engine objects. A destroyed object compares equal to null and is false as a bool.
	/// </summary>
	public class Object {
		string objectName = "";
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		internal static bool Dead(Object o) {
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			if (Dead(a) || Dead(b)) {
				return Dead(a) && Dead(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object exists) {
			return !Dead(exists);
		}

		public override bool Equals(object other) {
			return other == null ? Dead(this) : other is Object o && this == o;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override string ToString() {
			return destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		/// <summary>A new live copy of a resource from Resources.Load.</summary>
		public static Object Instantiate(Object original) {
			return Engine.Instantiate(original);
		}

		/// <summary>Destroys a GameObject (with its children) or one component at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			Engine.Destroy(obj, false);
		}

		public static void DestroyImmediate(Object obj) {
			Engine.Destroy(obj, true);
		}

		/// <summary>Keeps the object's root through scene loads.</summary>
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (!Dead(go)) {
				go.transform.root.gameObject.kept = true;
			}
		}

		/// <summary>Every component of the type (or GameObject) on active live objects, as an array of that type.</summary>
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects) {
				if (!go.activeInHierarchy) {
					continue;
				}
				if (type.IsInstanceOfType(go)) {
					found.Add(go);
				}
				foreach (Component c in go.components) {
					if (!c.destroyed && type.IsInstanceOfType(c)) {
						found.Add(c);
					}
				}
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}
	}

	public enum SendMessageOptions { DontRequireReceiver }

	[AttributeUsage(AttributeTargets.All)]
	public sealed class NotRenamedAttribute : Attribute {
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class NotConvertedAttribute : Attribute {
	}
}
