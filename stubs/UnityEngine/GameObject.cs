// Stand-in for Unity's GameObject: a named, layered holder of components in a transform hierarchy,
// active or not; an object under an inactive parent gets no messages.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool dontDestroyOnLoad;
		Transform transformField;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) : this(name, (Type[])null) {
		}

		/// <summary>
		/// Giving RectTransform among the types makes a UI object, whose transform is a RectTransform.
		/// </summary>
		public GameObject(string name, params Type[] components) {
			this.name = name;
			bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
			transformField = rect ? new RectTransform() : new Transform();
			transformField.go = this;
			this.components.Add(transformField);
			Engine.Register(this);
			if (components != null) {
				foreach (Type t in components) {
					if (t != typeof(RectTransform) && t != typeof(Transform)) {
						AddComponent(t);
					}
				}
			}
		}

		/// <summary>For the engine's copies: a bare object with the given transform.</summary>
		internal GameObject(string name, Transform transform) {
			this.name = name;
			transformField = transform;
			transformField.go = this;
			components.Add(transformField);
		}

		public Transform transform { get { return transformField; } }

		public int layer { get; set; }

		public bool activeSelf { get { return activeSelfField; } }

		public bool activeInHierarchy {
			get {
				if (!activeSelfField || destroyed) {
					return false;
				}
				Transform p = transformField.parentField;
				return (object)p == null || p.go.activeInHierarchy;
			}
		}

		public void SetActive(bool value) {
			if (activeSelfField == value) {
				return;
			}
			bool was = activeInHierarchy;
			activeSelfField = value;
			Engine.ActivityChanged(this, was);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component {
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			CollectInChildren(typeof(T), found);
			return found.ToArray();
		}

		internal void CollectInChildren<T>(Type type, List<T> found) {
			if (!activeInHierarchy) {
				return;
			}
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType(c)) {
					found.Add((T)(object)c);
				}
			}
			foreach (Transform child in transformField.children) {
				child.go.CollectInChildren(type, found);
			}
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		/// <summary>
		/// Calls the named method on every script of this object, as Unity's SendMessage does; an
		/// inactive object hears nothing.
		/// </summary>
		public void SendMessage(string methodName) {
			if (activeInHierarchy) {
				Engine.SendMessage(this, methodName, null);
			}
		}

		/// <summary>
		/// The first active object with that name, or null.
		/// </summary>
		public static GameObject Find(string name) {
			return Engine.FindActive(name);
		}
	}
}
