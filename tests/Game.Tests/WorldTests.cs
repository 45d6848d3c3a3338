/*
 * Tests each boot a game scene through the Play host with a fresh save directory, run frames,
 * drive keys, mouse and typed text, then check the screen, the loaded level, the music and the
 * files under the save directory. Boot always writes a Settings.k first, and lets a test add more
 * files before the scene starts. Until, Walk, Type and ToLastWave step the game forward between
 * checks. The balance-editor test sets the static LevelScene.BalanceEdit before booting and resets
 * it afterwards.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Host;

namespace Game.Tests
{
	/// <summary>The level's end, death, cheats, music, world and balance editor.</summary>
	public class WorldTests
	{
		/// <summary>
		/// Passed to Play.NoErrors, which reports engine errors through it.
		/// </summary>
		readonly ITestOutputHelper output;
		public WorldTests(ITestOutputHelper output) { this.output = output; }

		static Registry Reg { get { return MainSettingsController.registry; } }
		/// <summary>
		/// On-screen text is matched against localized strings by index, not against literal words.
		/// </summary>
		static string Loc(int i) { return Launcher.Localization.GetLangString(i); }
		/// <summary>
		/// SD holds the game's save files: gptcFile.k, NextScene.k, save.k and InfoScene.k.
		/// </summary>
		static string SD(string file) { return Path.Combine(Play.SaveDir, "SD", file); }

		// A user who has been through the menu once (it writes Settings.k), booted into a scene.
		static void Boot(int scene, Action<string> prepare = null)
		{
			// The callback writes Settings.k first, so a prepare callback can add more files
			// beside it or overwrite it.
			Play.Fresh(scene, dir =>
			{
				File.WriteAllLines(Path.Combine(dir, "Settings.k"), new[]
				{
					"PlayerName", "redbloodon", "0.5", "0.3", "1024", "768", "False", "3", "wasdControl", "True", "True", "True"
				});
				if (prepare != null) prepare(dir);
			});
			Play.Frames(5);
		}

		// Runs frames until the condition holds (at most max).
		static void Until(Func<bool> done, int max = 1500)
		{
			// done is checked once more after the loop, so a condition that first holds on the
			// last frame still passes. On failure the message shows the screen and at most three
			// distinct errors, each cut to 1200 characters.
			for (int i = 0; i < max && !done(); i++) Play.Frames(1);
			Assert.True(done(), "timed out; screen: " + Play.Screen() + "\nerrors: " + string.Join("\n", Engine.Errors.Distinct().Take(3).Select(e => e.Length > 1200 ? e.Substring(0, 1200) : e)));
		}

		static void Walk(float x, float z, int frames = 3)
		{
			// The player is moved straight to the spot, with height fixed at -5.6, and the frames
			// that follow let the game react to the new position.
			LevelScene.Player.transform.position = new Vector3(x, -5.6f, z);
			Play.Frames(frames);
		}

		static void Type(string text)
		{
			Input.TypeText(text);
			Play.Frames(2);
		}

		void NoErrors()
		{
			Play.NoErrors(output);
		}

		// Kills the first wave as it comes, waits out the build pause's start and presses E: the last wave.
		static void ToLastWave()
		{
			// On every polled frame, each object tagged clown1 takes infinite damage, until
			// Loc(136) shows between waves.
			Until(() => { foreach (var mob in GameObject.FindGameObjectsWithTag("clown1")) mob.SendMessage("ApplyDamage", float.PositiveInfinity); return Play.Shows(Loc(136)); });
			Play.Frames(60);
			Play.Key(KeyCode.E, 10);
		}

		[Fact]
		public void TheOpenedExitSavesForTheNextLevelAndLoadsItWithItsMusic()
		{
			Boot(1);
			// The exit stays inactive until the player walks to (0, -20).
			Assert.False(LevelScene.Exit.activeSelf);
			Walk(0f, -20f);
			Assert.True(LevelScene.Exit.activeSelf);
			Play.Frames(100);
			Walk(0f, -40f);
			// Walking on to (0, -40) writes the next level number as the first line of gptcFile.k.
			Assert.Equal("2", File.ReadAllLines(SD("gptcFile.k"))[0]);
			var next = File.ReadAllLines(SD("NextScene.k"));
			// The music mode is the line right after the AudioManager_data marker.
			int music = Array.IndexOf(next, "AudioManager_data");
			Assert.Equal("calm", next[music + 1]);
			Until(() => Application.loadedLevel == 2);
			Play.Frames(5);
			Assert.StartsWith("2", File.ReadAllLines(SD("save.k"))[0]);
			// NextScene.k is consumed when the next level loads.
			Assert.False(File.Exists(SD("NextScene.k")));
			Assert.Contains(Reg.audioManager.musicSource.clip, LevelScene.CalmMusic);
			NoErrors();
		}

		[Fact]
		public void TheHomeLiftCarriesThePlayerAwayInTheLastWaveToTheStoryAndEscSkipsIt()
		{
			Boot(1);
			// A low, wide caption strip: the story's line fits it, so it takes one page.
			Play.Get<PlotTool>(LevelScene.Plots[0]).textRect = new Rect(10f, 90f, 80f, 5f);
			ToLastWave();
			Walk(20f, 0f, 10);
			Walk(40f, 0f);
			Assert.True(File.Exists(SD("NextScene.k")));
			Until(() => Play.Shows(Loc(367)));
			Assert.Single(Play.Get<PlotTool>(GameObject.Find("Plot(Clone)")).images[0].cuttedText);
			// Time stands still while the story shows, until Escape skips it.
			Assert.Equal(0f, Time.timeScale);
			Play.Key(KeyCode.Escape);
			Until(() => Application.loadedLevel == 2);
			NoErrors();
		}

		[Fact]
		public void TheBossDeathEndsTheGameOpensTheModesAndTheMenuShowsCredits()
		{
			Boot(2);
			// In scene 2, armageddon kills the boss, and that death ends the game.
			Type("armageddon");
			Until(() => Play.Shows(Loc(368)));
			Until(() => Application.loadedLevel == 0);
			Play.Frames(5);
			// The boss death appends "opened" to InfoScene.k, which unlocks the modes.
			Assert.Equal("opened", File.ReadAllLines(SD("InfoScene.k")).Last());
			Assert.True(Play.Shows(Loc(2)));
			NoErrors();
		}

		[Fact]
		public void DeathInTheMainGameShowsTheDeathScreenAndRestartReloadsTheLevel()
		{
			Boot(1);
			Reg.playerScript.ApplyDamage(1000f);
			Until(() => Play.Shows(Loc(47)));
			// The name prompt ending in ": " belongs only to Rush, so it must not appear after a
			// death in the main game.
			Assert.False(Play.Shows(Loc(52) + ": "));
			Play.Click(Loc(51));
			Assert.True(Play.Shows(Loc(11)));
			Play.Click("Back", 5);
			Play.Click(Loc(50));
			// A restart passes through the Splash scene before level 1 loads again.
			Until(() => Application.loadedLevelName == "Splash");
			Until(() => Application.loadedLevel == 1);
			NoErrors();
		}

		[Fact]
		public void DeathInRushKeepsTheScoreAndTheNameTypedForNextTime()
		{
			// InfoScene.k is written with "S1" and "opened", as a boss death would leave it, so
			// the rush item is usable.
			Boot(0, dir => { Directory.CreateDirectory(Path.Combine(dir, "SD")); File.WriteAllLines(Path.Combine(dir, "SD", "InfoScene.k"), new[] { "S1", "opened" }); });
			Play.Mouse("Technical/menuItems/rush");
			Until(() => Application.loadedLevel == 2);
			Play.Frames(5);
			// The Rush table is full: the new score takes the last place, and the lowest drops out.
			string table = Path.Combine(Engine.DataPath, "scData.k");
			var full = File.ReadAllLines(table);
			int block = System.Array.IndexOf(full, "#Rush");
			// The five name and score pairs after #Rush become P0 500, P1 400, P2 300, P3 200 and
			// P4 100. A score of 123 beats only P4's 100, so P4 drops out and Ann takes fifth
			// place.
			for (int i = 0; i < 5; i++) { full[block + 1 + 2 * i] = "P" + i; full[block + 2 + 2 * i] = (500 - 100 * i).ToString(); }
			File.WriteAllLines(table, full);
			Reg.playerScript.AddScore(123);
			Reg.playerScript.ApplyDamage(1000f);
			Until(() => Play.Shows(Loc(52) + ": "));
			Assert.True(Play.Shows("PlayerName"));
			// Ten backspaces erase the ten letters of "PlayerName" before the new name is typed.
			Type(new string('\b', 10) + "Ann");
			Play.Click(Loc(49));
			Until(() => Application.loadedLevel == 0);
			// The typed name is written back as the first line of Settings.k.
			Assert.Equal("Ann", File.ReadAllLines(Path.Combine(Play.SaveDir, "Settings.k"))[0]);
			var scores = File.ReadAllLines(table).ToList();
			int rush = scores.IndexOf("#Rush"), ann = scores.IndexOf("Ann");
			Assert.True(rush >= 0 && ann > rush, string.Join(",", scores));
			Assert.Equal(new[] { "P0", "500", "P1", "400", "P2", "300", "P3", "200", "Ann", "123" }, scores.Skip(rush + 1).Take(10));
			NoErrors();
		}

		[Fact]
		public void TypedCheatsGiveHitPointsPerksGoldSoulsAmmoTowersAndKillAll()
		{
			Boot(1);
			var ps = Reg.playerScript;
			var inv = (InventoryScript)LevelScene.Player.GetComponent(typeof(InventoryScript));
			// Hit points are lowered first, so restoring them to MaxHP shows. The leading "xyz"
			// checks that the cheat is still found after stray letters.
			ps.hitPoints = 10f;
			Type("xyziddqd");
			Assert.Equal(ps.MaxHP, ps.hitPoints);
			Type("perkup");
			Assert.True(ps.perkBarValue > 99f);
			int souls = ps.score, gold = ps.storeScore;
			Type("souls");
			Assert.Equal(souls + 1000, ps.score);
			Type("midas");
			// Unlike souls, gold is awaited over up to 300 frames rather than checked at once.
			Until(() => ps.storeScore == gold + 1000, 300);
			Type("idkfa");
			Assert.Equal(999, inv.Ammo[inv.activeGunWeaponScript.AmmoType]);
			Type("builder");
			Assert.True(Reg.towerStore.storeEnabled);
			Until(() => GameObject.FindGameObjectsWithTag("clown1").Length > 0);
			var mobs = GameObject.FindGameObjectsWithTag("clown1").Select(m => (LifeControl)m.GetComponent(typeof(LifeControl))).ToArray();
			Type("armageddon");
			Until(() => mobs.All(m => !m || m.hitPoints <= 0f), 200);
			NoErrors();
		}
			[Fact]
		public void MusicIsCalmOrBattleByTheWaveAndGoesOnToTheNextTrack()
		{
			Boot(1);
			var source = Reg.audioManager.musicSource;
			var first = source.clip;
			Assert.Contains(first, LevelScene.CalmMusic);
			// Within 400 frames the first calm track must give way to another one that is playing,
			// and it must still be calm.
			Until(() => source.clip != first && source.isPlaying, 400);
			Assert.Contains(source.clip, LevelScene.CalmMusic);
			ToLastWave();
			// In the last wave the music switches to a battle track.
			Until(() => LevelScene.BattleMusic.Contains(source.clip) && source.isPlaying, 300);
			NoErrors();
		}

		[Fact]
		public void ALoadedSavePlaysTheSavedTrackFromItsSavedPlace()
		{
			// A checkpoint 1.3 s into a calm track, loaded from the pause menu, resumes that track there.
			Boot(1);
			Play.Frames(60);
			((nz)GameObject.Find("Save").GetComponent(typeof(nz))).Save(false, -1, -1);
			var save = File.ReadAllLines(SD("save.k"));
			var clip = Reg.audioManager.musicSource.clip;
			// The playback position is the third line after the AudioManager_data marker.
			Assert.Equal("1.3", save[Array.IndexOf(save, "AudioManager_data") + 3]);
			Play.Key(KeyCode.Escape);
			Play.Mouse("Technical/Main Camera/PauseMenu/load");
			Play.Click("Normal");
			Play.Click("Yes");
			Until(() => Application.loadedLevelName == "Splash");
			Until(() => Application.loadedLevel == 1);
			Play.Frames(10);
			var source = Reg.audioManager.musicSource;
			Assert.Equal(clip.name, source.clip.name);
			// Frames have run since the load, so the track is expected a little past the saved 1.3
			// s.
			Assert.InRange(source.time, 1.4f, 1.6f);
			NoErrors();
		}

		[Fact]
		public void FloorsCollapseOnFLightsFadeAndASoundPlaysWhereThePlayerWalks()
		{
			Boot(1);
			var floors = LevelScene.Floors;
			Assert.Equal("DestructedFloor", floors[0].name);
			Assert.Equal("Floor2", floors[2].name);
			// floors[0] falls apart on its own within 1000 frames. Pressing F then turns floors[2]
			// into a DestructedFloor carrying a DestructibleFloor.
			Until(() => !floors[0], 1000);
			Play.Key(KeyCode.F);
			Assert.Equal("DestructedFloor", floors[2].name);
			Assert.NotNull(floors[2].GetComponent(typeof(DestructibleFloor)));

			var sun = LevelScene.Msc.lightWithShadow;
			// At (-20, -20) the shadowed light fades to zero and is disabled, and the scene lights
			// turn off.
			Walk(-20f, -20f, 15);
			Assert.Equal(0f, sun.intensity);
			Assert.False(sun.enabled);
			Assert.False(((LightManage)GameObject.Find("LightManage").GetComponent(typeof(LightManage))).sceneLightsOn);

			Walk(20f, -20f, 10);
			Assert.True(((AudioSource)GameObject.Find("SoundTrigger").GetComponent(typeof(AudioSource))).isPlaying);
			NoErrors();
		}

		[Fact]
		public void TrapsHurtWhatTouchesThemAndTheLostHomeEndsTheGame()
		{
			Boot(1);
			var ps = Reg.playerScript;
			Walk(-20f, 20f);
			// The trap at (-20, 20) takes 15 hit points at once and another 15 within 70 frames,
			// from 100 to 85 to 70. The player then walks away to (0, 0).
			Assert.Equal(85f, ps.hitPoints);
			Play.Frames(70);
			Assert.Equal(70f, ps.hitPoints);
			Walk(0f, 0f);

			Until(() => GameObject.FindGameObjectsWithTag("clown1").Length > 0);
			var mob = GameObject.FindGameObjectsWithTag("clown1")[0];
			var life = (LifeControl)mob.GetComponent(typeof(LifeControl));
			// A mob placed at (0, 60) dies or is destroyed within three frames.
			mob.transform.position = new Vector3(0f, -5.6f, 60f);
			Play.Frames(3);
			Assert.True(!life || life.hitPoints <= 0f);

			// The home heals itself after a quiet while; once lost, the game is over.
			var home = (TowerLifeControl)LevelScene.HomeSlot.GetComponent(typeof(TowerLifeControl));
			home.ApplyDamage(100f);
			// After damage, the home regains full maxHP within 600 frames if left alone.
			Until(() => home.hitPoints == home.maxHP, 600);
			home.ApplyDamage(float.PositiveInfinity);
			Until(() => Play.Shows(Loc(48)), 600);
			NoErrors();
		}

		[Theory]
		[InlineData("Yes", 80f)]
		[InlineData("No", 40f)]
		public void TheBalanceEditorAsksFirstAndAppliesItsEditOnlyOnYes(string answer, float mobHP)
		{
			// BalanceEdit is static and read at boot, so it is set first. The finally block resets
			// it so later tests are not affected.
			LevelScene.BalanceEdit = GPEditType.MobsHPEdit;
			try
			{
				Boot(1);
				Assert.Equal(0f, Time.timeScale);
				Assert.True(Play.Shows("Apply Edit Gameplay Params?"));
				Play.Click(answer);
				// Either answer closes the dialog and unpauses the game.
				Assert.Equal(1f, Time.timeScale);
				Until(() => GameObject.FindGameObjectsWithTag("clown1").Length > 0);
				// With Yes the edit sets the first mob's hit points to 80. With No they stay at
				// 40.
				Assert.Equal(mobHP, ((LifeControl)GameObject.FindGameObjectsWithTag("clown1")[0].GetComponent(typeof(LifeControl))).hitPoints);
				NoErrors();
			}
			finally
			{
				LevelScene.BalanceEdit = GPEditType.Nothing;
			}
		}
	}
}
