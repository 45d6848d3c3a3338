// Stand-in for UnityScript's runtime (UnityScript.Lang.UnityRuntimeServices), which compiled
// UnityScript calls for late-bound code; written from the game's calls.
using System;
using System.Collections;
using System.Reflection;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		/// <summary>Calls a method by name (RuntimeServices.Invoke). As in UnityScript, a call that
		/// answers an IEnumerator on a script (an instance of scriptBaseType) starts it as a
		/// coroutine of that script, and answers the Coroutine.</summary>
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			object result = RuntimeServices.Invoke(target, name, args);
			IEnumerator routine = result as IEnumerator;
			if (routine != null && scriptBaseType != null && scriptBaseType.IsInstanceOfType(target))
			{
				MethodInfo start = target.GetType().GetMethod("StartCoroutine_Auto", new Type[] { typeof(IEnumerator) })
					?? target.GetType().GetMethod("StartCoroutine", new Type[] { typeof(IEnumerator) });
				if (start != null) return start.Invoke(target, new object[] { routine });
			}
			return result;
		}

		/// <summary>Reads a field or property by name (any access; a Type for a static member).</summary>
		public static object GetProperty(object target, string name)
		{
			return RuntimeServices.GetProperty(target, name);
		}

		/// <summary>The enumerator of a for-in loop: over a list (whose elements Update can
		/// write back), any IEnumerable (such as a Transform's children), or an object with a
		/// GetEnumerator method.</summary>
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null) throw new NullReferenceException("for-in over null.");
			IEnumerator enumerator = obj as IEnumerator;
			if (enumerator != null) return enumerator;
			IList list = obj as IList;
			if (list != null) return new ListUpdateableEnumerator(list);
			IEnumerable sequence = obj as IEnumerable;
			if (sequence != null) return sequence.GetEnumerator();
			MethodInfo method = obj.GetType().GetMethod("GetEnumerator", Type.EmptyTypes);
			if (method != null && typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
				return (IEnumerator)method.Invoke(obj, null);
			throw new InvalidCastException(obj.GetType().FullName + " cannot be iterated.");
		}

		/// <summary>After a for-in body: writes the loop variable back into the list element it
		/// came from, when it was changed (UnityScript's loops over value types).</summary>
		public static void Update(IEnumerator enumerator, object newValue)
		{
			ListUpdateableEnumerator updateable = enumerator as ListUpdateableEnumerator;
			if (updateable != null) updateable.Update(newValue);
		}

		/// <summary>Writes changed value-type members back along the path they were reached by
		/// (a Vector3 got from a Transform and changed is set on the Transform again, and so on up
		/// while the values are value types).</summary>
		public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
		{
			foreach (ValueTypeChange change in changes)
			{
				if (!(change.Value is ValueType)) break;
				if (!change.Propagate()) break;
			}
		}

		public abstract class ValueTypeChange
		{
			public object Target;
			public object Value;

			protected ValueTypeChange(object target, object value)
			{
				Target = target;
				Value = value;
			}

			public abstract bool Propagate();
		}

		public class MemberValueTypeChange : ValueTypeChange
		{
			public string Member;

			public MemberValueTypeChange(object target, string member, object value) : base(target, value)
			{
				Member = member;
			}

			public override bool Propagate()
			{
				try
				{
					RuntimeServices.SetProperty(Target, Member, Value);
				}
				catch (MissingMemberException)
				{
					return false;
				}
				return true;
			}
		}

		sealed class ListUpdateableEnumerator : IEnumerator
		{
			readonly IList list;
			int index = -1;

			public ListUpdateableEnumerator(IList list)
			{
				this.list = list;
			}

			public object Current
			{
				get { return list[index]; }
			}

			public bool MoveNext()
			{
				index++;
				return index < list.Count;
			}

			public void Reset()
			{
				index = -1;
			}

			public void Update(object newValue)
			{
				if (index < 0 || index >= list.Count) return;
				object old = list[index];
				if (ReferenceEquals(old, newValue) || (old != null && old.Equals(newValue))) return;
				System.Array array = list as System.Array;
				list[index] = array != null ? RuntimeServices.Coerce(newValue, array.GetType().GetElementType()) : newValue;
			}
		}
	}
}
