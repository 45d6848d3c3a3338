// Stand-in for the Unity engine's player loop, written from the game's calls: it keeps the scene's
// objects, awakens components, runs the frames (Start, FixedUpdate, physics, Update, coroutines,
// Invoke, LateUpdate, OnGUI, pending Destroys, time) and loads levels through the host.
// Engine is not an engine type; it is the stand-in's door for the host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Game seconds a frame lasts at timeScale 1.</summary>
		public const float FrameStep = 0.02f;
		const double Epsilon = 1e-6;
		const int LogCap = 5000;

		// ---- host-facing state ----

		/// <summary>Called at the end of the frame that asked for a level: (index or -1, name or null).
		/// The old scene's objects are already destroyed; the host builds the new scene.</summary>
		public static Action<int, string> SceneLoader;
		public static bool QuitRequested;
		public static string LastOpenedURL;
		/// <summary>Every Debug.Log / print / error line, oldest first (capped).</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>Errors only: Debug.LogError, exceptions thrown by the game's callbacks, missing receivers.</summary>
		public static readonly List<string> Errors = new List<string>();
		/// <summary>Echo every log line to standard error.</summary>
		public static bool EchoLog;
		/// <summary>Echo error lines to standard error (default on).</summary>
		public static bool EchoErrors = true;

		static string dataPath;

		/// <summary>Application.dataPath. Default: the data/ folder of the nearest folder up from the
		/// current directory (or the program's folder) that holds both data/ and src/.</summary>
		public static string DataPath
		{
			get
			{
				if (dataPath == null) dataPath = FindDataPath();
				return dataPath;
			}
			set { dataPath = value; }
		}

		/// <summary>Live scene objects (active or not; not prefabs), in creation order, as a snapshot.</summary>
		public static IEnumerable<GameObject> AllObjects { get { return sceneObjects.ToArray(); } }

		// ---- internal state ----

		static readonly List<GameObject> sceneObjects = new List<GameObject>();
		static long creationCounter;
		static bool building;
		static bool stepping;
		static double fixedTime;
		static long coroutinePasses;
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
		static bool loadPending, unloading;
		static int loadIndex;
		static string loadName;
		static AsyncOperation loadOperation;

		class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public double due;
			public float rate;
			public bool cancelled;
		}

		class PendingDestroy
		{
			public Object obj;
			public double due;
		}

		// ================= scene building =================

		/// <summary>From here to EndScene, new objects and components are not awakened.</summary>
		public static void BeginScene() { building = true; }

		/// <summary>Awakens (Awake, OnEnable, Main) every component not yet awake on the active scene
		/// objects, in creation order.</summary>
		public static void EndScene()
		{
			building = false;
			foreach (GameObject g in sceneObjects.ToArray())
			{
				foreach (Component c in g.components.ToArray())
				{
					if (!g.activeInHierarchy) break;
					if (!c.awoken && !c.destroyed) AwakeComponent(c);
				}
			}
		}

		/// <summary>Takes go and its children out of the scene: no lifecycle calls, not found by
		/// GameObject.Find, kept across level loads; Instantiate makes live copies of it.</summary>
		public static void MakePrefab(GameObject go)
		{
			if (go == null) return;
			Transform t = go.transformComponent;
			if (t.parentTransform != null && !t.parentTransform.owner.prefab)
			{
				t.parentTransform.children.Remove(t);
				t.parentTransform = null;
			}
			TurnToPrefab(go);
		}

		static void TurnToPrefab(GameObject go)
		{
			foreach (GameObject g in Subtree(go))
			{
				if (g.prefab) continue;
				g.prefab = true;
				foreach (Component c in g.components) c.live = false;
				sceneObjects.Remove(g);
				foreach (Coroutine co in coroutines)
					if (!co.done && ReferenceEquals(co.owner.owner, g)) Kill(co);
			}
		}

		/// <summary>Sets Application.loadedLevel and loadedLevelName (for the host's SceneLoader).</summary>
		public static void SetLoadedLevel(int index, string name)
		{
			Application.loadedLevel = index;
			Application.loadedLevelName = name;
		}

		// ================= the frame =================

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>One frame: Start, FixedUpdate + physics (as many fixed steps as game time needs),
		/// Update, coroutines, Invoke, LateUpdate, OnGUI, pending Destroys, input end, time, level load.</summary>
		public static void Step()
		{
			if (stepping) throw new InvalidOperationException("Engine.Step called from inside a frame");
			stepping = true;
			try
			{
				// Objects made by a Start also start before this frame's Update, as in the engine.
				for (bool more = true; more; )
				{
					more = false;
					foreach (MonoBehaviour b in LiveBehaviours())
					{
						// An object destroyed before its Start (in its Awake) gets no Start.
						if (b.started || !Runs(b) || DestroyPending(b)) continue;
						b.started = more = true;
						CallLifecycle(b, "Start");
					}
				}

				float frameDelta = Time.delta;
				int fixedSteps = 0;
				while (fixedTime <= Time.now + Epsilon && fixedSteps < 16)
				{
					Time.delta = Time.fixedDelta;
					foreach (MonoBehaviour b in LiveBehaviours())
						if (b.started && Runs(b)) CallLifecycle(b, "FixedUpdate");
					Physics.Simulate();
					fixedTime += Time.fixedDelta;
					fixedSteps++;
				}
				if (fixedTime <= Time.now) fixedTime = Time.now + Time.fixedDelta;
				Time.delta = frameDelta;

				foreach (MonoBehaviour b in LiveBehaviours())
					if (b.started && Runs(b)) CallLifecycle(b, "Update");

				RunCoroutines();
				RunInvokes();

				foreach (MonoBehaviour b in LiveBehaviours())
					if (b.started && Runs(b)) CallLifecycle(b, "LateUpdate");

				GUI.BeginFrame();
				foreach (MonoBehaviour b in LiveBehaviours())
					if (b.started && Runs(b))
					{
						GUI.BeginOnGUI();
						CallLifecycle(b, "OnGUI");
					}
				GUI.EndFrame();

				RunDestroys();
				Input.EndFrame();

				Time.delta = FrameStep * Time.scale;
				Time.now += Time.delta;
				Time.realtime += FrameStep;
				Time.frames++;

				if (loadPending) LoadScene(loadIndex, loadName);
			}
			finally
			{
				stepping = false;
			}
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in sceneObjects)
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components)
					if (c.live && c is MonoBehaviour b) list.Add(b);
			}
			return list;
		}

		static bool Runs(Component c)
		{
			return !c.destroyed && c.live && c.owner.activeInHierarchy;
		}

		// ================= level loading =================

		internal static AsyncOperation RequestLoad(int index, string name)
		{
			loadPending = true;
			loadIndex = index;
			loadName = name;
			if (loadOperation != null && !loadOperation.finished) return loadOperation;
			loadOperation = new AsyncOperation();
			return loadOperation;
		}

		/// <summary>Loads a level now: destroys every scene object (not prefabs), records the level in
		/// Application, calls SceneLoader and restarts Time.timeSinceLevelLoad. Step does this at the
		/// end of a frame that asked for a level; the host may call it for the first scene.</summary>
		public static void LoadScene(int index, string name)
		{
			loadPending = false;
			AsyncOperation op = loadOperation;
			loadOperation = null;
			unloading = true;
			try
			{
				foreach (GameObject g in sceneObjects.ToArray())
					if (!g.destroyed && g.transformComponent.parentTransform == null) DestroyGameObject(g);
			}
			finally
			{
				unloading = false;
			}
			destroys.RemoveAll(d => !d.obj);
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
			invokes.RemoveAll(i => i.cancelled || i.owner.destroyed);
			if (index >= 0) Application.loadedLevel = index;
			if (name != null) Application.loadedLevelName = name;
			Time.levelLoadTime = Time.now;
			if (SceneLoader != null) SceneLoader(index, name);
			if (op != null) op.finished = true;
		}

		// ================= reset (tests) =================

		/// <summary>Forgets every object (scene and prefabs, which then read as destroyed), coroutine,
		/// Invoke, pending Destroy and level request; restarts time; clears the logs; and calls a static
		/// Reset() of the other stand-in classes that have one (Input, GUI, Screen, Physics, ...).</summary>
		public static void Reset()
		{
			foreach (Object o in Object.RegisteredObjects())
				if (o is GameObject || o is Component) o.destroyed = true;
			foreach (GameObject g in sceneObjects)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			sceneObjects.Clear();
			Object.ClearRegistry();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			loadPending = false;
			loadOperation = null;
			building = false;
			stepping = false;
			fixedTime = 0;
			coroutinePasses = 0;
			Time.Reset();
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
			QuitRequested = false;
			LastOpenedURL = null;
			Log.Clear();
			Errors.Clear();
			string[] others = { "Input", "GUI", "GUILayout", "GUIUtility", "Event", "Screen", "QualitySettings",
				"Physics", "AudioListener", "Camera", "Random" };
			foreach (string n in others)
			{
				Type t = typeof(Engine).Assembly.GetType("UnityEngine." + n);
				if (t == null) continue;
				MethodInfo m = t.GetMethod("Reset", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic,
					null, Type.EmptyTypes, null);
				if (m != null) m.Invoke(null, null);
			}
		}

		// ================= objects and hierarchy =================

		internal static void RegisterGameObject(GameObject g)
		{
			g.creationOrder = ++creationCounter;
			sceneObjects.Add(g);
		}

		internal static List<GameObject> SceneObjects() { return sceneObjects; }

		/// <summary>g and all its descendants, parents before children.</summary>
		internal static List<GameObject> Subtree(GameObject g)
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(g.transformComponent, list);
			return list;
		}

		static void AddSubtree(Transform t, List<GameObject> list)
		{
			list.Add(t.owner);
			foreach (Transform c in t.children) AddSubtree(c, list);
		}

		internal static Component[] TypedArray(List<Component> found, Type type)
		{
			Type element = typeof(Component).IsAssignableFrom(type) ? type : typeof(Component);
			Component[] arr = (Component[])Array.CreateInstance(element, found.Count);
			for (int i = 0; i < found.Count; i++) arr[i] = found[i];
			return arr;
		}

		static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();

		internal static Type FindComponentType(string name)
		{
			if (componentTypes.TryGetValue(name, out Type cached)) return cached;
			Type found = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
					{ found = t; break; }
				if (found != null) break;
			}
			componentTypes[name] = found;
			return found;
		}

		/// <summary>Runs change (which alters active flags or parents under root), then calls
		/// Awake/OnEnable/OnDisable for every object of root's subtree whose activeInHierarchy changed.</summary>
		internal static void ChangeActivation(GameObject root, Action change)
		{
			List<GameObject> sub = Subtree(root);
			bool[] before = new bool[sub.Count];
			for (int i = 0; i < sub.Count; i++) before[i] = sub[i].activeInHierarchy;
			change();
			for (int i = 0; i < sub.Count; i++)
			{
				bool after = sub[i].activeInHierarchy;
				if (!before[i] && after) BecameActive(sub[i]);
				else if (before[i] && !after) BecameInactive(sub[i]);
			}
		}

		internal static void ParentChanged(Transform t)
		{
			if (t.parentTransform != null && t.parentTransform.owner.prefab && !t.owner.prefab)
				TurnToPrefab(t.owner);
		}

		static void BecameActive(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (!g.activeInHierarchy) return;
				if (c.destroyed) continue;
				if (!c.awoken)
				{
					if (!building) AwakeComponent(c);
				}
				else if (IsEnabled(c) && !c.live)
				{
					c.live = true;
					CallLifecycle(c, "OnEnable");
				}
			}
		}

		static void BecameInactive(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (!c.live) continue;
				c.live = false;
				CallLifecycle(c, "OnDisable");
			}
			foreach (Coroutine co in coroutines)
				if (!co.done && ReferenceEquals(co.owner.owner, g)) Kill(co);
		}

		static bool IsEnabled(Component c)
		{
			return !(c is Behaviour b) || b.enabled;
		}

		static void AwakeComponent(Component c)
		{
			c.awoken = true;
			CallLifecycle(c, "Awake");
			if (c.destroyed || !c.owner.activeInHierarchy) return;
			if (IsEnabled(c) && !c.live)
			{
				c.live = true;
				CallLifecycle(c, "OnEnable");
			}
			if (c.destroyed) return;
			CallLifecycle(c, "Main");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.awoken || b.destroyed || b.owner == null || !b.owner.activeInHierarchy) return;
			if (b.enabled && !b.live)
			{
				b.live = true;
				CallLifecycle(b, "OnEnable");
			}
			else if (!b.enabled && b.live)
			{
				b.live = false;
				CallLifecycle(b, "OnDisable");
			}
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (!go) { Debug.LogError("AddComponent on a destroyed GameObject"); return null; }
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: '" + type + "' is not a component class that can be added");
				return null;
			}
			if (type == typeof(Transform)) return go.transformComponent;
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.required != null && go.GetComponent(req.required) == null && !req.required.IsAbstract)
					AddComponent(go, req.required);
			Component c = (Component)Activator.CreateInstance(type, true);
			go.Attach(c);
			if (!building && go.activeInHierarchy) AwakeComponent(c);
			return c;
		}

		// ================= destroy =================

		internal static void QueueDestroy(Object obj, float t)
		{
			if (!obj) return;
			destroys.Add(new PendingDestroy { obj = obj, due = Time.now + Math.Max(0f, t) });
		}

		// Whether a Destroy due by now waits for the component, its object or one of the object's parents.
		static bool DestroyPending(Component c)
		{
			foreach (PendingDestroy d in destroys)
			{
				if (d.due > Time.now + Epsilon) continue;
				if (ReferenceEquals(d.obj, c)) return true;
				for (Transform t = c.owner.transformComponent; t != null; t = t.parentTransform)
					if (ReferenceEquals(d.obj, t.owner)) return true;
			}
			return false;
		}

		static void RunDestroys()
		{
			for (int pass = 0; pass < 8; pass++)
			{
				List<PendingDestroy> ready = destroys.FindAll(d => d.due <= Time.now + Epsilon);
				if (ready.Count == 0) return;
				destroys.RemoveAll(d => d.due <= Time.now + Epsilon);
				foreach (PendingDestroy d in ready) DestroyNow(d.obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject g) DestroyGameObject(g);
			else if (obj is Transform) Debug.LogError("Destroying the Transform component of a GameObject is not permitted; destroy the GameObject instead.");
			else if (obj is Component c) DestroyComponent(c);
			else obj.destroyed = true;
		}

		static void DestroyGameObject(GameObject root)
		{
			if (root.destroyed || root.dying) return;
			List<GameObject> sub = Subtree(root);
			foreach (GameObject g in sub) g.dying = true;
			foreach (GameObject g in sub)
				foreach (Component c in g.components.ToArray())
					if (c.live && !c.destroyed)
					{
						c.live = false;
						CallLifecycle(c, "OnDisable");
					}
			foreach (GameObject g in sub)
				foreach (Component c in g.components.ToArray())
					if (c.awoken && !c.destroyed) CallLifecycle(c, "OnDestroy");
			Transform t = root.transformComponent;
			if (t.parentTransform != null)
			{
				t.parentTransform.children.Remove(t);
				t.parentTransform = null;
			}
			foreach (GameObject g in Subtree(root))
			{
				g.destroyed = true;
				foreach (Component c in g.components) { c.destroyed = true; c.live = false; }
				sceneObjects.Remove(g);
			}
			foreach (Coroutine co in coroutines)
				if (!co.done && co.owner.destroyed) Kill(co);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c.live)
			{
				c.live = false;
				CallLifecycle(c, "OnDisable");
			}
			if (c.awoken) CallLifecycle(c, "OnDestroy");
			c.owner.components.Remove(c);
			c.destroyed = true;
			foreach (Coroutine co in coroutines)
				if (!co.done && ReferenceEquals(co.owner, c)) Kill(co);
		}

		// ================= instantiate =================

		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (source == null && original is Component oc) source = oc.owner;
			if (source == null) return original.CloneAsset();

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(source, null, map, pairs);
			root.name = source.name + "(Clone)";
			Transform rt = root.transformComponent, st = source.transformComponent;
			rt.localPos = placed ? position : st.position;
			rt.localRotation = placed ? rotation : st.rotation;
			rt.localScl = st.localScl;
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);

			if (!building)
				foreach (GameObject g in Subtree(root))
					if (g.activeInHierarchy) BecameActive(g);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map,
			List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject g = new GameObject(src.name, false);
			g.tag = src.tag;
			g.layer = src.layer;
			g.selfActive = src.selfActive;
			map[src] = g;
			foreach (Component c in src.components)
			{
				if (c.destroyed) continue;
				Component nc;
				if (c is Transform ct)
				{
					Transform nt = new Transform();
					nt.localPos = ct.localPos;
					nt.localRot = ct.localRot;
					nt.localScl = ct.localScl;
					nc = nt;
				}
				else nc = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour cb) ((Behaviour)nc).enabled = cb.enabled;
				g.Attach(nc);
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			if (parent != null)
			{
				g.transformComponent.parentTransform = parent;
				parent.children.Add(g.transformComponent);
			}
			foreach (Transform child in src.transformComponent.children)
				CloneTree(child.owner, g.transformComponent, map, pairs);
			return g;
		}

		static readonly Dictionary<Type, FieldInfo[]> copyFields = new Dictionary<Type, FieldInfo[]>();

		// Instance fields of the classes below the engine's own Component/Behaviour/MonoBehaviour/Transform.
		static FieldInfo[] CopyableFields(Type type)
		{
			if (copyFields.TryGetValue(type, out FieldInfo[] cached)) return cached;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour)
				&& t != typeof(MonoBehaviour) && t != typeof(Transform) && t != typeof(object); t = t.BaseType)
				list.AddRange(InstanceFields(t));
			FieldInfo[] arr = list.ToArray();
			copyFields[type] = arr;
			return arr;
		}

		static IEnumerable<FieldInfo> InstanceFields(Type t)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral) yield return f;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in CopyableFields(from.GetType()))
				f.SetValue(to, Remap(f.GetValue(from), map, 0));
		}

		// References into the cloned hierarchy are re-pointed at the clones; arrays, lists, dictionaries
		// and the game's own [Serializable] classes get their own copies (as the engine's serializer
		// gives each copy its own); everything else is shared.
		static object Remap(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null) return null;
			if (map.TryGetValue(value, out object mapped)) return mapped;
			Type t = value.GetType();
			if (value is Object || value is string || value is Delegate || value is Type || t.IsValueType || depth >= 4)
				return value;
			if (value is Array arr)
			{
				Array copy = (Array)arr.Clone();
				map[value] = copy;
				Type et = t.GetElementType();
				if (arr.Rank == 1 && (!et.IsValueType))
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (value is IList list && t.GetConstructor(Type.EmptyTypes) != null)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (object item in list) copy.Add(Remap(item, map, depth + 1));
				return copy;
			}
			if (value is IDictionary dict && t.GetConstructor(Type.EmptyTypes) != null)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (DictionaryEntry e in dict) copy[e.Key] = Remap(e.Value, map, depth + 1);
				return copy;
			}
			if (value is ICollection && value is ICloneable cloneable)
			{
				object copy = cloneable.Clone();
				map[value] = copy;
				return copy;
			}
			if (IsOwnSerializable(t))
			{
				object copy = memberwiseClone.Invoke(value, null);
				map[value] = copy;
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in InstanceFields(bt))
						f.SetValue(copy, Remap(f.GetValue(value), map, depth + 1));
				return copy;
			}
			return value;
		}

		static readonly MethodInfo memberwiseClone =
			typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static bool IsOwnSerializable(Type t)
		{
			if (!t.IsClass || !t.IsSerializable) return false;
			string asm = t.Assembly.GetName().Name;
			return t.Assembly != typeof(object).Assembly && !asm.StartsWith("System") && !asm.StartsWith("Microsoft")
				&& asm != "netstandard" && asm != "mscorlib";
		}

		// ================= calling the game's methods by name =================

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache =
			new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		// Methods of that name declared by the script classes (most derived first), any access level.
		static MethodInfo[] ScriptMethods(Type type, string name)
		{
			if (!methodCache.TryGetValue(type, out Dictionary<string, MethodInfo[]> byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				methodCache[type] = byName;
			}
			if (byName.TryGetValue(name, out MethodInfo[] found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
				&& t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
			found = list.ToArray();
			byName[name] = found;
			return found;
		}

		static readonly Dictionary<(Type, string), MethodInfo> parameterless = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo ParameterlessMethod(Type type, string name)
		{
			if (parameterless.TryGetValue((type, name), out MethodInfo cached)) return cached;
			MethodInfo found = null;
			foreach (MethodInfo m in ScriptMethods(type, name))
				if (m.GetParameters().Length == 0) { found = m; break; }
			parameterless[(type, name)] = found;
			return found;
		}

		// Calls an engine message (Awake, Update, ...) on a script; an IEnumerator result runs as a coroutine.
		static void CallLifecycle(Component c, string name)
		{
			if (!(c is MonoBehaviour)) return;
			MethodInfo m = ParameterlessMethod(c.GetType(), name);
			if (m == null) return;
			RunMethod(c, m, null);
		}

		static void RunMethod(Component c, MethodInfo m, object[] args)
		{
			object result;
			try
			{
				result = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				LogException(e, c.GetType().Name + "." + m.Name);
				return;
			}
			if (result is IEnumerator routine && m.ReturnType != typeof(void)) StartCoroutine(c, routine, m.Name);
		}

		internal enum MessageScope { Self, Upwards, Children }

		/// <summary>SendMessage / SendMessageUpwards / BroadcastMessage: calls the method of that name on
		/// every script of the (active) objects reached, with 0 or 1 argument.</summary>
		internal static void Message(GameObject go, string methodName, bool hasArg, object arg, SendMessageOptions options, MessageScope scope)
		{
			if (!go) return;
			List<GameObject> targets;
			if (scope == MessageScope.Children) targets = Subtree(go);
			else
			{
				targets = new List<GameObject> { go };
				if (scope == MessageScope.Upwards)
					for (Transform t = go.transformComponent.parentTransform; t != null; t = t.parentTransform) targets.Add(t.owner);
			}
			bool received = false;
			foreach (GameObject g in targets)
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
				{
					if (c.destroyed || !(c is MonoBehaviour)) continue;
					if (CallByName(c, methodName, hasArg, arg)) received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Calls the script method of that name, with the argument if it takes one. False if there is none.
		static bool CallByName(Component c, string name, bool hasArg, object arg)
		{
			MethodInfo[] methods = ScriptMethods(c.GetType(), name);
			if (methods.Length == 0) return false;
			MethodInfo noArgs = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (noArgs == null) noArgs = m; continue; }
				if (ps.Length == 1 && hasArg && Fits(arg, ps[0].ParameterType, out object converted))
				{
					RunMethod(c, m, new object[] { converted });
					return true;
				}
			}
			if (noArgs != null)
			{
				RunMethod(c, noArgs, null);
				return true;
			}
			Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name
				+ (hasArg ? ": the argument " + (arg == null ? "null" : arg.GetType().Name) + " does not fit" : ": it needs an argument"));
			return true;
		}

		static bool Fits(object arg, Type type, out object converted)
		{
			converted = arg;
			if (arg == null) return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
			if (type.IsInstanceOfType(arg)) return true;
			if (arg is IConvertible && (type.IsPrimitive || type == typeof(decimal)) && arg.GetType().IsPrimitive)
			{
				try { converted = Convert.ChangeType(arg, type); return true; }
				catch (Exception) { return false; }
			}
			return false;
		}

		// ================= coroutines =================

		internal static Coroutine StartCoroutine(Component owner, IEnumerator routine, string methodName)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: the routine is null"); return null; }
			if (!owner || owner.owner == null) { Debug.LogError("StartCoroutine on a destroyed behaviour"); return null; }
			if (!owner.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static Coroutine StartCoroutineByName(MonoBehaviour owner, string methodName, bool hasArg, object arg)
		{
			foreach (MethodInfo m in ScriptMethods(owner.GetType(), methodName))
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					if (!hasArg || !Fits(arg, ps[0].ParameterType, out object converted)) continue;
					args = new object[] { converted };
				}
				else if (ps.Length != 0) continue;
				if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
				IEnumerator routine;
				try { routine = (IEnumerator)m.Invoke(owner, BindingFlags.DoNotWrapExceptions, null, args, null); }
				catch (Exception e) { LogException(e, owner.GetType().Name + "." + methodName); return null; }
				return StartCoroutine(owner, routine, methodName);
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		// Runs the coroutine on to its next yield and records what it waits for. A coroutine that
		// waits goes to the end of the list, so the coroutines waiting for the same pass resume in
		// the order in which they yielded, as in the engine.
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				if (co.owner.destroyed) { Kill(co); return; }
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					LogException(e, "coroutine " + co.owner.GetType().Name + "." + co.methodName);
					Kill(co);
					return;
				}
				if (co.done) return;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				co.resumeAfterPass = coroutinePasses;
				co.resumeTime = double.NegativeInfinity;
				if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
				if (y is Coroutine other)
				{
					if (other.done || ReferenceEquals(other, co)) continue;
					co.waitingFor = other;
					other.waiters.Add(co);
					break;
				}
				if (y is WaitForSeconds w) { co.resumeTime = Time.now + w.seconds; break; }
				if (y is AsyncOperation op)
				{
					if (op.finished) continue;
					co.waitingForOperation = op;
					break;
				}
				break; // null or anything else: the next frame
			}
			if (co.done) return;
			coroutines.Remove(co);
			coroutines.Add(co);
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			co.stack.Clear();
			Coroutine[] waiting = co.waiters.ToArray();
			co.waiters.Clear();
			foreach (Coroutine w in waiting)
				if (!w.done && ReferenceEquals(w.waitingFor, co))
				{
					w.waitingFor = null;
					Advance(w);
				}
		}

		// Stops a coroutine; whatever waits on it keeps waiting, as in the engine.
		static void Kill(Coroutine co)
		{
			co.done = true;
			co.stack.Clear();
			co.waiters.Clear();
		}

		// A yield resumes in the first coroutine pass that begins after it (so a yield in Start or
		// Awake resumes after this frame's Update, one in Update or a coroutine after the next one).
		static void RunCoroutines()
		{
			coroutinePasses++;
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed) { Kill(co); continue; }
				if (!co.owner.owner.activeInHierarchy || co.waitingFor != null) continue;
				if (co.waitingForOperation != null)
				{
					if (!co.waitingForOperation.finished) continue;
					co.waitingForOperation = null;
				}
				if (coroutinePasses <= co.resumeAfterPass || Time.now + Epsilon < co.resumeTime) continue;
				Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ================= Invoke =================

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
		{
			if (!owner) return;
			if (repeatRate >= 0f && repeatRate <= 0.00001f)
			{
				Debug.LogError("Invoke repeat rate has to be larger than 0.00001F");
				repeatRate = -1f;
			}
			invokes.Add(new Invocation { owner = owner, name = methodName, due = Time.now + time, rate = repeatRate });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string methodName)
		{
			foreach (Invocation i in invokes)
				if (ReferenceEquals(i.owner, owner) && (methodName == null || i.name == methodName)) i.cancelled = true;
		}

		internal static bool IsInvoking(MonoBehaviour owner, string methodName)
		{
			foreach (Invocation i in invokes)
				if (!i.cancelled && ReferenceEquals(i.owner, owner) && (methodName == null || i.name == methodName)) return true;
			return false;
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray())
			{
				for (int n = 0; n < 100; n++)
				{
					if (inv.cancelled) break;
					if (inv.owner.destroyed) { inv.cancelled = true; break; }
					if (!inv.owner.owner.activeInHierarchy || inv.due > Time.now + Epsilon) break;
					if (inv.rate > 0f) inv.due += inv.rate;
					else inv.cancelled = true;
					MethodInfo m = ParameterlessMethod(inv.owner.GetType(), inv.name);
					if (m == null)
					{
						Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
						inv.cancelled = true;
						break;
					}
					RunMethod(inv.owner, m, null);
				}
			}
			invokes.RemoveAll(i => i.cancelled);
		}

		// ================= log =================

		internal static void AddLog(string prefix, object message, Object context)
		{
			string line = prefix + (message == null ? "Null" : message.ToString());
			bool error = prefix.Length > 0;
			Append(Log, line);
			if (error) Append(Errors, line);
			if (EchoLog || (error && EchoErrors)) Console.Error.WriteLine(line);
		}

		static void LogException(Exception e, string where)
		{
			// A script's OnDisable/OnDestroy that reaches for objects already gone while the old
			// level is torn down fails there; the engine logs it and the next level loads all the same.
			if (unloading) AddLog("", "exception during the level unload in " + where + ": " + e.Message, null);
			else AddLog("Error: ", "exception in " + where + ": " + e, null);
		}

		static void Append(List<string> list, string line)
		{
			list.Add(line);
			if (list.Count > LogCap) list.RemoveRange(0, list.Count - LogCap);
		}

		static string FindDataPath()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "data")) && Directory.Exists(Path.Combine(d.FullName, "src")))
						return Path.Combine(d.FullName, "data");
			}
			return Path.Combine(Directory.GetCurrentDirectory(), "data");
		}
	}
}
