// Stand-in for Boo's runtime (Boo.Lang), as compiled UnityScript uses it; written from the game's calls.
using System;

namespace Boo.Lang
{
	/// <summary>A value that can be called like a function (UnityScript's function references).</summary>
	public interface ICallable
	{
		object Call(object[] args);
	}
}
