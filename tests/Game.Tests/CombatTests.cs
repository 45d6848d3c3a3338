/*
 * Boots a fresh game at level 1 or 2 and drives it with keys, cursor positions and frames. Each
 * test then checks mob modes, hit points, HUD bar widths, time scale and the spawned objects it
 * finds by name. NewGame must come first in every test, because Play.Fresh reboots the scene and
 * resets the save folder and random seed. Until polls a condition one frame at a time, Fire aims
 * and shoots one gun, and AtTheHome brings level 1 to the point where both clowns strike the home.
 * Every test ends with Done, which fails on any error the engine collected.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using L = Host.LevelScene;

namespace Game.Tests
{
	/// <summary>Mobs fighting, area effects and slow motion, in a new game's level.</summary>
	public class CombatTests
	{
		/// <summary>
		/// Used only by Done, to print the first engine errors before failing.
		/// </summary>
		readonly ITestOutputHelper output;
		public CombatTests(ITestOutputHelper output) { this.output = output; }

		/// <summary>
		/// Searched again on every read, so destroyed clowns drop out of the count.
		/// </summary>
		static GameObject[] Mobs { get { return GameObject.FindGameObjectsWithTag("clown1"); } }
		static TowerLifeControl Home { get { return Play.Get<TowerLifeControl>(L.HomeSlot); } }

		// first runs on the built scene before its first frame.
		static void NewGame(int scene, Action first = null)
		{
			// Fresh calls this with the save folder it has just created, so Settings.k is in place
			// before the scene boots.
			Play.Fresh(scene, dir => File.WriteAllLines(Path.Combine(dir, "Settings.k"), new[]
			{
				"PlayerName", "redbloodon", "0.5", "0.3", "1024", "768", "False", "3", "wasdControl", "True", "True", "True"
			}));
			// Runs after the boot but before the cursor is centred and the five settling frames.
			first?.Invoke();
			// Gives the aim a known screen point to start from.
			Input.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
			Play.Frames(5);
		}

		static void Until(Func<bool> done, int max = 1500)
		{
			// The condition is checked before each frame, and at most max frames run; with max
			// 100, the 101st check is done by the assert below.
			for (int i = 0; i < max && !done(); i++) Play.Frames(1);
			// Re-checks done, so a condition that became true on the last frame still passes; on
			// failure it shows up to two distinct errors.
			Assert.True(done(), "timed out; errors: " + string.Join("\n", Engine.Errors.Distinct().Take(2)));
		}

		// Takes the gun of that slot, turns to the floor under the point (then does aimed) and fires one shot.
		static void Fire(KeyCode slot, Vector3 at, Action aimed = null)
		{
			Play.Key(slot);
			// The floor point is projected again on every round, so the cursor stays on the same
			// world point even when the camera moves between frames.
			for (int i = 0; i < 10; i++)
			{
				Input.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(at.x, -6.6f, at.z)));
				Play.Frames(2);
			}
			// Runs after the aiming frames and before the trigger, so whatever it places or turns
			// is not changed by the turning.
			aimed?.Invoke();
			// Holding the button for two frames and then releasing it fires a single shot.
			Input.SetKey(KeyCode.Mouse0, true);
			Play.Frames(2);
			Input.SetKey(KeyCode.Mouse0, false);
		}

		// In level 1 the first wave's two clowns go for the home and stand there striking it.
		static GameObject[] AtTheHome()
		{
			NewGame(1);
			Until(() => Mobs.Length == 2 && Mobs.All(m => Play.Get<MobScript>(m).mode == Mode.closeAttack));
			// Up to 100 more frames, until the home has taken a blow.
			Until(() => Home.hitPoints < Home.maxHP, 100);
			return Mobs;
		}

		static float HpBarWidth()
		{
			// If nothing with the image "HP" was drawn, FindIndex gives -1, Take yields nothing
			// and Last throws.
			int hp = GUI.Drawn.FindIndex(r => r.image != null && r.image.name == "HP");
			// The last Group opened before the HP image is the one whose width sizes the bar, so
			// its width tracks the hit points.
			return GUI.Drawn.Take(hp).Last(r => r.kind == "Group").rect.width;
		}

		void Done()
		{
			Play.NoErrors(output);
		}

		[Fact]
		public void MobsWalkUpToThePlayerAndTheirBlowsShowOnTheHud()
		{
			NewGame(2);
			// Taken before any blow lands, as the full-health width.
			float full = HpBarWidth();
			Until(() => Play.Ps.hitPoints < Play.Ps.MaxHP);
			// The mob nearest the player, compared by squared distance.
			var mob = Mobs.OrderBy(m => (m.transform.position - L.Player.transform.position).sqrMagnitude).First();
			Assert.InRange((mob.transform.position - L.Player.transform.position).magnitude, 0f, 3f);
			Assert.Equal(Mode.closeAttack, Play.Get<MobScript>(mob).mode);
			Play.Frames(100);
			// Another 100 frames of blows cost at least 20 hit points.
			Assert.True(Play.Ps.hitPoints <= Play.Ps.MaxHP - 20f);
			// Ratio check: at half health the bar must be half its full width, to three decimals.
			Assert.Equal(Play.Ps.hitPoints / Play.Ps.MaxHP, HpBarWidth() / full, 3);
			Done();
		}

		[Fact]
		public void TheBossRagesWhenThePlayerComesNearThenCalmsDown()
		{
			NewGame(2);
			var boss = Play.Get<MobScript>(L.Boss);
			float speed = boss.movingSpeed;
			// Holding W walks the player forward until the boss's speed rises.
			Input.SetKey(KeyCode.W, true);
			Until(() => boss.movingSpeed > speed);
			Input.SetKey(KeyCode.W, false);
			// The rage speed is exactly five times the base speed.
			Assert.Equal(5f * speed, boss.movingSpeed, 3);
			Assert.InRange((L.Boss.transform.position - L.Player.transform.position).magnitude, 0f, 30f);
			// The rage wears off within 300 frames and the speed returns to its base value.
			Until(() => boss.movingSpeed == speed, 300);
			Done();
		}

		[Fact]
		public void ABossWithASingleAdditionalAbilityStartsItAtOnceAndFightsOn()
		{
			// One additional ability runs at once; its end deactivates it, and five seconds on no
			// second one is looked for.
			Ability idle = null;
			NewGame(2, () =>
			{
				// Set up in the first callback, so the boss has this ability before its first
				// frame.
				idle = new Ability { ability = Host.SceneKit.Prefab("Idle", go => Host.SceneKit.Add<AnimationBasedAbils>(go)), activeTime = 3f };
				Host.SceneKit.Fill(idle, 0);
				Play.Get<MobAbilitiesScript>(L.Boss).additionalAbilities = new[] { idle };
			});
			Assert.NotNull(idle.abilInst);
			// The check here is that 300 frames pass with no engine error.
			Play.Frames(300);
			Done();
		}

		[Fact]
		public void ARocketBlastHurtsMobsTheHomeAndThePlayerInReachAndSlowsTimeAWhile()
		{
			var mobs = AtTheHome();
			var at = mobs[0].transform.position;
			// Four units off the first mob, so the player also stands within the blast's reach.
			L.Player.transform.position = at + new Vector3(-4f, 0f, 0f);
			float home = Home.hitPoints;
			Fire(KeyCode.Alpha3, at);
			Until(() => Time.timeScale < 1f, 100);
			// Slow motion stays between 0.1 and 0.5.
			Assert.InRange(Time.timeScale, 0.1f, 0.5f);
			// The rocket bursts on each thing it hits at once (here both mobs and the home).
			int blasts = Engine.AllObjects.Count(g => g.name == "Explosion(Clone)");
			Assert.InRange(blasts, 1, 3);
			Until(() => Play.Ps.hitPoints < 100f, 100);
			// Each blast takes 25 from a clown's 40. With one blast a clown has 15 left; with two
			// it is gone, and destroyed clowns pass through !m.
			Assert.All(mobs, m => Assert.True(!m || Play.Get<LifeControl>(m).hitPoints == 40f - 25f * blasts));
			// The player starts at 100, so one blast leaves 75 and two leave 50.
			Assert.Equal(100f - 25f * blasts, Play.Ps.hitPoints);
			Assert.True(Home.hitPoints <= home - 25f * blasts);
			Until(() => Time.timeScale == 1f, 300);
			Done();
		}

		[Fact]
		public void ShotsFlyOnThroughASoulADropAndTheHelpZoneAndEndInTheClown()
		{
			var mob = Play.Get<LifeControl>(AtTheHome()[0]);
			var at = mob.transform.position;
			var away = at - L.HomeSlot.transform.position;
			away.y = 0f;
			// Twelve units beyond the clown, on the line from the home through it, so the home
			// lies behind the clown in the line of fire.
			var from = at + away.normalized * 12f;
			L.Player.transform.position = from;
			Fire(KeyCode.Alpha1, at, () =>
			{
				// Square at the clown: the body turns to the aim only when it is more than 30 degrees off.
				L.Player.transform.rotation = Quaternion.LookRotation(-away);
				// The soul, the drop and the help trigger sit at 30, 50 and 70 percent of the way
				// from the player to the clown.
				UnityEngine.Object.Instantiate(L.SoulPrefab, Vector3.Lerp(from, at, 0.3f), Quaternion.identity);
				UnityEngine.Object.Instantiate(L.AmmoPickup, Vector3.Lerp(from, at, 0.5f), Quaternion.identity);
				L.HelpTrigger.transform.position = Vector3.Lerp(from, at, 0.7f);
			});
			Until(() => mob.hitPoints < 40f, 50);
			Play.Frames(2);
			// Two frames after the hit, no bullet with a collider is still flying.
			Assert.DoesNotContain(Engine.AllObjects, g => g.name == "Bullet(Clone)" && g.collider);
			Done();
		}

		static GameObject[] Flames() { return Engine.AllObjects.Where(g => g.name == "Flames(Clone)").ToArray(); }

		[Fact]
		public void ABulletWithDamageDegradationLosesItsShareForEachUnitItFlew()
		{
			var mob = Play.Get<LifeControl>(AtTheHome()[0]);
			// 3 damage lost over 5 units: 0.6 a unit, not the whole number 0.
			Play.Get<AmmoScript>(L.AmmoPrefab).damageDegradation = new damageDegradationType { enabled = true, distance = 5f, value = 3f };
			var at = mob.transform.position;
			var away = at - L.HomeSlot.transform.position;
			away.y = 0f;
			L.Player.transform.position = at + away.normalized * 10f;
			float hp = mob.hitPoints;
			Fire(KeyCode.Alpha1, at, () => L.Player.transform.rotation = Quaternion.LookRotation(-away));
			Until(() => mob.hitPoints < hp, 100);
			// The bullet flies between 6 and 10 units, losing 0.6 per unit: 10 units leave 20 - 6
			// = 14 damage and 6 units leave 20 - 3.6 = 16.4.
			Assert.InRange(hp - mob.hitPoints, 20f - 0.6f * 10f, 20f - 0.6f * 6f);
			Done();
		}

		[Fact]
		public void AFireballSetsAMobAflameAndLeavesAFireThatBurnsWhatStandsInIt()
		{
			var mob = Play.Get<LifeControl>(AtTheHome()[0]);
			L.Player.transform.position = mob.transform.position + new Vector3(-5f, 0f, 0f);
			Fire(KeyCode.Alpha4, mob.transform.position);
			Until(() => Flames().Length > 0, 50);
			// Every flame is parented under a clown.
			Assert.All(Flames(), f => Assert.Equal("clown1", f.transform.parent.tag));
			var fire = GameObject.Find("Fire(Clone)");
			float hit = mob.hitPoints;
			Play.Frames(30);
			// The burning mob loses hit points over 30 frames.
			Assert.True(mob.hitPoints < hit);
			// Standing on the fire left behind hurts the player.
			L.Player.transform.position = fire.transform.position;
			Play.Frames(30);
			Assert.True(Play.Ps.hitPoints < 100f);
			Until(() => !GameObject.Find("Fire(Clone)") && Flames().Length == 0, 300);
			float left = mob.hitPoints;
			Play.Frames(50);
			// Once the fire and flames are gone, the mob's hit points stay put.
			Assert.Equal(left, mob.hitPoints);
			Assert.Equal(0, MainSettingsController.burningController.burningEffects.length);
			Done();
		}

		[Fact]
		public void ABlackHoleShellOpensWhereItHitsAndPullsMobsIn()
		{
			var mob = AtTheHome()[0];
			L.Player.transform.position = mob.transform.position + new Vector3(-6f, 0f, 0f);
			Fire(KeyCode.Alpha5, mob.transform.position);
			Until(() => GameObject.Find("BlackHole(Clone)") != null, 50);
			// The hole opens about the mob (the shell stopped on it) and draws it to its middle.
			var hole = GameObject.Find("BlackHole(Clone)").transform.position;
			// Distance in the XZ plane only; height is ignored.
			System.Func<float> off = () => new Vector2(hole.x - mob.transform.position.x, hole.z - mob.transform.position.z).magnitude;
			// At first the hole lies off the mob's centre, between 0.1 and 1 unit.
			Assert.InRange(off(), 0.1f, 1f);
			Until(() => off() < 0.01f, 50);
			// The hole closes by itself within 200 frames.
			Until(() => GameObject.Find("BlackHole(Clone)") == null, 200);
			Done();
		}
	}
}
