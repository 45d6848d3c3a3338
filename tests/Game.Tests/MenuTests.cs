/*
 * Drives the main menu of scene 0 the way a player would. Each test boots a fresh save folder
 * through Play.Fresh, sometimes seeding files into SD first. It then points at menu objects or
 * clicks OnGUI controls, and checks which scene loads, the flags left on the GPTypeController, and
 * the files written. Controls are found in GUI.Drawn, the controls drawn in the last frame, so
 * every click is followed by frames that let the next draw happen. Scene changes are followed
 * through the Splash scene, where ViaSplash checks errors before waiting for the target level.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The main menu's jobs (issue 10), played through scene 0.</summary>
	public class MenuTests
	{
		/// <summary>
		/// Parent path of the menu items; tests append an item's name to find it.
		/// </summary>
		const string Items = "Technical/menuItems/";

		/// <summary>
		/// The tests read this after a scene change to see what the menu chose (difficulty, load
		/// flag, gameplay type), so those values must survive the Splash scene.
		/// </summary>
		static GPTypeController Gptc { get { return Host.Launcher.Gptc; } }
		/// <summary>
		/// GameObject.Find returns null for a missing or inactive object, so a wrong path fails
		/// here with a null reference rather than an assertion.
		/// </summary>
		static T Get<T>(string path) where T : Component { return (T)GameObject.Find(path).GetComponent(typeof(T)); }
		static string Sd(string file) { return Path.Combine(Play.SaveDir, "SD", file); }
		/// <summary>
		/// Settings.k holds one value per line. The tests rely on these positions: 1 is the blood
		/// option, 2 the music volume, 3 the listener volume and 9 the bloom toggle.
		/// </summary>
		static string[] Settings() { return File.ReadAllLines(Path.Combine(Play.SaveDir, "Settings.k")); }

		/// <summary>
		/// The SD folder is created first because File.WriteAllLines does not create directories;
		/// each string becomes one line.
		/// </summary>
		static void Write(string dir, string file, params string[] lines)
		{
			Directory.CreateDirectory(Path.Combine(dir, "SD"));
			File.WriteAllLines(Path.Combine(dir, "SD", file), lines);
		}

		// Clicks the n-th drawn control of that kind whose text or tooltip is text (for arrows and toggles).
		static void ClickNth(string kind, string text, int n)
		{
			// Each control keeps its position in GUI.Drawn, because ClickAt takes that index. An
			// empty text matches unlabeled arrows and toggles, and hits[n] throws if fewer than
			// n+1 controls match.
			var hits = GUI.Drawn.Select((r, i) => (r, i)).Where(x => x.r.kind == kind && (x.r.text == text || x.r.tooltip == text)).ToList();
			GUI.ClickAt(hits[n].i);
			Play.Frames(2);
		}

		static int SliderIndex(int n)
		{
			// Sliders are counted in draw order; ElementAt throws if fewer than n+1 are drawn.
			return GUI.Drawn.Select((r, i) => (r, i)).Where(x => x.r.kind == "Slider").ElementAt(n).i;
		}

		// The menu's part ends at the Splash scene (3): checks its errors there, then runs frames
		// until the level is loaded (the level's restore is its own job).
		static void ViaSplash(int level)
		{
			UntilLevel(3);
			Assert.Empty(Engine.Errors);
			UntilLevel(level);
		}

		static void UntilLevel(int level)
		{
			// Runs at most 200 frames and stops as soon as the level matches; on a timeout the
			// next assert reports the level that was reached.
			for (int i = 0; i < 200 && Application.loadedLevel != level; i++) Play.Frames(1);
			Assert.Equal(level, Application.loadedLevel);
		}

		[Fact]
		public void LogosFadeInTurnAndEscSkipsToTheMenu()
		{
			Play.Fresh();
			Play.Frames(3);
			var logo = GameObject.Find("Logos").guiTexture;
			Assert.Equal("logo1", logo.texture.name);
			Assert.True(logo.color.a > 0);
			// blackBG starts at the scene root and, like Logos, is gone once the logos have run
			// out.
			Assert.Null(GameObject.Find("blackBG").transform.parent);
			// Esc replaces the first logo with the second within the two frames Key runs, without
			// waiting for the fade.
			Play.Key(KeyCode.Escape);
			Assert.Equal("logo2", logo.texture.name);
			Play.Frames(100);
			Assert.Null(GameObject.Find("Logos"));
			Assert.Null(GameObject.Find("blackBG"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void NewGameAsksDifficultyThenSplashLoadsSceneOne()
		{
			Play.Fresh();
			Play.Frames(2);
			// With no save files, the continue item is labelled New game and asks for a
			// difficulty.
			Assert.Equal("New game", Get<TextMesh>(Items + "mainmenu_continue").text);
			Play.Mouse(Items + "mainmenu_continue");
			Assert.True(Play.Shows("Choose the difficulty"));
			Play.Click("Hard");
			ViaSplash(1);
			Assert.Equal(Difficulity.Hard, Gptc.difficulity);
			// A new game leaves the load flag off, so scene 1 starts without restoring a save.
			Assert.False(Gptc.load);
		}

		[Fact]
		public void ContinueLoadsTheSceneSaveNames()
		{
			// With save.k present, the item reads Continue, skips the difficulty prompt and sets
			// the load flag; the test expects save.k's first line "2 2" to lead to scene 2.
			Play.Fresh(0, dir => { Write(dir, "InfoScene.k", "S1"); Write(dir, "save.k", "2 2", "0"); });
			Play.Frames(2);
			Assert.Equal("Continue", Get<TextMesh>(Items + "mainmenu_continue").text);
			Play.Mouse(Items + "mainmenu_continue");
			Assert.False(Play.Shows("Choose the difficulty"));
			ViaSplash(2);
			Assert.True(Gptc.load);
			Assert.Equal(GPType.Main, Gptc.GameplayType);
		}

		[Fact]
		public void PlayWindowLocksLevelsAndModesUntilOpened()
		{
			Play.Fresh(0, dir => Write(dir, "InfoScene.k", "S1"));
			Play.Frames(2);
			var play = Get<MainMenuPlay>(Items + "mainmenu_play");
			// With only S1 in InfoScene.k, level 1's mode 2 is not supported yet.
			Assert.False(play.Levels[1].SupportGPType.supporting[2]);
			Play.Mouse(Items + "mainmenu_play");
			Assert.True(Play.Shows("Choose a level"));
			// The second unlabeled button selects level index 1, which is still closed: its
			// closedScene image is drawn and Play neither loads a scene nor asks for a difficulty.
			ClickNth("Button", "", 1);
			Assert.Equal(1, play.selectedLevelIndex);
			Assert.Contains(GUI.Drawn, r => r.image != null && r.image.name == "closedScene");
			Play.Click("Play");
			Assert.Equal(0, Application.loadedLevel);
			Assert.False(Play.Shows("Choose the difficulty"));

			// Second boot: an "opened" line in InfoScene.k plus an S2.k checkpoint make the same
			// level playable, with modes 2 and 3 supported.
			Play.Fresh(0, dir =>
			{
				Write(dir, "InfoScene.k", "S1", "S2", "opened");
				Write(dir, "save.k", "1 1");
				Write(dir, "S2.k", "2 2", "0");
			});
			Play.Frames(2);
			play = Get<MainMenuPlay>(Items + "mainmenu_play");
			Assert.True(play.Levels[1].SupportGPType.supporting[2] && play.Levels[1].SupportGPType.supporting[3]);
			Play.Mouse(Items + "mainmenu_play");
			ClickNth("Button", "", 1);
			Play.Click("Play");
			Play.Click("Normal");
			// save.k held "1 1" before; its first line now matches S2.k's, so choosing the level
			// copied its checkpoint into save.k before loading.
			Assert.Equal("2 2", File.ReadAllLines(Sd("save.k"))[0]);
			ViaSplash(2);
			Assert.True(Gptc.load && Gptc.playMenuLoadMode);
			Assert.Equal(Difficulity.Normal, Gptc.difficulity);
		}

		[Fact]
		public void OpenedModesAreChosenInThePlayWindowAndSurvivalKeepsItsScore()
		{
			Play.Fresh(0, dir => Write(dir, "InfoScene.k", "S1", "opened"));
			Play.Frames(2);
			Play.Mouse(Items + "mainmenu_play");
			// With "opened" in InfoScene.k, the play window draws a three-mode toolbar in this
			// order.
			Assert.Equal(new[] { "Main", "Survival", "Rush" }, GUI.Drawn.Where(r => r.kind == "Toolbar").Select(r => r.text));
			Play.Click("Survival");
			Play.Click("Play");
			ViaSplash(1);
			Assert.Equal(GPType.Survival, Gptc.GameplayType);
			Play.Frames(5);
			Play.Ps.AddScore(77);
			Play.Ps.ApplyDamage(1000f);
			// Waits up to 1500 frames for the death screen's Main menu button after the lethal
			// damage.
			for (int i = 0; i < 1500 && !Play.Shows("Main menu"); i++) Play.Frames(1);
			Play.Click("Main menu");
			UntilLevel(0);
			// scData.k is read from Engine.DataPath, the scratch copy Play.Fresh restores for each
			// test.
			var scores = File.ReadAllLines(Path.Combine(Engine.DataPath, "scData.k")).ToList();
			// Each table starts with a header line, then a name line, then the score, so the score
			// sits two lines after "#Survival".
			Assert.Equal("77", scores[scores.IndexOf("#Survival") + 2]);
		}

		[Fact]
		public void RushLoadsTheLastLevelInRushMode()
		{
			Play.Fresh();
			Play.Frames(2);
			Play.Mouse(Items + "rush");
			// The rush item goes straight to scene 2 in Rush mode with Normal difficulty and no
			// load, without asking for a difficulty.
			ViaSplash(2);
			Assert.Equal(GPType.Rush, Gptc.GameplayType);
			Assert.Equal(Difficulity.Normal, Gptc.difficulity);
			Assert.False(Gptc.load);
		}

		[Fact]
		public void LoadListsCheckpointsAndLoadsTheChosenOne()
		{
			Play.Fresh(0, dir =>
			{
				Write(dir, "InfoScene.k", "S1");
				// info.k lists the checkpoint names; S5.k is the checkpoint file the load window
				// reads for its entry.
				Write(dir, "info.k", "S5");
				Write(dir, "S5.k", "2 2", "1", "Diff", "Hard");
			});
			Play.Frames(2);
			Play.Mouse(Items + "load");
			Assert.True(Play.Shows("Saved games :"));
			Assert.True(Play.Shows("60 %"));
			// The checkpoint entry is clicked through its difficulty text, which comes from the
			// Diff section of S5.k.
			Play.Click("Hard");
			Assert.True(Play.Shows("Yes"));
			Play.Click("Yes");
			// Confirming with Yes copies the chosen checkpoint into save.k line for line, then
			// loads with the load flag set.
			Assert.Equal(File.ReadAllLines(Sd("S5.k")), File.ReadAllLines(Sd("save.k")));
			ViaSplash(2);
			Assert.True(Gptc.load);
		}

		[Fact]
		public void SettingsApplyRewritesTheFileAndCancelKeepsIt()
		{
			Play.Fresh();
			Play.Frames(2);
			Assert.Equal(new[] { "PlayerName", "redbloodon", "0.5", "0.3", "1280", "720", "True", "1", "wasdControl", "False", "False", "True" }, Settings());
			var bloom = (Behaviour)GameObject.Find("Technical/Main Camera").GetComponent("BloomAndLensFlares");
			Assert.False(bloom.enabled);

			Play.Mouse(Items + "mainmenu_Settings");
			Play.Click("Video");
			// The Video page's second toggle is bloom; Cancel leaves the file unchanged and closes
			// the window.
			ClickNth("Toggle", "", 1);
			Play.Click("Cancel");
			Assert.Equal("False", Settings()[9]);
			Assert.False(Play.Shows("Apply"));

			Play.Mouse(Items + "mainmenu_Settings");
			// The first toggle on the opening page switches blood. Both changes reach the file and
			// the camera's bloom only when Apply is pressed.
			ClickNth("Toggle", "", 0);
			Play.Click("Video");
			ClickNth("Toggle", "", 1);
			Play.Click("Apply");
			Assert.Equal("redbloodoff", Settings()[1]);
			Assert.Equal("True", Settings()[9]);
			Assert.True(bloom.enabled);
			Assert.False(Play.Shows("Apply"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void VolumeSlidersChangeSoundNowAndOnTheNextStart()
		{
			Play.Fresh();
			Play.Frames(2);
			var music = (AudioSource)GameObject.Find("AudioManager").GetComponent(typeof(AudioSource));
			Assert.True(music.isPlaying && music.clip.name.StartsWith("menu"), "the menu's music plays");
			Play.Mouse(Items + "mainmenu_Settings");
			Play.Click("Sound");
			// Each slider takes effect one frame after it moves: slider 0 sets
			// AudioListener.volume and slider 1 sets the music source's volume.
			GUI.SetSliderValueAt(SliderIndex(0), 0.8f);
			Play.Frames(1);
			GUI.SetSliderValueAt(SliderIndex(1), 0.6f);
			Play.Frames(1);
			Assert.Equal(0.8f, AudioListener.volume);
			Assert.Equal(0.6f, music.volume);
			// Unlike the bloom toggle, the volumes are in the file even after Cancel.
			Play.Click("Cancel");
			Assert.Equal("0.6", Settings()[2]);
			Assert.Equal("0.8", Settings()[3]);

			// Boot without a scene argument does not wipe the save folder, so the saved listener
			// volume is read back on start.
			Host.Launcher.Boot();
			Play.Frames(2);
			Assert.Equal(0.8f, AudioListener.volume);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void LanguageSwitchRelabelsTheMenu()
		{
			Play.Fresh();
			Play.Frames(2);
			Assert.Equal("Settings", Get<TextMesh>(Items + "mainmenu_Settings").text);
			Play.Mouse(Items + "mainmenu_Settings");
			Assert.True(Play.Shows("English"));
			// The second control with the ButtonOn tooltip steps the language to the next one.
			ClickNth("Button", "ButtonOn", 1);
			Assert.True(Play.Shows("Русский"));
			Play.Click("Apply");
			// langconfig.langconf's first line holds the chosen language file's path; after two
			// frames the menu's labels are reloaded from it.
			Assert.EndsWith("Russian.langfile", File.ReadAllLines(Path.Combine(Play.SaveDir, "langconfig.langconf"))[0]);
			Play.Frames(2);
			Assert.Equal("Новая игра", Get<TextMesh>(Items + "mainmenu_continue").text);
			Assert.Equal("Настройки", Get<TextMesh>(Items + "mainmenu_Settings").text);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void HallOfFameShowsDefaultScoresAndDemoOpensTheBuyPage()
		{
			Play.Fresh();
			Play.Frames(2);
			Play.Mouse(Items + "mainmenu_Scores");
			// The hall of fame as shipped opens with the Main table's default entry: name noname,
			// score 0.
			Assert.Equal(new[] { "#Main", "noname", "0" }, File.ReadAllLines(Path.Combine(Engine.DataPath, "scData.k")).Take(3));
			Assert.True(Play.Shows("Hall of fame: "));
			Assert.True(Play.Shows("noname"));
			Play.Key(KeyCode.Escape);
			Assert.False(Play.Shows("noname"));

			// In demo mode the Scores item opens the buy page instead of drawing the table.
			Gptc.demoMode = true;
			Play.Mouse(Items + "mainmenu_Scores");
			Assert.Equal("http://localhost/buy", Engine.LastOpenedURL);
			Assert.False(Play.Shows("noname"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void CreditsScrollAndShowByThemselvesAfterTheEnd()
		{
			Play.Fresh();
			Play.Frames(2);
			Play.Mouse(Items + "credits");
			Assert.True(Play.Shows("Made by") && Play.Shows("The game's programmers"));
			var credits = Get<MainMenuCredits>(Items + "credits");
			// The credits scroll upward, so scrollingY decreases from frame to frame.
			float y = credits.scrollingY;
			Play.Frames(5);
			Assert.True(credits.scrollingY < y);
			Play.Key(KeyCode.Escape);
			Assert.False(Play.Shows("Made by"));

			// With showCredits set, loading scene 0 opens the credits by themselves; Esc clears
			// the flag so the next load does not show them again.
			Gptc.showCredits = true;
			Application.LoadLevel(0);
			Play.Frames(3);
			Assert.True(Play.Shows("Made by"));
			Play.Key(KeyCode.Escape);
			Assert.False(Gptc.showCredits);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void QuitQuitsOrShowsTheBuyPrompt()
		{
			Play.Fresh();
			Play.Frames(2);
			Play.Mouse(Items + "quit");
			Assert.True(Engine.QuitRequested);
			Assert.Null(Get<Crosshair>("XHair").crosshairTexture);

			// The buy prompt: OK opens the page and quits; Back only quits.
			foreach (var button in new[] { "OK", "Back" })
			{
				Play.Fresh();
				Play.Frames(2);
				// Setting objectOnQuit to the host's BuyGame object makes quit show the buy prompt
				// instead of quitting at once.
				Get<mainMenu>(Items + "quit").objectOnQuit = Host.MenuScene.BuyGame;
				Play.Mouse(Items + "quit");
				Assert.False(Engine.QuitRequested);
				Assert.True(Play.Shows("The full game has every level"));
				Play.Click(button);
				// The Back pass expects no URL, which relies on Play.Fresh clearing the URL opened
				// during the OK pass.
				Assert.Equal(button == "OK" ? "http://localhost/buy" : null, Engine.LastOpenedURL);
				Assert.True(Engine.QuitRequested);
				Assert.Empty(Engine.Errors);
			}
		}

		[Fact]
		public void VersionLabelAndCameraSwayWithTheMouse()
		{
			Play.Fresh();
			Play.Frames(2);
			var label = Get<GUIText>("VersionInfo");
			Assert.Equal("v1.0", label.text);
			Assert.Equal(new Vector3(0.9f, 0.05f, 0), label.transform.position);
			var cam = GameObject.Find("Technical/Main Camera").transform;
			Vector3 start = cam.position;
			// Five pointer moves, each 10 pixels further right from (500, 300), go through the
			// host's command line; the camera moves in response without frames being run.
			for (int i = 0; i < 5; i++) Host.Program.Command("point " + (500 + 10 * i) + " 300");
			Vector3 swayed = cam.position;
			Assert.NotEqual(start, swayed);
			Play.Frames(5);
			// With the pointer still, five frames bring the camera back toward where it started.
			Assert.True(Vector3.Distance(cam.position, start) < Vector3.Distance(swayed, start));
			Assert.Empty(Engine.Errors);
		}
	}
}
