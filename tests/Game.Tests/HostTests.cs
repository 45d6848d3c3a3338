/*
 * Drives the game through the host's typed commands, as a user at its prompt would. Each test
 * starts a game with Play.Fresh, feeds commands to Host.Program.Command and checks either what
 * Host.Program.Print wrote or the game state the commands changed. Do and Printed both go through
 * Capture, which sends Console.Out to a buffer for one action. Until repeats "run" until a
 * condition holds. NewGame chains the menu commands with Until to reach level 1.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using L = Host.LevelScene;

namespace Game.Tests
{
	/// <summary>The start's typed commands and its print: what a user of the host sees and gives.</summary>
	public class HostTests
	{
		/// <summary>Types the commands, as at the host's prompt, and returns what they printed.</summary>
		static string Do(params string[] commands)
		{
			// Each command must be accepted, or the test fails at that command. The output of all
			// the commands comes back as one string.
			return Capture(() => { foreach (var c in commands) Assert.True(Host.Program.Command(c)); });
		}

		/// <summary>The host's whole print of the screen.</summary>
		internal static string Printed()
		{
			return Capture(() => Host.Program.Print(true));
		}

		static string Capture(Action action)
		{
			var writer = new StringWriter();
			var console = Console.Out;
			Console.SetOut(writer);
			// Restoring the console in finally means a failing assertion inside the action cannot
			// leave Console.Out redirected for later tests.
			try { action(); }
			finally { Console.SetOut(console); }
			return writer.ToString();
		}

		static void Until(Func<bool> done)
		{
			// Gives up after 300 "run" commands, and the assert then turns the timeout into a
			// failure instead of a silent return.
			for (int i = 0; i < 300 && !done(); i++) Do("run");
			Assert.True(done());
		}

		/// <summary>A new game from the menu, at level 1.</summary>
		static void NewGame()
		{
			Do("run 2", "mouse mainmenu_continue", "click Normal");
			Until(() => Application.loadedLevel == 1);
			Do("run 5");
		}

		[Fact]
		public void PrintShowsTheVersionTheLogosFadeAndNoBlackBackgroundAfterALevel()
		{
			Play.Fresh();
			Assert.Contains("(VersionInfo) v1.0", Printed());
			var alphas = new System.Collections.Generic.List<float>();
			for (int i = 0; i < 20; i++)
			{
				Do("run");
				// Only samples where the logo is printed add an alpha, so frames without the logo
				// are skipped.
				var m = Regex.Match(Printed(), @"\(Logos\) logo1 alpha ([\d.]+)");
				if (m.Success) alphas.Add(float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture));
			}
			int top = alphas.IndexOf(alphas.Max());
			// The peak must come after the first sample and the last sample must be lower than the
			// peak, so the logo faded in and then out. For example, 0.1 0.5 0.9 0.4 has its peak
			// at index 2 and ends at 0.4, so it passes.
			Assert.True(top > 0 && alphas.Last() < alphas[top], string.Join(" ", alphas));

			NewGame();
			Do("wait 1", "key Escape", "mouse mainmenu");
			Until(() => Application.loadedLevel == 0);
			Do("run 2");
			string screen = Printed();
			Assert.Contains("(VersionInfo) v1.0", screen);
			Assert.DoesNotContain("blackBG", screen);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void PointAimsWhereThePointerIs()
		{
			Play.Fresh(1);
			Do("run 5", "point 100 100");
			var left = GameObject.FindWithTag("GunAim").transform.position;
			Do("point 900 100");
			Assert.True(GameObject.FindWithTag("GunAim").transform.position.x > left.x + 1f);
		}

		[Fact]
		public void SliderMovesTheVolumesThatApplyKeeps()
		{
			Play.Fresh();
			Do("run 2", "mouse mainmenu_Settings", "click Sound");
			// Slider positions in GUI.Drawn, in draw order; the "slider" command addresses a
			// slider by that index.
			var sliders = GUI.Drawn.Select((r, i) => (r, i)).Where(x => x.r.kind == "Slider").Select(x => x.i).ToList();
			Assert.Contains("[Slider #" + sliders[1] + "]", Printed());
			// An empty string means none of the three commands printed anything.
			Assert.Equal("", Do("slider " + sliders[0] + " 0.8", "slider " + sliders[1] + " 0.6", "click Apply"));
			var settings = File.ReadAllLines(Path.Combine(Play.SaveDir, "Settings.k"));
			// The first slider's value lands on line index 3 of Settings.k and the second slider's
			// value on index 2.
			Assert.Equal("0.8", settings[3]);
			Assert.Equal("0.6", settings[2]);
		}

		[Fact]
		public void MouseTheNthOfANameClicksThatPerkButton()
		{
			Play.Fresh(1);
			Do("run 5");
			// The store score is set before Q opens the store, so the click below can raise the
			// perk level.
			Play.Ps.storeScore = 1000;
			Do("key Q");
			// The fourth clone that has a collider, taken with ElementAt(3), is paired with "#4",
			// so the command's count starts at 1.
			var fourth = Engine.AllObjects.Where(g => g.name == "plane_z(Clone)" && g.collider).ElementAt(3);
			var button = Play.Get<PowerUpButton>(fourth);
			var item = ((Item[])Play.Get<PowerUpStore>(L.PerksStoreGO).Rows[button.row])[button.number];
			Assert.Equal(0, item.level);
			Assert.Equal("", Do("mouse plane_z(Clone)#4"));
			Assert.Equal(1, item.level);
		}

		[Fact]
		public void PrintShowsTheMusicAWaveChangesTo()
		{
			Play.Fresh();
			NewGame();
			Assert.Contains("-- music: calm", Printed());
			Do("wait 6", "type armageddon");
			Until(() => Play.Get<TowerStore>(L.TowerStoreGO).storeEnabled);
			// E starts the next wave; the battle music is checked after 60 more runs.
			Do("wait 1", "key E", "run 60");
			Assert.Contains("-- music: battle", Printed());
		}
	}
}
