using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// What a scene file would hold, made in code: named objects under parents, components whose
	/// serialized fields come filled as the engine's loader fills them, prefabs, placeholder art.
	/// </summary>
	public static class SceneKit
	{
		/// <summary>A new scene object, under parent when given.</summary>
		public static GameObject Obj(string name, GameObject parent = null, string tag = null)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			if (tag != null) go.tag = tag;
			return go;
		}

		public static GameObject Obj(string name, GameObject parent, Vector3 localPosition, string tag = null)
		{
			var go = Obj(name, parent, tag);
			go.transform.localPosition = localPosition;
			return go;
		}

		/// <summary>Adds a component with its serialized fields filled as a loaded scene has them.</summary>
		public static T Add<T>(GameObject go) where T : Component
		{
			var c = (T)go.AddComponent(typeof(T));
			Fill(c, 0);
			return c;
		}

		public static T Add<T>(GameObject go, Action<T> setup) where T : Component
		{
			var c = Add<T>(go);
			setup(c);
			return c;
		}

		/// <summary>
		/// The engine's loader never leaves a serialized field null: strings are empty, arrays
		/// empty, and serializable classes (GUIStyle and the game's [Serializable] data) are made.
		/// </summary>
		public static void Fill(object target, int depth)
		{
			if (target == null || depth > 5) return;
			for (var type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
			{
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic || f.IsInitOnly || f.IsNotSerialized) continue;
					var value = f.GetValue(target);
					var ft = f.FieldType;
					if (value == null)
					{
						value = MakeDefault(ft);
						if (value == null) continue;
						f.SetValue(target, value);
						Fill(value, depth + 1);
					}
					else if (Serializable(ft) && !ft.IsValueType)
					{
						Fill(value, depth + 1);
					}
					else if (ft.IsArray && Serializable(ft.GetElementType()))
					{
						foreach (var item in (System.Array)value)
						{
							Fill(item, depth + 1);
						}
					}
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t == null || typeof(UnityEngine.Object).IsAssignableFrom(t) || t == typeof(string)) return false;
			if (t.IsPrimitive || t.IsEnum || t.IsInterface || t.IsAbstract) return false;
			if (t == typeof(GUIStyle) || t == typeof(RectOffset) || t == typeof(GUIContent)) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
		}

		static object MakeDefault(Type t)
		{
			if (t == typeof(string)) return string.Empty;
			if (t.IsArray) return System.Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (!Serializable(t)) return null;
			// Like the engine's loader, a class without a parameterless constructor is made without one.
			return t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		/// <summary>A prefab: built inactive (so nothing awakens), then kept out of the scene.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			var go = new GameObject(name);
			go.active = false;
			build(go);
			Engine.MakePrefab(go);
			go.active = true;
			return go;
		}

		/// <summary>A blank placeholder texture of the given size.</summary>
		public static Texture2D Tex(string name, int width = 64, int height = 64)
		{
			var t = new Texture2D(width, height);
			t.name = name;
			return t;
		}

		/// <summary>A silent placeholder clip of the given length.</summary>
		public static AudioClip Clip(string name, float length = 1f)
		{
			return new AudioClip(name, length);
		}

		/// <summary>A visible, clickable 3D item: renderer with its own material, box collider.</summary>
		public static GameObject Item3D(string name, GameObject parent, Vector3 localPosition, string text = null)
		{
			var go = Obj(name, parent, localPosition);
			var r = go.AddComponent<MeshRenderer>();
			r.material = new Material(Shader.Find("Diffuse"));
			var box = go.AddComponent<BoxCollider>();
			box.size = Vector3.one;
			if (text != null)
			{
				var tm = go.AddComponent<TextMesh>();
				tm.text = text;
			}
			return go;
		}

		public static T[] Arr<T>(params T[] items)
		{
			return items;
		}
	}
}
