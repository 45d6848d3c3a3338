using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	/// <summary>In-level saving, the pause menu, help and objectives (a new user in level 1).</summary>
	public class SaveTests
	{
		readonly ITestOutputHelper output;
		public SaveTests(ITestOutputHelper output) { this.output = output; }

		static void NewUser(System.Action<string> prepare = null, System.Action first = null, int scene = 1)
		{
			Play.Fresh(scene, dir =>
			{
				File.WriteAllLines(Path.Combine(dir, "Settings.k"), new[]
				{
					"PlayerName", "redbloodon", "0.5", "0.3", "1024", "768", "False", "3", "wasdControl", "True", "True", "True"
				});
				if (prepare != null) prepare(dir);
			});
			if (first != null) first();
			Play.Frames(5);
		}

		void NoErrors()
		{
			Play.NoErrors(output);
		}

		[Fact]
		public void PauseMenuItemsDoWhatTheySay()
		{
			NewUser();
			Play.Key(KeyCode.Escape);
			var pause = GameObject.Find("Technical/Main Camera/PauseMenu");
			Assert.Equal(0f, Time.timeScale);
			Assert.True(pause.transform.Find("quit").gameObject.activeInHierarchy);
			Assert.True(Play.Shows("Paused"));
			Play.Mouse("Technical/Main Camera/PauseMenu/resume");
			Assert.Equal(1f, Time.timeScale);
			Assert.False(pause.activeSelf);

			Play.Key(KeyCode.Escape);
			Play.Mouse("Technical/Main Camera/PauseMenu/load");
			Assert.True(Play.Shows("No saved games"));
			Play.Click("Back");
			Assert.Null(GameObject.Find("MainMenuLoad(Clone)"));
			Play.Mouse("Technical/Main Camera/PauseMenu/help");
			Assert.True(Play.Shows("Move with W, A, S, D"));
			Play.Click("close");
			Assert.Null(GameObject.Find("HelpMenu(Clone)"));
			Play.Mouse("Technical/Main Camera/PauseMenu/settings");
			Assert.NotNull(GameObject.Find("SettingsMenu(Clone)"));
			Play.Click(Host.Launcher.Localization.GetLangString(24));
			Assert.Null(GameObject.Find("SettingsMenu(Clone)"));
			Play.Mouse("Technical/Main Camera/PauseMenu/selectlevel");
			Assert.True(Play.Shows("Play") && Play.Shows("Back"));
			Play.Click("Back");
			Assert.False(Play.Shows("Play"));
			Play.Mouse("Technical/Main Camera/PauseMenu/quit");
			Assert.True(Engine.QuitRequested);
			Play.Key(KeyCode.Escape);
			Assert.Equal(1f, Time.timeScale);

			var before = Host.LevelScene.Player;
			Play.Key(KeyCode.Escape);
			Play.Mouse("Technical/Main Camera/PauseMenu/reload");
			Play.Frames(150);
			Assert.Equal(1, Application.loadedLevel);
			Assert.True(before == null && Host.LevelScene.Player != null);
			Assert.Equal(1f, Time.timeScale);
			Play.Key(KeyCode.Escape);
			Play.Mouse("Technical/Main Camera/PauseMenu/mainmenu");
			Play.Frames(150);
			Assert.Equal(0, Application.loadedLevel);
			NoErrors();
		}

		[Fact]
		public void ReloadInLevelTwoStartsItAgainWhileNoCheckpointIsNamed()
		{
			// Level 2 started straight away: InfoScene.k is there, still empty.
			NewUser(scene: 2);
			var before = Host.LevelScene.Player;
			Play.Key(KeyCode.Escape);
			Play.Mouse("Technical/Main Camera/PauseMenu/reload");
			Play.Frames(200);
			Assert.Equal(2, Application.loadedLevel);
			Assert.True(before == null && Host.LevelScene.Player != null);
			NoErrors();
		}

		[Fact]
		public void MenuAndPauseItemsLightUpWhilePointedAt()
		{
			Play.Fresh();
			Play.Frames(3);
			LightUp("Technical/menuItems");
			Play.Mouse("Technical/menuItems/mainmenu_continue");
			Play.Click("Normal");
			for (int i = 0; i < 300 && Application.loadedLevel != 1; i++) Play.Frames(1);
			Play.Key(KeyCode.Escape);
			LightUp("Technical/Main Camera/PauseMenu");
			NoErrors();
		}

		// Each shown item there (the play item is bare until a level is reached) takes the hover
		// colour while pointed at, and its idle colour again after; the host's print marks its row lit.
		static void LightUp(string menu)
		{
			foreach (Transform item in GameObject.Find(menu).transform)
			{
				if (!item.gameObject.activeSelf || !item.renderer) continue;
				Assert.Equal(Host.MenuScene.Idle, item.renderer.material.color);
				Play.Mouse(menu + "/" + item.name, "OnMouseEnter");
				Assert.Equal(Host.MenuScene.Hover, item.renderer.material.color);
				Assert.EndsWith(" (lit 1 0.8 0.2)", PrintedRow(item.name));
				Play.Mouse(menu + "/" + item.name, "OnMouseExit");
				Assert.Equal(Host.MenuScene.Idle, item.renderer.material.color);
				Assert.DoesNotContain("(lit", PrintedRow(item.name));
			}
		}

		static string PrintedRow(string item)
		{
			return HostTests.Printed().Split('\n').Single(row => row.StartsWith("  <" + item + ">"));
		}

		[Fact]
		public void HelpsShowOnceUntilTheirKeyOrTestWithTheStoresArrow()
		{
			NewUser();
			// The build pause's store help points at the store and stays until its key; the tower's
			// help shows once a tower is taken and stays until it stands; neither shows again.
			for (int i = 0; i < 600 && !Play.Shows("Time to build"); i++)
			{
				foreach (var mob in GameObject.FindGameObjectsWithTag("clown1")) mob.SendMessage("ApplyDamage", 100f);
				Play.Frames(1);
			}
			Assert.Contains(GUI.Drawn, r => r.image == Host.LevelScene.Msc.downArrowTex);
			Play.Frames(300);
			Assert.True(Play.Shows("Time to build"));
			Play.Key(KeyCode.Return, 40);
			Assert.False(Play.Shows("Time to build"));
			Play.Click("10", 100);
			Assert.True(Play.Shows("Click the ground to place the tower"));
			Play.Frames(300);
			Assert.True(Play.Shows("Click the ground to place the tower"));
			Input.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(5f, -6.6f, 5f)));
			Play.Key(KeyCode.Mouse0, 40);
			Assert.False(Play.Shows("Click the ground to place the tower"));
			Play.Click("10", 100);
			Assert.False(Play.Shows("Click the ground to place the tower"));

			// A help message shows while the player stands in its trigger.
			Host.LevelScene.Player.transform.position = Host.LevelScene.HelpTrigger.transform.position;
			Play.Frames(3);
			var block = GameObject.Find("GUI/HelpMessageBlock/BGBlock");
			Assert.Equal("Towers stand between waves", block.transform.Find("BGText").GetComponent<GUIText>().text);
			Play.Frames(200);
			Assert.False(block.activeSelf);

			// F2 opens the help screen over a frozen game; Esc closes it.
			Play.Key(KeyCode.F2, 6);
			Assert.True(Play.Shows("Close") && Time.timeScale == 0f);
			Play.Key(KeyCode.Escape);
			Assert.Null(GameObject.Find("HelpScreen(Clone)"));
			Assert.Equal(1f, Time.timeScale);
			NoErrors();
		}

		[Fact]
		public void AMessageShownOnAwakeIsInTheChosenLanguage()
		{
			NewUser(dir => File.WriteAllLines(Path.Combine(dir, "langconfig.langconf"), new[] { Path.Combine(Engine.DataPath, "localization", "Russian.langfile") }));
			var note = new GameObject("Note");
			note.active = false;
			var message = note.AddComponent<Message>();
			message.onAwake = message.TypeBGHelp = true;
			message.Text = "Towers stand between waves";
			message.RusText = "Башни ставят между волнами";
			note.active = true;
			Play.Frames(2);
			Assert.Equal(message.RusText, GameObject.Find("GUI/HelpMessageBlock/BGBlock/BGText").GetComponent<GUIText>().text);
			NoErrors();
		}

		[Fact]
		public void AHintRaisedInTheFirstSecondKeepsToItsExitTest()
		{
			NewUser();
			var msc = Host.LevelScene.Msc;
			msc.StartCoroutine(msc.ShowHelp(105));
			Play.Frames(2);
			// Exit test 6 (a tower affordable, or the wave changed) holds while neither has come.
			var conditions = Play.Get<HelpConditions>(Engine.AllObjects.Single(g => g.name == "EventHelp105(Clone)"));
			Assert.False(conditions.GetExitCondition(6));
			NoErrors();
		}

		[Fact]
		public void ObjectiveShowsUntilTheNextWaveClearsItThenNewMobNote()
		{
			NewUser();
			Play.Frames(100);
			Assert.NotNull(GameObject.Find("CurrentObjective"));
			Assert.True(Play.Shows("Objective: kill all the enemies"));
			// In the build pause the objective asks for towers instead.
			KillFirstWaveUntilTheBuildPause();
			Play.Frames(50);
			Assert.True(Play.Shows("Place towers before the next wave"));
			Assert.False(Play.Shows("Objective: kill all the enemies"));
			ClearFirstWave();
			Assert.Null(GameObject.Find("CurrentObjective"));
			Assert.False(Play.Shows("Objective: kill all the enemies"));
			// The second wave's new-mob note, a picture with its OK button over it, sized on the screen,
			// opens the HUD's message on OK.
			var picture = GUI.Drawn.Single(r => r.image != null && r.image.name == "newMob").rect;
			Assert.True(picture.width > 0f && picture.height > 0f && picture.x > 0f);
			Assert.Equal(picture, GUI.Drawn.Single(r => r.text == "OK").rect);
			Play.Click("OK", 20);
			Assert.True(Play.Shows("A new enemy joins this wave"));
			Play.Frames(300);
			Assert.False(Play.Shows("A new enemy joins this wave"));
			NoErrors();
		}

		[Fact]
		public void AnEmptySaveLeftToLoadStartsTheLevelAfresh()
		{
			// The game makes an empty save.k, and a save outside the main game leaves the load flag set.
			NewUser(dir => { Directory.CreateDirectory(Path.Combine(dir, "SD")); File.WriteAllText(Path.Combine(dir, "SD", "save.k"), ""); },
				() => Host.Launcher.Gptc.load = true);
			Assert.True(Play.Shows("Wave 1 / 2"));
			NoErrors();
		}

		[Fact]
		public void SavesAtExitAndLevelStartAndLoadsBack()
		{
			NewUser();
			var gptc = Host.Launcher.Gptc;
			gptc.difficulity = Difficulity.Hard;
			var player = Host.LevelScene.Player;
			player.GetComponent<PlayerScript>().storeScore = 7;
			Host.LevelScene.BigStoreGO.GetComponent<BigStore>().storeButtonsList[0].button[0].state = BSItemState.Lisensed;
			ClearFirstWave();
			// The exit opens from its zone; walking in saves for scene 2 and goes there.
			player.transform.position = new Vector3(0f, -5.6f, -20f);
			Play.Frames(5);
			player.transform.position = new Vector3(0f, -5.6f, -40f);
			Play.Frames(5);
			string sd = Path.Combine(Play.SaveDir, "SD");
			Assert.Equal("2", File.ReadAllLines(Path.Combine(sd, "gptcFile.k"))[0]);
			Assert.Equal("2 2", File.ReadAllLines(Path.Combine(sd, "NextScene.k"))[0]);
			for (int i = 0; i < 400 && Application.loadedLevel != 2; i++) Play.Key(KeyCode.Escape, 1);
			Assert.Equal(2, Application.loadedLevel);
			// Scene 2 starts from that save and saves again at its first state (the player
			// has meanwhile built a tower and earned souls).
			Play.Frames(10);
			player = Host.LevelScene.Player;
			player.GetComponent<PlayerScript>().score = 55;
			var tower = (GameObject)Object.Instantiate(Host.LevelScene.TowerPrefab, new Vector3(5f, -6f, 5f), Quaternion.identity);
			Object.Destroy(tower.GetComponent<PlaceTowerChecker>());
			tower.GetComponent<TowerLifeControl>().SetHP(30f, true);
			Play.Frames(100);
			var save = File.ReadAllLines(Path.Combine(sd, "save.k"));
			Assert.Equal(new[] { "2 2", "0", "55" }, save.Take(3));
			foreach (var section in new[] { "weapons", "perks", "towers", "environment", "lights", "Diff", "SecondLife", "StoreScore", "StoreItems", "GoalsData", "TargetCoins", "InstedCoins" })
				Assert.Contains(section, save);
			Assert.Equal("Hard", save[System.Array.IndexOf(save, "Diff") + 1]);
			Assert.StartsWith("0 0 30 5 ", save[System.Array.IndexOf(save, "towers") + 1]);
			var info = File.ReadAllLines(Path.Combine(sd, "info.k"));
			Assert.Equal(2, info.Length);
			Assert.Equal(save, File.ReadAllLines(Path.Combine(sd, info[0] + ".k")));
			Assert.Equal(new[] { "null", info[0] }, File.ReadAllLines(Path.Combine(sd, "InfoScene.k")));

			// The pause menu's reload starts the level again from that checkpoint.
			gptc.difficulity = Difficulity.Easy;
			Object.Destroy(tower);
			Play.Key(KeyCode.Escape);
			Play.Mouse("Technical/Main Camera/PauseMenu/reload");
			Play.Frames(200);
			Assert.Equal(2, Application.loadedLevel);
			var ps = Host.LevelScene.Player.GetComponent<PlayerScript>();
			var inv = Host.LevelScene.Player.GetComponent<InventoryScript>();
			Assert.Equal(Difficulity.Hard, gptc.difficulity);
			Assert.Equal(55, ps.score);
			Assert.Equal(7, ps.storeScore);
			Assert.Equal(1f, ps.goalsData[ps.goalDeathCountInd]);
			Assert.Equal("Rifle(Clone)", inv.ActiveGun.name);
			Assert.Equal(30, inv.ActiveGun.GetComponent<WeaponScript>().bulletsInClip);
			Assert.Equal(60, inv.Ammo[1]);
			Assert.Equal(BSItemState.Lisensed, Host.LevelScene.BigStoreGO.GetComponent<BigStore>().storeButtonsList[0].button[0].state);
			var towers = GameObject.FindGameObjectsWithTag("Tower").Where(t => t.GetComponent<TowerScript>()).ToArray();
			Assert.Single(towers);
			Assert.Equal(30f, towers[0].GetComponent<TowerLifeControl>().hitPoints);

			// The pause menu's load window lists the checkpoints and starts the chosen one.
			Play.Key(KeyCode.Escape);
			Play.Mouse("Technical/Main Camera/PauseMenu/load");
			Assert.True(Play.Shows("Saved games"));
			Play.Click("Hard");
			Play.Click("Yes", 200);
			Assert.Equal(2, Application.loadedLevel);
			Assert.Equal(55, Host.LevelScene.Player.GetComponent<PlayerScript>().score);
			// Selecting level 1 starts it with what the player carries (store score, guns).
			Play.Key(KeyCode.Escape);
			Play.Mouse("Technical/Main Camera/PauseMenu/selectlevel");
			Play.Click("Play", 200);
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal(7, Host.LevelScene.Player.GetComponent<PlayerScript>().storeScore);
			NoErrors();
		}

		// Kills the first wave's mobs as they come, until the build pause's Ready button shows.
		static void KillFirstWaveUntilTheBuildPause()
		{
			for (int i = 0; i < 600 && !Play.Shows("Ready"); i++)
			{
				foreach (var mob in GameObject.FindGameObjectsWithTag("clown1")) mob.SendMessage("ApplyDamage", 100f);
				Play.Frames(1);
			}
		}

		// Kills the first wave, waits out the build pause's start and presses E.
		static void ClearFirstWave()
		{
			KillFirstWaveUntilTheBuildPause();
			Play.Frames(150);
			Play.Key(KeyCode.E, 100);
		}
	}
}
