/*
 * Boots level 1 directly and checks game behaviour frame by frame: settings applied at start,
 * movement and camera modes, shooting and reloading, wave spawning, scoring, the build pause,
 * difficulty and a save carried into level 2. NewUser writes Settings.k before the level loads and
 * centres the mouse. RunUntil and ShootUntil advance frames until a condition holds or a frame cap
 * is reached. AimAt steers the cursor until the gun aim reaches a floor point. Every test ends by
 * asserting that Engine.Errors is empty.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>In-level jobs: a new game booted straight into level 1.</summary>
	public class LevelTests
	{
		// Settings.k as the menu writes it for a new user, with the given controls and quality.
		static void NewUser(string controls = "wasdControl", string quality = "3")
		{
			// The callback writes Settings.k into the save folder before the level starts. Quality
			// is at index 7 and the control scheme at index 8; indexes 2 and 3 hold the two
			// volumes the sound sliders write.
			Play.Fresh(1, dir => File.WriteAllLines(Path.Combine(dir, "Settings.k"), new[]
			{
				"PlayerName", "redbloodon", "0.5", "0.3", "1024", "768", "False", quality, controls, "True", "True", "True"
			}));
			// The mouse rests mid-screen, so the aim lies ahead of the player.
			Input.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
		}

		/// <summary>
		/// These properties look the objects up again on every use, so they still point at live
		/// objects after a level loads.
		/// </summary>
		static PlayerScript PlayerScr { get { return Play.Get<PlayerScript>(Host.LevelScene.Player); } }
		static MemManagementScr Memory { get { return Play.Get<MemManagementScr>(GameObject.Find("MemoryManagement")); } }
		static StatesFlow Flow { get { return Play.Get<StatesFlow>(GameObject.Find("GameStates")); } }
		static string Loc(int i) { return Host.Launcher.Localization.GetLangString(i); }

		// Runs frames until the condition holds (at most max frames); false if it never did.
		static bool RunUntil(System.Func<bool> done, int max = 1000)
		{
			// The condition is checked before each frame and once more at the end, so a condition
			// that already holds costs no frames. The method returns false rather than failing,
			// and callers assert the result.
			for (int i = 0; i < max && !done(); i++) Play.Frames(1);
			return done();
		}

		// The wave's spawn point lies to the player's left (-x); this floor point turns the player there.
		static readonly Vector3 SpawnSide = new Vector3(-6.7f, -6.6f, 0f);

		// Puts the cursor on that point of the floor: the aim goes there and the player turns to it.
		static void AimAt(Vector3 floorPoint)
		{
			var aim = GameObject.FindWithTag("GunAim").transform;
			for (int i = 0; i < 4; i++)
			{
				// Each round measures the screen-space gap between the target and where the aim
				// has got to, moves the mouse by that gap, then gives the aim 20 frames to follow.
				// Four rounds let it converge even when one move falls short.
				var miss = Camera.main.WorldToScreenPoint(floorPoint) - Camera.main.WorldToScreenPoint(aim.position);
				Input.SetMousePosition(Input.mousePosition + new Vector3(miss.x, miss.y, 0f));
				Play.Frames(20);
			}
		}

		// Holds the shoot key until the condition holds, then lets it go.
		static bool ShootUntil(System.Func<bool> done, int max = 1000)
		{
			Input.SetKey(KeyCode.Mouse0, true);
			bool ok = RunUntil(done, max);
			// Releasing the key and running two more frames lets the release take effect before
			// the caller checks anything.
			Input.SetKey(KeyCode.Mouse0, false);
			Play.Frames(2);
			return ok;
		}

		[Fact]
		public void LevelStartAppliesSettingsMakesTheFirstWaveAndTheHud()
		{
			NewUser("mouseControl", "5");
			Play.Frames(10);
			var msc = Host.LevelScene.Msc;
			Assert.True(msc.alternateControl);
			Assert.Equal(DetalizationLevel.high, msc.detalizationLevel);
			Assert.True(Play.Get<BloomAndLensFlares>(Host.LevelScene.Camera).enabled);
			Assert.Equal("GameStates", GameObject.Find("GameStates").name);
			Assert.Equal(0, Flow.currentStateIndex);
			Assert.Same(Flow.currentState, MainSettingsController.registry.currentState);
			Assert.Equal("Wave1(Clone)", Flow.currentState.name);
			Assert.NotNull(GameObject.Find("GamePauseGUI(Clone)"));
			// The HUD shows the clip and the reserve as "30/ 60".
			Assert.True(Play.Shows("30/ 60"));
			Assert.Contains(GUI.Drawn, r => r.text == "0");
			Assert.Contains(GUI.Drawn, r => r.image != null && r.image.name == "HP");
			Assert.True(Play.Shows(Loc(158) + "1 / "));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void MoveKeysWalkThePlayerAndTheWatchModeKeySwitchesTheCamera()
		{
			NewUser();
			Play.Frames(5);
			var start = Host.LevelScene.Player.transform.position;
			Input.SetKey(KeyCode.W, true);
			Play.Frames(25);
			Input.SetKey(KeyCode.W, false);
			Input.SetKey(KeyCode.D, true);
			Play.Frames(25);
			Input.SetKey(KeyCode.D, false);
			var moved = Host.LevelScene.Player.transform.position - start;
			// Holding W for 25 frames and then D for 25 frames moves the player 2 to 4 units along
			// z and along x, with no vertical change.
			Assert.InRange(moved.z, 2f, 4f);
			Assert.InRange(moved.x, 2f, 4f);
			Assert.InRange(moved.y, -0.01f, 0.01f);
			var cam = Play.Get<CameraScript>(Host.LevelScene.Camera);
			Assert.Equal(CameraWatchMode.top, cam.cameraWatchMode);
			Play.Key(KeyCode.C);
			Assert.True(RunUntil(() => !cam.switchingCMode, 300));
			Assert.Equal(CameraWatchMode.back, cam.cameraWatchMode);
			// In back mode the camera sits less than 5 units above the player.
			Assert.True(Host.LevelScene.Camera.transform.position.y < Host.LevelScene.Player.transform.position.y + 5f);
			Play.Key(KeyCode.C);
			Assert.True(RunUntil(() => !cam.switchingCMode, 300));
			Assert.Equal(CameraWatchMode.top, cam.cameraWatchMode);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ShootingEmptiesTheClipHurtsTheMobAndRReloads()
		{
			NewUser();
			AimAt(SpawnSide);
			var inv = Play.Get<InventoryScript>(Host.LevelScene.Player);
			var rifle = inv.activeGunWeaponScript;
			Play.Key(KeyCode.Alpha0);
			Assert.Equal(0, inv.ActiveGunIndex);
			// Weapon slot 0 hides the rifle's ammo text; Alpha1 brings back the same rifle object.
			Assert.False(Play.Shows("30/ 60"));
			Play.Key(KeyCode.Alpha1);
			Assert.Same(rifle, inv.activeGunWeaponScript);
			Assert.True(Play.Shows("30/ 60"));
			Assert.True(RunUntil(() => GameObject.FindWithTag("clown1") != null));
			var mob = Play.Get<LifeControl>(GameObject.FindWithTag("clown1"));
			Assert.True(ShootUntil(() => mob.hitPoints < 40f, 100));
			// Between 1 and 10 shots left the clip before the mob fell under 40 hit points.
			Assert.InRange(rifle.bulletsInClip, 20, 29);
			Assert.True(Play.Shows(rifle.bulletsInClip + "/ 60"));
			Assert.True(Host.LevelScene.Msc.hitCounter > 0 && Host.LevelScene.Msc.shotCounter >= Host.LevelScene.Msc.hitCounter);
			// If 24 rounds are left, fired is 6. During the 100 paused frames the clip stays at
			// 24. After unpausing and 60 frames the clip is 30, the reserve is 60 - 6 = 54 and the
			// HUD shows "30/ 54".
			int fired = 30 - rifle.bulletsInClip;
			// A reload waits while the game is paused and goes on after it.
			Play.Key(KeyCode.R);
			Play.Key(KeyCode.Escape, 100);
			Assert.Equal(30 - fired, rifle.bulletsInClip);
			Play.Key(KeyCode.Escape, 60);
			Assert.Equal(30, rifle.bulletsInClip);
			Assert.Equal(60 - fired, inv.Ammo[1]);
			Assert.True(Play.Shows("30/ " + (60 - fired)));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheWaveSpawnsItsClownsCountedInMemoryManagement()
		{
			NewUser();
			Assert.True(RunUntil(() => GameObject.FindGameObjectsWithTag("clown1").Length == 2, 400));
			Assert.Equal(2, Memory.AliveMobsOnScene);
			var state = Play.Get<nextState>(Flow.currentState);
			Assert.True(RunUntil(() => state.GenetatorsFinished == 1, 200));
			Play.Frames(100);
			// After the generator finishes, 100 more frames bring no extra clowns beyond the two.
			Assert.Equal(2, GameObject.FindGameObjectsWithTag("clown1").Length);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void AKilledMobDropsASoulThatRaisesTheScore()
		{
			NewUser();
			AimAt(SpawnSide);
			Assert.True(RunUntil(() => Memory.AliveMobsOnScene == 2, 400));
			var player = PlayerScr;
			Assert.True(ShootUntil(() => Memory.AliveMobsOnScene == 1, 300));
			// One kill makes one coin and adds 5 to ScoreToChart. The score reaches 25 only later,
			// once the soul is gone from the scene.
			Assert.Equal(1, Host.LevelScene.Msc.instedCoinsNumber);
			Assert.Equal(5, player.ScoreToChart);
			Assert.True(RunUntil(() => player.score > 0, 400));
			Assert.Equal(25, player.score);
			Assert.Contains(GUI.Drawn, r => r.text == "25");
			Assert.DoesNotContain(Engine.AllObjects, g => g.name == "Soul(Clone)");
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void AClearedWaveOpensTheBuildPauseAndEStartsTheLastWave()
		{
			NewUser();
			AimAt(SpawnSide);
			Assert.True(RunUntil(() => Memory.AliveMobsOnScene == 2, 400));
			var store = Play.Get<TowerStore>(Host.LevelScene.TowerStoreGO);
			Input.TypeText("armageddon");
			// After typing armageddon, the test waits up to 600 frames for the tower store to
			// open.
			Assert.True(RunUntil(() => store.storeEnabled, 600));
			Play.Frames(60);
			Assert.True(Play.Shows(Loc(137)) && Play.Shows(Loc(138)));
			Assert.Equal(CameraWatchMode.towerPlacing, Play.Get<CameraScript>(Host.LevelScene.Camera).cameraWatchMode);
			Assert.Equal(0, Flow.currentStateIndex);
			Play.Key(KeyCode.E, 60);
			Assert.Equal(1, Flow.currentStateIndex);
			Assert.False(store.storeEnabled);
			Assert.True(Play.Shows(Loc(159)));
			// Wave index 1 is shown as "2 / 2", the second of two waves.
			Assert.True(Play.Shows(Loc(158) + "2 / 2"));
			Assert.Empty(Engine.Errors);
		}

		// A new game of that difficulty from the menu: the player's hit points, speed and damage,
		// and the first mob's speed.
		static float[] NewGame(string difficulty)
		{
			Play.Fresh();
			Play.Frames(2);
			Play.Mouse("Technical/menuItems/mainmenu_continue");
			Play.Click(difficulty);
			// Up to 1500 frames for level 1 to load and its first clown to appear.
			Assert.True(RunUntil(() => Application.loadedLevel == 1 && GameObject.FindWithTag("clown1") != null, 1500));
			Play.Frames(5);
			// The mob's speed is negated so that all four values fall from Easy to Hard. For
			// example, speeds 2, 3 and 4 become -2 > -3 > -4.
			return new[] { PlayerScr.MaxHP, PlayerScr.speed, PlayerScr.gunDamageCoef, -Play.Get<MobScript>(GameObject.FindWithTag("clown1")).movingSpeed };
		}

		[Fact]
		public void EasyIsKinderThanNormalAndHardHarder()
		{
			var easy = NewGame("Easy");
			var normal = NewGame("Normal");
			var hard = NewGame("Hard");
			for (int i = 0; i < easy.Length; i++)
				Assert.True(easy[i] > normal[i] && normal[i] > hard[i], "value " + i);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheRifleOfALoadedSaveFires()
		{
			NewUser();
			Play.Frames(5);
			// The exit (opened from its zone) saves for level 2, which starts from that save.
			var player = Host.LevelScene.Player;
			// The player is first placed in the exit zone and then moved further along -z. Escape
			// is pressed every frame until level 2 loads.
			player.transform.position = new Vector3(0f, -5.6f, -20f);
			Play.Frames(5);
			player.transform.position = new Vector3(0f, -5.6f, -40f);
			Assert.True(RunUntil(() => { Input.PressKey(KeyCode.Escape); return Application.loadedLevel == 2; }, 400));
			Play.Frames(10);
			var rifle = Play.Get<InventoryScript>(Host.LevelScene.Player).activeGunWeaponScript;
			Assert.Equal("Rifle(Clone)", rifle.name);
			// The rifle carried into level 2 must spend a round within 50 frames.
			Assert.True(ShootUntil(() => rifle.bulletsInClip < 30, 50));
			Assert.Empty(Engine.Errors);
		}
	}
}
