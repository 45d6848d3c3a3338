/*
 * Plays level 1's build pause, where the tower store sells towers for score and each placed tower
 * adds weight. It also plays the BigStore that opens after the last wave and sells items for
 * storeScore. BuildPause starts a new game and kills wave 1 until the store is enabled. It then
 * removes the dropped souls and sets the score to an exact value, so each purchase can be checked
 * as a difference. World points are turned into screen positions every frame, because the camera
 * can move.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	/// <summary>Towers and stores in level 1: placing, selling, towers fighting, the BigStore, licences.</summary>
	public class StoreTests
	{
		readonly ITestOutputHelper output;
		public StoreTests(ITestOutputHelper output) { this.output = output; }

		/// <summary>
		/// Looked up on every access, since scenes reload and the store and player objects are
		/// replaced.
		/// </summary>
		static TowerStore Store { get { return (TowerStore)LevelScene.TowerStoreGO.GetComponent(typeof(TowerStore)); } }
		static PlayerScript Player { get { return (PlayerScript)LevelScene.Player.GetComponent(typeof(PlayerScript)); } }

		static void NewGame()
		{
			// Settings.k is seeded before boot so the level starts from these settings instead of
			// the defaults.
			Play.Fresh(1, dir => File.WriteAllLines(Path.Combine(dir, "Settings.k"), new[]
			{
				"PlayerName", "redbloodon", "0.5", "0.3", "1024", "768", "False", "3", "wasdControl", "True", "True", "True"
			}));
		}

		// Kills the current wave's mobs as they come, until the frame test holds.
		static void KillWaveUntil(System.Func<bool> done, int maxFrames = 3000)
		{
			// Hits every clown1 mob each frame, for at most maxFrames frames; DontRequireReceiver
			// keeps a mob without ApplyDamage from raising an error.
			for (int f = 0; f < maxFrames && !done(); f++)
			{
				foreach (var mob in GameObject.FindGameObjectsWithTag("clown1"))
					mob.SendMessage("ApplyDamage", 1000f, SendMessageOptions.DontRequireReceiver);
				Play.Frames(1);
			}
			Assert.True(done(), "the wave did not end");
		}

		// A new game played to the build pause after wave 1, the souls collected to this score.
		static void BuildPause(int score, System.Action first = null)
		{
			NewGame();
			if (first != null) first();
			KillWaveUntil(() => Store.storeEnabled);
			// Souls left lying about could still be collected and change the score, so they are
			// destroyed before the score is fixed.
			foreach (var soul in Engine.AllObjects.Where(g => g.GetComponent(typeof(Dusha)))) Object.Destroy(soul);
			Play.Frames(60);
			// AddScore takes a difference: a score of 23 and a target of 15 give AddScore(-8).
			Player.AddScore(score - Player.score);
		}

		// Holds the mouse over a point of the world (the camera may move) for some frames.
		static void Aim(Vector3 point, int frames = 5)
		{
			for (int i = 0; i < frames; i++)
			{
				// The screen point is recomputed every frame because the camera may have moved.
				Input.SetMousePosition(Camera.main.WorldToScreenPoint(point));
				Play.Frames(1);
			}
		}

		static void ClickAt(Vector3 point)
		{
			Aim(point);
			Input.ClickMouse(0);
			// The pointer is held on the spot for three more frames so the placing code sees the
			// click there.
			Aim(point, 3);
		}

		/// <summary>
		/// SpotA and SpotB are ground that accepts a tower; a click on RockTop keeps placing mode
		/// and places nothing.
		/// </summary>
		static readonly Vector3 SpotA = new Vector3(-6f, -6.6f, 6f), SpotB = new Vector3(6f, -6.6f, 2f), RockTop = new Vector3(8f, -6.6f, 8f);

		/// <summary>
		/// Only GunTower clones are counted, not other objects tagged Tower.
		/// </summary>
		static GameObject[] Placed() { return GameObject.FindGameObjectsWithTag("Tower").Where(t => t.name == "GunTower(Clone)").ToArray(); }

		static GameObject PlaceTowerAt(Vector3 spot)
		{
			Play.Click("10");
			ClickAt(spot);
			// Last throws if nothing was placed.
			return Placed().Last();
		}

		[Fact]
		public void PlacingATowerTakesItsCostAndWeight()
		{
			BuildPause(15);
			Play.Click("10");
			Assert.True(Store.settingTowerMode);
			// A right click during placing is tried before the test moves on; Esc then ends
			// placing mode.
			Input.ClickMouse(1);
			Play.Frames(2);
			Play.Click("10");
			Play.Key(KeyCode.Escape);
			Assert.False(Store.settingTowerMode);
			Play.Key(KeyCode.Escape); // Esc also opened the pause menu: this resumes
			// A click with the pointer over the store drops the tower and ends placing.
			Play.Click("10");
			// With the store under the pointer, a left click ends placing without dropping a
			// tower.
			LevelScene.TowerStoreGO.SendMessage("OnMouseEnter"); // the store's GUITexture is under the pointer
			Input.ClickMouse(0);
			Play.Frames(2);
			Assert.False(Store.settingTowerMode);
			LevelScene.TowerStoreGO.SendMessage("OnMouseExit");
			Play.Click("10");
			ClickAt(RockTop);
			Assert.True(Store.settingTowerMode);
			Assert.Empty(Placed());
			ClickAt(SpotA);
			Assert.Single(Placed());
			// 15 − 10 = 5 score left, and the one tower weighs 40.
			Assert.Equal(5, Player.score);
			Assert.Equal(40f, LevelScene.Msc.currentWeight);
			Assert.False(Store.settingTowerMode);
			// With 5 left, below the cost, the button does not start placing.
			Play.Click("10");
			Assert.False(Store.settingTowerMode);
			Player.AddScore(100);
			PlaceTowerAt(SpotB);
			Assert.Equal(80f, LevelScene.Msc.currentWeight);
			// With 95, which covers the cost, a third tower still cannot be started while two
			// weigh 80.
			Play.Click("10");
			Assert.False(Store.settingTowerMode);
			Assert.Equal(2, Placed().Length);
			Assert.Equal(95, Player.score);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void SellingATowerGivesAFifthBackAndFreesItsWeight()
		{
			BuildPause(10);
			var tower = PlaceTowerAt(SpotA);
			// Pointing just above the tower selects it, so the sell button is drawn.
			Aim(tower.transform.position + Vector3.up, 3);
			Play.Click("sell");
			Play.Click(MainSettingsController.registry.localization.GetLangString(287));
			Assert.Empty(Placed());
			// Selling the 10-point tower from 0 gives 10 / 5 = 2 back and frees all 40 weight.
			Assert.Equal(2, Player.score);
			Assert.Equal(0f, LevelScene.Msc.currentWeight);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ATowerShootsTheNearestMobAndMobsHitIt()
		{
			BuildPause(10);
			var tower = PlaceTowerAt(new Vector3(-3f, -6.6f, 8f));
			var ai = (TowerAI)tower.GetComponentInChildren(typeof(TowerAI));
			var life = (TowerLifeControl)tower.GetComponent(typeof(TowerLifeControl));
			// E starts the next wave.
			Play.Key(KeyCode.E);
			LifeControl shot = null;
			// Runs until some mob has been shot and the tower has lost hit points, for at most
			// 2000 frames.
			for (int f = 0; f < 2000 && (shot == null || life.hitPoints == 100f); f++)
			{
				Play.Frames(1);
				var mobs = GameObject.FindGameObjectsWithTag("clown1").OrderBy(m => (m.transform.position - tower.transform.position).sqrMagnitude).ToArray();
				// Whenever the tower has a target, it must be the mob closest to the tower this
				// frame.
				if (ai.target != null && mobs.Length > 0) Assert.Equal(mobs[0].transform, ai.target);
				// Any mob below 40 hit points counts as shot.
				var hurt = mobs.Select(m => (LifeControl)m.GetComponent(typeof(LifeControl))).FirstOrDefault(l => l.hitPoints < 40f);
				if (hurt != null) shot = hurt;
			}
			Assert.NotNull(shot);
			Assert.True(life.hitPoints < 100f);
			Assert.Empty(Engine.Errors);
		}

		static BigStore Big { get { return (BigStore)LevelScene.BigStoreGO.GetComponent(typeof(BigStore)); } }
		static string Loc(int i) { return MainSettingsController.registry.localization.GetLangString(i); }

		// The player walks back (S) into the licence lying behind the start.
		static void WalkIntoTheLicence()
		{
			Input.SetKey(KeyCode.S, true);
			// Walks back until the licence object is picked up and destroyed, for at most 300
			// frames.
			for (int f = 0; f < 300 && LevelScene.LicenseGO; f++) Play.Frames(1);
			Input.SetKey(KeyCode.S, false);
			Play.Frames(2);
		}

		// Clicks the button of item i in the BigStore's open list (its group carries "i#ITEM_BUTTON").
		static void ClickItem(int i)
		{
			int group = GUI.Drawn.FindIndex(r => r.tooltip == i + "#ITEM_BUTTON");
			// The button searched for is the first one drawn at or after the item's group marker.
			GUI.ClickAt(GUI.Drawn.FindIndex(group, r => r.kind == "Button"));
			Play.Frames(2);
		}

		[Fact]
		public void TheLicenceUnlocksTheStoresGun()
		{
			NewGame();
			var gun = Big.storeButtonsList[0].button[0];
			Assert.Equal(BSItemState.Idle, gun.state);
			WalkIntoTheLicence();
			// Picking up the licence marks the first list's first item NewLisensed.
			Assert.Equal(BSItemState.NewLisensed, gun.state);
			Assert.True(LevelScene.LicenseGO == null);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheBigStoreSellsForStoreScoreAfterTheLastWave()
		{
			// The licence is collected before wave 1 is fought.
			BuildPause(10, WalkIntoTheLicence);
			Play.Key(KeyCode.E);
			// The BigStore shows only after the last wave is killed.
			KillWaveUntil(() => LevelScene.BigStoreGO.activeSelf);
			Play.Frames(400);
			// WINDOWON opens the store and freezes time.
			Play.Click("WINDOWON", 40);
			Assert.Equal(0f, Time.timeScale);
			int storeScore = -1;
			// Goals add storeScore gradually, so the loop waits until 30 frames pass with no
			// change.
			while (storeScore != Player.storeScore) { storeScore = Player.storeScore; Play.Frames(30); } // the goals' score counts up
			var lists = Big.storeButtonsList;
			// Tabs are opened by their localized label.
			Play.Click(Loc(298));
			Assert.True(Play.Shows("30"));
			ClickItem(0);
			Play.Click(Loc(287), 20);
			Assert.Equal(storeScore - 30, Player.storeScore);
			Assert.Equal(BSItemState.Active, lists[1].button[0].state);
			// Buying item 0 of this list swaps the tower store's first tower for the upgrade
			// prefab.
			Assert.Same(LevelScene.TowerUpgradePrefab, Store.towers[0]);
			// The portal, an active perk (the perk list's third item), which the perk key summons.
			Play.Click(Loc(299));
			ClickItem(2);
			Play.Click(Loc(287), 20);
			// The perk costs 60, so 30 + 60 = 90 has been spent in all.
			Assert.Equal(storeScore - 90, Player.storeScore);
			Assert.Equal(BSItemState.Active, lists[2].button[2].state);
			Assert.Equal(1, lists[2].button[2].level);
			Assert.Same(LevelScene.PortalPerk, Player.ActivePerk);
			Play.Click(Loc(300));
			Assert.True(Play.Shows("5000"));
			// The 5000 item opens no question window and spends nothing.
			ClickItem(1);
			Assert.False(MainSettingsController.registry.gui._showQuestionWindow);
			Assert.Equal(storeScore - 90, Player.storeScore);
			// Closing the store resumes time and moves the licensed gun from NewLisensed to
			// Lisensed.
			Play.Click("WINDOWON", 30);
			Assert.Equal(BSItemState.Lisensed, lists[0].button[0].state);
			Assert.False(LevelScene.BigStoreGO.activeSelf);
			Assert.Equal(1f, Time.timeScale);
			Input.TypeText("perkup");
			Play.Frames(2);
			// After the typed sequence, the right mouse button creates the active perk's instance.
			Play.Key(KeyCode.Mouse1, 5);
			Assert.True(Player.perkInstance != null);
			Assert.Empty(Engine.Errors);
		}
	}
}
