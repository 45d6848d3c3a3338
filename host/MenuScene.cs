using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	/// <summary>Scene 0, the main menu.</summary>
	public static class MenuScene
	{
		public static void Build()
		{
			Engine.BeginScene();
			Engine.EndScene();
		}
	}
}
