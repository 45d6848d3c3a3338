using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	/// <summary>The levels, scenes 1 and 2, from one builder.</summary>
	public static class LevelScene
	{
		public static void Build(int index)
		{
			Engine.BeginScene();
			Engine.EndScene();
		}
	}
}
