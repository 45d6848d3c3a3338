// Stand-in for the Unity engine (yield instructions, Debug, Resources, message options and the
// script attributes), written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	/// <summary>A running coroutine (returned by StartCoroutine); yielding it waits until it ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal Component owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal long resumeAfterPass;
		internal double resumeTime = double.NegativeInfinity;
		internal Coroutine waitingFor;
		internal AsyncOperation waitingForOperation;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();

		internal Coroutine() { }
	}

	/// <summary>Waits the given seconds of scaled game time (never ends while Time.timeScale is 0).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A level load started by Application.LoadLevelAsync; done when the level has loaded.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool finished;
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	/// <summary>AddComponent of a class carrying it first adds the required component if missing.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type required;

		public RequireComponent(Type requiredComponent) { required = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	/// <summary>Log lines go to Engine.Log (errors also to Engine.Errors).</summary>
	public sealed class Debug
	{
		public static void Log(object message) { Engine.AddLog("", message, null); }
		public static void Log(object message, Object context) { Engine.AddLog("", message, context); }
		public static void LogError(object message) { Engine.AddLog("Error: ", message, null); }
		public static void LogError(object message, Object context) { Engine.AddLog("Error: ", message, context); }
	}

	public sealed class Resources
	{
		/// <summary>Every live engine object of that type, scene or not (the array has that element type).</summary>
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (Object o in Object.RegisteredObjects())
				if (type.IsInstanceOfType(o)) found.Add(o);
			return Object.TypedArray(found, type);
		}
	}
}
