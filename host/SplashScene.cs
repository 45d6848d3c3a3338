using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	/// <summary>The "Splash" scene: the loading screen that loads gptc.targetLoadScene after a pause.</summary>
	public static class SplashScene
	{
		public static void Build()
		{
			Engine.BeginScene();
			Add<SplashScreen>(Obj("Splash"), s =>
			{
				s.GPTC = Launcher.Gptc;
				s.secondsBeforeLoading = 0.5f;
			});
			Engine.EndScene();
		}
	}
}
