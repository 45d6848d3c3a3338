/*
 * Plays level 1 through the Play harness: each test starts a fresh game with a written settings
 * file and kills the first wave until the tower store opens. It then clears the souls, sets the
 * score exactly, and places towers by clicking a store cost and aiming the mouse at a floor point.
 * Next, E starts a wave and frames are stepped, within a frame limit, until the checked effect
 * appears. Each test ends by asserting the harness logged no errors.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using L = Host.LevelScene;

namespace Game.Tests
{
	/// <summary>The other tower kinds in level 1 (wall, tentacle, regen, eye), and a gun bought in
	/// the BigStore.</summary>
	public class TowerTests
	{
		readonly ITestOutputHelper output;
		public TowerTests(ITestOutputHelper output) { this.output = output; }

		static string Loc(int i) { return Host.Launcher.Localization.GetLangString(i); }

		static void NewGame()
		{
			// Each array entry becomes one line of Settings.k, written into the directory
			// Play.Fresh passes to the callback.
			Play.Fresh(1, dir => File.WriteAllLines(Path.Combine(dir, "Settings.k"), new[]
			{
				"PlayerName", "redbloodon", "0.5", "0.3", "1024", "768", "False", "3", "wasdControl", "True", "True", "True"
			}));
		}

		static void KillWaveUntil(System.Func<bool> done)
		{
			// done is checked before every frame, so an already finished wave costs nothing. The
			// 3000-frame bound turns a stuck wave into the failed assert below instead of a hang.
			for (int f = 0; f < 3000 && !done(); f++)
			{
				// Mobs are found again every frame, so ones spawned later also take the 1000
				// damage.
				foreach (var mob in GameObject.FindGameObjectsWithTag("clown1")) mob.SendMessage("ApplyDamage", 1000f);
				Play.Frames(1);
			}
			Assert.True(done(), "the wave did not end");
		}

		// A new game played to the build pause after wave 1, the souls collected to this score.
		static void BuildPause(int score, System.Action first = null)
		{
			NewGame();
			if (first != null) first();
			KillWaveUntil(() => Play.Get<TowerStore>(L.TowerStoreGO).storeEnabled);
			// Destroys every object carrying a Dusha, so no soul is collected later and shifts the
			// score set below.
			foreach (var soul in Engine.AllObjects.Where(g => g.GetComponent(typeof(Dusha)))) Object.Destroy(soul);
			Play.Frames(60);
			// Adds the difference to reach the target, e.g. 25 held and 40 wanted adds 15; a
			// higher score gets a negative amount.
			Play.Ps.AddScore(score - Play.Ps.score);
		}

		static void Aim(Vector3 point, int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				// The screen point is recomputed from the current camera on every frame.
				Input.SetMousePosition(Camera.main.WorldToScreenPoint(point));
				Play.Frames(1);
			}
		}

		// Takes the tower of that cost in the TowerStore and places it on the floor at (x, z).
		static GameObject Place(string cost, float x, float z)
		{
			var spot = new Vector3(x, -6.6f, z);
			Play.Click(cost);
			Aim(spot, 5);
			Input.ClickMouse(0);
			Aim(spot, 3);
			// Single throws unless exactly one tower lies within 0.1 (x plus z distance) of the
			// spot.
			var tower = GameObject.FindGameObjectsWithTag("Tower").Single(t => Mathf.Abs(t.transform.position.x - x) + Mathf.Abs(t.transform.position.z - z) < 0.1f);
			Input.ClickMouse(1); // drops the ghost
			Play.Frames(2);
			return tower;
		}

		void Done()
		{
			Play.NoErrors(output);
		}

		/// <summary>
		/// True once any mob's hitPoints drop below 40.
		/// </summary>
		static bool MobHurt() { return GameObject.FindGameObjectsWithTag("clown1").Any(m => Play.Get<LifeControl>(m).hitPoints < 40f); }

		[Fact]
		public void WallsLinkByRaysThatHurtMobsCrossingThem()
		{
			BuildPause(40);
			var a = Place("11", -8f, -3f);
			var b = Place("11", -8f, 3f);
			var link = (WalltowerRayScript)b.GetComponentInChildren(typeof(WalltowerRayScript));
			Assert.Same(a, link.connectedWall);
			// The walls stand 6 apart in z, so the ray's z scale is 6 / 2.3, about 2.609, checked
			// to three decimals.
			Assert.Equal(6f / 2.3f, link.transform.Find("WallRay").localScale.z, 3);
			// Selling a wall drops the rays linked to it.
			Aim(a.transform.position + Vector3.up, 3);
			Play.Click("sell");
			Play.Click(Loc(287), 5);
			Assert.True(b.GetComponentInChildren(typeof(WalltowerRayScript)) == null);
			// The wall placed again now carries the ray, linked back to b.
			a = Place("11", -8f, -3f);
			Assert.Same(b, ((WalltowerRayScript)a.GetComponentInChildren(typeof(WalltowerRayScript))).connectedWall);
			Play.Key(KeyCode.E);
			for (int f = 0; f < 1500 && !MobHurt(); f++) Play.Frames(1);
			Assert.True(MobHurt());
			Done();
		}

		[Fact]
		public void TheTentacleStrikesMobsInReach()
		{
			BuildPause(20);
			var tower = Place("12", -8f, 1f);
			var tentacle = Play.Get<TowerTentakleScript>(tower.transform.Find("Tentacle").gameObject);
			Play.Key(KeyCode.E);
			bool attacked = false;
			// attackMode is OR-ed each frame so that even a one-frame strike counts.
			for (int f = 0; f < 1500 && !MobHurt(); f++) { Play.Frames(1); attacked |= tentacle.attackMode; }
			Assert.True(attacked);
			Assert.True(MobHurt());
			Done();
		}

		static float Off(Transform t, Vector3 at)
		{
			Vector3 to = at - t.position, fwd = t.forward;
			// Y is dropped from both vectors, so only the turn around the vertical axis is
			// measured, in degrees.
			return Vector3.Angle(new Vector3(fwd.x, 0f, fwd.z), new Vector3(to.x, 0f, to.z));
		}

		[Fact]
		public void TheRegenTowerHealsThePlayerAndTheEyeTowerTurnsToItsTarget()
		{
			BuildPause(40);
			Place("13", 5f, 0f);
			// From 50 hit points, 100 frames of the regen tower must lift the player above 60.
			Play.Ps.hitPoints = 50f;
			Play.Frames(100);
			Assert.True(Play.Ps.hitPoints > 60f);
			var eye = Place("14", -4f, -5f);
			var ai = Play.Get<TowerAI>(eye.transform.Find("Turret").gameObject);
			Play.Key(KeyCode.E);
			for (int f = 0; f < 1500 && ai.target == null; f++) Play.Frames(1);
			// The base, the head and the eye follow the turret's target as it walks.
			var sight = eye.transform.Find("Turret/Sight");
			var e = eye.transform.Find("Head/Eye");
			bool follows = false;
			for (int f = 0; f < 500 && !follows; f++)
			{
				Play.Frames(1);
				// The base must face the target and the head the Sight within 20 degrees, and the
				// eye must point at the Sight within 5.
				follows = ai.target != null && Off(eye.transform.Find("Base"), ai.target.position) < 20f
					&& Off(eye.transform.Find("Head"), sight.position) < 20f && Vector3.Angle(e.forward, sight.position - e.position) < 5f;
			}
			Assert.True(follows);
			Done();
		}

		[Fact]
		public void AGunBoughtInTheBigStoreIsThePlayers()
		{
			BuildPause(10, () =>
			{
				Input.SetKey(KeyCode.S, true);
				// S stays held for at most 300 frames while LicenseGO is still set.
				for (int f = 0; f < 300 && L.LicenseGO; f++) Play.Frames(1);
				Input.SetKey(KeyCode.S, false);
			});
			Play.Key(KeyCode.E);
			KillWaveUntil(() => L.BigStoreGO.activeSelf);
			Play.Frames(400);
			Play.Click("WINDOWON", 40);
			int storeScore = -1;
			// Waits until storeScore is unchanged across 30 frames before recording it.
			while (storeScore != Play.Ps.storeScore) { storeScore = Play.Ps.storeScore; Play.Frames(30); }
			Play.Click(Loc(297));
			int group = GUI.Drawn.FindIndex(r => r.tooltip == "0#ITEM_BUTTON");
			// Clicks the first Button drawn at or after the first item's tooltip record.
			GUI.ClickAt(GUI.Drawn.FindIndex(group, r => r.kind == "Button"));
			Play.Frames(2);
			Play.Click(Loc(287), 20);
			// The bought item costs 20 store points.
			Assert.Equal(storeScore - 20, Play.Ps.storeScore);
			Play.Click("WINDOWON", 30);
			var inv = Play.Get<InventoryScript>(L.Player);
			// The bought gun must sit in slot 2 under GunPlace, and Alpha1 and Alpha2 select slots
			// 1 and 2.
			var gun = (Transform)inv.Guns[2];
			Assert.Equal("Shotgun(Clone)", gun.name);
			Assert.Equal("GunPlace", gun.parent.name);
			Play.Key(KeyCode.Alpha1);
			Assert.Equal(1, inv.ActiveGunIndex);
			Play.Key(KeyCode.Alpha2);
			Assert.Equal(2, inv.ActiveGunIndex);
			Assert.Same(gun, inv.ActiveGun);
			Done();
		}
	}
}
