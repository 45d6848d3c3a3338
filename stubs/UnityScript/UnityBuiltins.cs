// Stand-in for UnityScript's runtime (UnityScript.Lang.UnityBuiltins and Extensions: the
// global functions and the "length" of built-in arrays), written from the game's calls.
using System;
using System.Globalization;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		/// <summary>The integer written in value (throws FormatException when there is none).</summary>
		public static int parseInt(string value)
		{
			return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		/// <summary>The number written in value, with '.' as the decimal point (throws
		/// FormatException when there is none).</summary>
		public static float parseFloat(string value)
		{
			return float.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
		}
	}

	public static class Extensions
	{
		public static int get_length(System.Array array)
		{
			return array.Length;
		}
	}
}
