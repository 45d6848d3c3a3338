// Stand-in for the Unity engine (UnityEngine.GameObject), written from the game's calls.
// A GameObject holds its components (the Transform first), its tag, layer and active flag;
// lookups by name, path and tag see only active objects of the scene, as in the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool selfActive = true;
		internal bool prefab;
		internal bool dying;
		internal long creationOrder;
		string tagName = "Untagged";
		int layerIndex;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			if (withTransform)
			{
				transformComponent = new Transform();
				Attach(transformComponent);
			}
			Engine.RegisterGameObject(this);
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			if (c is Transform t && transformComponent == null) transformComponent = t;
		}

		public Transform transform { get { return transformComponent; } }
		public GameObject gameObject { get { return this; } }

		public string tag
		{
			get { return tagName; }
			// Any tag string is kept here, while Unity throws for a tag the project has not
			// defined.
			set { tagName = value ?? "Untagged"; }
		}

		public int layer
		{
			get { return layerIndex; }
			// Any number is stored here, while Unity accepts only layers 0 to 31.
			set { layerIndex = value; }
		}

		public bool CompareTag(string tag) { return tagName == tag; }

		public bool activeSelf { get { return selfActive; } }

		// Active along its own chain of parents, whether or not it is in the scene.
		internal bool ChainActive
		{
			get
			{
				for (Transform t = transformComponent; t != null; t = t.parentTransform)
					if (!t.owner.selfActive) return false;
				return true;
			}
		}

		public bool activeInHierarchy { get { return !destroyed && !prefab && ChainActive; } }

		// The engine's old flag: reads as active in the hierarchy, sets the object's own flag.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetSelfActive(value); }
		}

		internal void SetSelfActive(bool value)
		{
			if (selfActive == value) return;
			Engine.ChangeActivation(this, () => selfActive = value);
		}

		public void SetActiveRecursively(bool state)
		{
			Engine.ChangeActivation(this, () =>
			{
				foreach (GameObject g in Engine.Subtree(this)) g.selfActive = state;
			});
		}

		// ---- components ----

		public Component AddComponent(Type componentType)
		{
			return Engine.AddComponent(this, componentType);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)Engine.AddComponent(this, typeof(T));
		}

		public Component AddComponent(string className)
		{
			Type t = Engine.FindComponentType(className);
			if (t == null)
			{
				Debug.LogError("AddComponent: no component class named '" + className + "'");
				return null;
			}
			return Engine.AddComponent(this, t);
		}

		public Component GetComponent(Type type)
		{
			if (type == null) return null;
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			if (type == null) return null;
			foreach (Component c in components)
			{
				if (c.destroyed) continue;
				Type t = c.GetType();
				if (t.Name == type || t.FullName == type) return c;
			}
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			return Engine.TypedArray(found, type);
		}

		public Component GetComponentInChildren(Type type)
		{
			foreach (GameObject g in Engine.Subtree(this))
			{
				if (!g.ChainActive) continue;
				Component c = g.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		// ---- messages ----

		public void SendMessage(string methodName) { Engine.Message(this, methodName, false, null, SendMessageOptions.RequireReceiver, Engine.MessageScope.Self); }
		public void SendMessage(string methodName, object value) { Engine.Message(this, methodName, true, value, SendMessageOptions.RequireReceiver, Engine.MessageScope.Self); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Message(this, methodName, true, value, options, Engine.MessageScope.Self); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Message(this, methodName, false, null, options, Engine.MessageScope.Self); }

		public void BroadcastMessage(string methodName) { Engine.Message(this, methodName, false, null, SendMessageOptions.RequireReceiver, Engine.MessageScope.Children); }
		public void BroadcastMessage(string methodName, object parameter) { Engine.Message(this, methodName, true, parameter, SendMessageOptions.RequireReceiver, Engine.MessageScope.Children); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Engine.Message(this, methodName, true, parameter, options, Engine.MessageScope.Children); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.Message(this, methodName, false, null, options, Engine.MessageScope.Children); }

		// ---- scene lookups ----

		/// <summary>By name, or by path "a/b/c" (a rooted path "/a/b" starts at a top-level object).</summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			string[] parts = (rooted ? name.Substring(1) : name).Split('/');
			foreach (GameObject g in Engine.SceneObjects())
			{
				if (!g.activeInHierarchy) continue;
				if (MatchesPath(g, parts, rooted)) return g;
			}
			return null;
		}

		static bool MatchesPath(GameObject g, string[] parts, bool rooted)
		{
			Transform t = g.transformComponent;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.owner.name != parts[i]) return false;
				t = t.parentTransform;
			}
			return !rooted || t == null;
		}

		public static GameObject FindWithTag(string tag)
		{
			// A tag the project has not defined simply matches nothing and gives null in this
			// stub, unlike Unity, which throws.
			foreach (GameObject g in Engine.SceneObjects())
				if (g.activeInHierarchy && g.tagName == tag) return g;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An undefined tag gives an empty array here, where Unity throws.
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in Engine.SceneObjects())
				if (g.activeInHierarchy && g.tagName == tag) found.Add(g);
			return found.ToArray();
		}
	}
}
