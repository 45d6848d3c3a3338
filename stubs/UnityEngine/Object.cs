// Stand-in for the Unity engine (UnityEngine.Object), written from the game's calls.
// Every engine object has a name and an instance id; a destroyed object compares equal to null
// and tests false, as in the engine. Destroy takes effect at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Object
	{
		static int nextInstanceId;
		// Weak registry of every engine object made, for Resources.FindObjectsOfTypeAll.
		static readonly List<WeakReference<Object>> registry = new List<WeakReference<Object>>();
		static int registryPruneAt = 1024;

		int instanceId;
		string objectName = "";
		internal bool destroyed;

		public Object()
		{
			Register();
		}

		internal void Register()
		{
			instanceId = ++nextInstanceId;
			destroyed = false;
			registry.Add(new WeakReference<Object>(this));
			if (registry.Count >= registryPruneAt)
			{
				registry.RemoveAll(w => !w.TryGetTarget(out Object o) || o.destroyed);
				registryPruneAt = Math.Max(1024, registry.Count * 2);
			}
		}

		internal static List<Object> RegisteredObjects()
		{
			List<Object> list = new List<Object>();
			foreach (WeakReference<Object> w in registry)
				if (w.TryGetTarget(out Object o) && !o.destroyed) list.Add(o);
			return list;
		}

		internal static void ClearRegistry()
		{
			registry.Clear();
			registryPruneAt = 1024;
		}

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID() { return instanceId; }

		public override string ToString()
		{
			if (destroyed) return "null";
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return Compare(this, other as Object);
		}

		public override int GetHashCode() { return instanceId; }

		static bool Compare(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull && bNull) return true;
			if (aNull || bNull) return false;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object a, Object b) { return Compare(a, b); }
		public static bool operator !=(Object a, Object b) { return !Compare(a, b); }

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		internal Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.Register();
			copy.objectName = objectName + "(Clone)";
			return copy;
		}

		// ---- static API ----

		public static void Destroy(Object obj) { Engine.QueueDestroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		/// <summary>The live components of that type on the scene's active objects (the array has that element type).</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in Engine.SceneObjects())
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			return TypedArray(found, type);
		}

		/// <summary>found as an array of that element type (of Object where type is no engine type), as the engine's lookups return.</summary>
		internal static Object[] TypedArray(List<Object> found, Type type)
		{
			Array arr = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Instantiate(original, false, default(Vector3), default(Quaternion));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, true, position, rotation);
		}
	}
}
