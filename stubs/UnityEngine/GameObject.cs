// Stand-in for the Unity engine's GameObject and Component, so the game's scripts run without Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// An object in the world: a name, tag, layer, active flag, a Transform and components.
	/// </summary>
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool isAsset;
		internal bool kept;
		bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) {
			this.name = name;
			isAsset = Engine.assetMode;
			transform = new Transform();
			transform.owner = this;
			components.Add(transform);
			if (!isAsset) {
				Engine.objects.Add(this);
			}
		}

		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return !destroyed && active && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (active != value) {
				active = value;
				Engine.UpdateTree(this);
			}
		}

		/// <summary>The first active live object with that name, or null.</summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.objects) {
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType) {
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.owner = this;
			components.Add(c);
			if (c is MonoBehaviour script && !isAsset) {
				Engine.scripts.Add(script);
				Engine.UpdateScript(script);
			}
			return c;
		}

		public T GetComponent<T>() {
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		/// <summary>Calls the method by name (private ones too) on every script here; no receiver is no error.</summary>
		public void SendMessage(string methodName, SendMessageOptions options) {
			if (!activeInHierarchy) {
				return;
			}
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour && !c.destroyed) {
					Engine.Call(c, methodName);
				}
			}
		}
	}

	/// <summary>A part of a GameObject.</summary>
	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		/// <summary>The old shortcut to the object's Collider.</summary>
		public Collider collider { get { return GetComponent<Collider>(); } }

		/// <summary>The old shortcut to the object's Renderer.</summary>
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() {
			return owner.GetComponent<T>();
		}
	}
}
