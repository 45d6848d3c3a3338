// Stand-in for UnityScript's runtime (UnityScript.Lang.Array, the growable JavaScript-like
// list of objects), written from the game's calls.
using System;
using System.Collections;
using System.Text;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	[Serializable]
	public class Array : CollectionBase
	{
		public Array()
		{
		}

		public Array(params object[] items)
		{
			if (items != null) InnerList.AddRange(items);
		}

		public Array(IEnumerable items)
		{
			if (items != null)
				foreach (object item in items) InnerList.Add(item);
		}

		/// <summary>A built-in array becomes a new Array holding its elements.</summary>
		public static implicit operator Array(System.Array items)
		{
			return items == null ? null : new Array((IEnumerable)items);
		}

		/// <summary>The number of elements; setting it truncates or pads with nulls.</summary>
		public int length
		{
			get { return InnerList.Count; }
			set
			{
				if (value < 0) throw new ArgumentOutOfRangeException("value");
				if (value < InnerList.Count) InnerList.RemoveRange(value, InnerList.Count - value);
				else while (InnerList.Count < value) InnerList.Add(null);
			}
		}

		/// <summary>An element; writing past the end grows the array with nulls, as in JavaScript.</summary>
		public object this[int index]
		{
			get { return InnerList[index]; }
			set
			{
				if (index >= InnerList.Count) length = index + 1;
				InnerList[index] = value;
			}
		}

		public void Add(object value)
		{
			InnerList.Add(value);
		}

		/// <summary>Appends value; answers the new length.</summary>
		public int Push(object value)
		{
			InnerList.Add(value);
			return InnerList.Count;
		}

		public int push(object value)
		{
			return Push(value);
		}

		/// <summary>Removes and answers the last element.</summary>
		public object Pop()
		{
			int last = InnerList.Count - 1;
			object value = InnerList[last];
			InnerList.RemoveAt(last);
			return value;
		}

		/// <summary>Removes and answers the first element.</summary>
		public object Shift()
		{
			object value = InnerList[0];
			InnerList.RemoveAt(0);
			return value;
		}

		/// <summary>Puts the values in front; answers the new length.</summary>
		public int Unshift(params object[] values)
		{
			InnerList.InsertRange(0, values);
			return InnerList.Count;
		}

		/// <summary>A new Array of this one's elements followed by each collection's.</summary>
		public Array Concat(params ICollection[] collections)
		{
			Array result = new Array((IEnumerable)InnerList);
			foreach (ICollection collection in collections)
				result.InnerList.AddRange(collection);
			return result;
		}

		string Join(string separator)
		{
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < InnerList.Count; i++)
			{
				if (i > 0) text.Append(separator);
				text.Append(InnerList[i]);
			}
			return text.ToString();
		}

		public void Sort()
		{
			InnerList.Sort();
		}

		/// <summary>A built-in array of elementType holding the elements (converted as the
		/// runtime converts values).</summary>
		public System.Array ToBuiltin(Type elementType)
		{
			System.Array result = System.Array.CreateInstance(elementType, InnerList.Count);
			for (int i = 0; i < InnerList.Count; i++)
				result.SetValue(RuntimeServices.Coerce(InnerList[i], elementType), i);
			return result;
		}

		public override string ToString()
		{
			return Join(",");
		}

		// CollectionBase refuses nulls; UnityScript's Array holds them.
		protected override void OnValidate(object value)
		{
		}
	}
}
