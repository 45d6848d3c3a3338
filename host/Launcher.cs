using System;
using System.IO;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Does the engine's part at start: makes the assets every scene refers to (the one shared
	/// GPTypeController and Localization), answers the game's level loads by building that scene,
	/// and loads scene 0.
	/// </summary>
	public static class Launcher
	{
		/// <summary>The shared GPTypeController prefab: it carries the game's state across loads.</summary>
		public static GameObject GPTC;
		/// <summary>The shared Localization prefab that every menu and level refers to.</summary>
		public static GameObject Loc;

		public static GPTypeController Gptc { get { return (GPTypeController)GPTC.GetComponent(typeof(GPTypeController)); } }
		public static Localization Localization { get { return (Localization)Loc.GetComponent(typeof(Localization)); } }

		/// <summary>Starts the game afresh: empty engine, shared assets, scene 0.</summary>
		public static void Boot(int firstScene = 0)
		{
			Engine.Reset();
			// The game keeps its saves in the user's documents folder; where .NET knows none, that is HOME.
			if (Environment.GetFolderPath(Environment.SpecialFolder.Personal) == string.Empty)
				Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Environment.GetEnvironmentVariable("HOME"));
			MainSettingsController.saveFolderName = string.Empty;
			GPTC = SceneKit.Prefab("GPTypeController", go => SceneKit.Add<GPTypeController>(go, g =>
			{
				// The asset keeps Normal until the menu sets a difficulty (a level started directly plays it).
				g.difficulity = Difficulity.Normal;
				// Easy: slower mobs, a sturdier, faster, harder-hitting player; Hard the other way.
				// The mobs' top speed is an inspector value (no default): here the mob's own speed passes.
				g.difficulitySettings = new[]
				{
					new DifficulitySettings { difficulity = Difficulity.Easy, mobSpeedCoeff = 0.75f, mobMaxSpeedCoef = 10f, playerHPCoeff = 1.5f, playerSpeedCoeff = 1.2f, playerDamageCoeff = 1.5f, towersHPCoeff = 1.5f },
					new DifficulitySettings { difficulity = Difficulity.Normal, mobMaxSpeedCoef = 10f, towersHPCoeff = 1f },
					new DifficulitySettings { difficulity = Difficulity.Hard, mobSpeedCoeff = 1.25f, mobMaxSpeedCoef = 10f, playerHPCoeff = 0.75f, playerSpeedCoeff = 0.9f, playerDamageCoeff = 0.75f, towersHPCoeff = 0.75f },
				};
			}));
			Loc = SceneKit.Prefab("Localization", go => SceneKit.Add<Localization>(go));
			Engine.SceneLoader = Load;
			Engine.LoadScene(firstScene, firstScene == 0 ? "MainMenu" : "Level" + firstScene);
		}

		/// <summary>Builds the scene the game asked for: "Splash" by name, 0 the menu, 1 and 2 the levels.</summary>
		public static void Load(int index, string name)
		{
			if (name == "Splash")
			{
				Engine.SetLoadedLevel(3, "Splash");
				SplashScene.Build();
				return;
			}
			if (index < 0) throw new ArgumentException("no scene named " + name);
			if (index == 0)
			{
				Engine.SetLoadedLevel(0, "MainMenu");
				MenuScene.Build();
			}
			else
			{
				Engine.SetLoadedLevel(index, "Level" + index);
				LevelScene.Build(index);
			}
		}
	}
}
