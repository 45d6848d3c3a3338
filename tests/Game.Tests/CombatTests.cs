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
		readonly ITestOutputHelper output;
		public CombatTests(ITestOutputHelper output) { this.output = output; }

		static GameObject[] Mobs { get { return GameObject.FindGameObjectsWithTag("clown1"); } }
		static TowerLifeControl Home { get { return Play.Get<TowerLifeControl>(L.HomeSlot); } }

		static void NewGame(int scene)
		{
			Play.Fresh(scene, dir => File.WriteAllLines(Path.Combine(dir, "Settings.k"), new[]
			{
				"PlayerName", "redbloodon", "0.5", "0.3", "1024", "768", "False", "3", "wasdControl", "True", "True", "True"
			}));
			Input.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
			Play.Frames(5);
		}

		static void Until(Func<bool> done, int max = 1500)
		{
			for (int i = 0; i < max && !done(); i++) Play.Frames(1);
			Assert.True(done(), "timed out; errors: " + string.Join("\n", Engine.Errors.Distinct().Take(2)));
		}

		static GameObject Drop(GameObject prefab, Vector3 at)
		{
			return (GameObject)UnityEngine.Object.Instantiate(prefab, at, Quaternion.identity);
		}

		// In level 1 the first wave's two clowns go for the home and stand there striking it.
		static GameObject[] AtTheHome()
		{
			NewGame(1);
			Until(() => Mobs.Length == 2 && Mobs.All(m => Play.Get<MobScript>(m).mode == Mode.closeAttack));
			Until(() => Home.hitPoints < Home.maxHP, 100);
			return Mobs;
		}

		static float HpBarWidth()
		{
			int hp = GUI.Drawn.FindIndex(r => r.image != null && r.image.name == "HP");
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
			float full = HpBarWidth();
			Until(() => Play.Ps.hitPoints < Play.Ps.MaxHP);
			var mob = Mobs.OrderBy(m => (m.transform.position - L.Player.transform.position).sqrMagnitude).First();
			Assert.InRange((mob.transform.position - L.Player.transform.position).magnitude, 0f, 3f);
			Assert.Equal(Mode.closeAttack, Play.Get<MobScript>(mob).mode);
			Play.Frames(100);
			Assert.True(Play.Ps.hitPoints <= Play.Ps.MaxHP - 20f);
			Assert.Equal(Play.Ps.hitPoints / Play.Ps.MaxHP, HpBarWidth() / full, 3);
			Done();
		}

		[Fact]
		public void TheBossRagesWhenThePlayerComesNearThenCalmsDown()
		{
			NewGame(2);
			var boss = Play.Get<MobScript>(L.Boss);
			float speed = boss.movingSpeed;
			Input.SetKey(KeyCode.W, true);
			Until(() => boss.movingSpeed > speed);
			Input.SetKey(KeyCode.W, false);
			Assert.Equal(5f * speed, boss.movingSpeed, 3);
			Assert.InRange((L.Boss.transform.position - L.Player.transform.position).magnitude, 0f, 30f);
			Until(() => boss.movingSpeed == speed, 300);
			Done();
		}

		[Fact]
		public void ARocketBlastHurtsMobsTheHomeAndThePlayerInReachAndSlowsTimeAWhile()
		{
			var mobs = AtTheHome();
			var at = mobs[0].transform.position;
			L.Player.transform.position = at + new Vector3(-3f, 0f, 0f);
			// It comes down beside the mobs, on the floor.
			var rocket = Drop(L.RocketPrefab, at + new Vector3(0f, 4f, -1.5f));
			rocket.transform.rotation = Quaternion.LookRotation(Vector3.down);
			// Once the rocket has hit, its blast reaches the home the next frame.
			Until(() => rocket == null, 100);
			float home = Home.hitPoints;
			Play.Frames(1);
			Assert.Equal(home - 25f, Home.hitPoints);
			Until(() => Time.timeScale < 1f, 200);
			Play.Frames(40);
			Assert.All(mobs, m => Assert.Equal(15f, Play.Get<LifeControl>(m).hitPoints));
			Assert.Equal(75f, Play.Ps.hitPoints);
			Assert.InRange(Time.timeScale, 0.1f, 0.35f);
			Until(() => Time.timeScale == 1f, 300);
			Done();
		}

		[Fact]
		public void FireBurnsAMobInItAndABurningPlayerLosesHealthUntilTheFlamesGoOut()
		{
			var mob = Play.Get<LifeControl>(AtTheHome()[0]);
			var fire = Drop(L.FirePrefab, mob.transform.position);
			Play.Frames(3);
			Assert.Equal(35f, mob.hitPoints);
			Play.Frames(60);
			Assert.Equal(25f, mob.hitPoints);
			Until(() => fire == null, 200);
			float left = mob.hitPoints;
			Play.Frames(50);
			Assert.Equal(left, mob.hitPoints);

			var flames = Drop(L.FlamesPrefab, L.Player.transform.position);
			flames.transform.parent = L.Player.transform;
			var burning = (BurningEffect)L.Player.AddComponent(typeof(BurningEffect));
			burning.damagePerSecond = 10f;
			burning.burnTime = 2f;
			burning.burningVisual = Play.Get<BurningVisual>(flames);
			Play.Frames(50);
			Assert.InRange(Play.Ps.hitPoints, 88f, 92f);
			Until(() => burning == null, 100);
			Assert.Equal(80f, Play.Ps.hitPoints, 3);
			Assert.True(flames != null);
			Until(() => flames == null, 150);
			Assert.Equal(0, MainSettingsController.burningController.burningEffects.length);
			Done();
		}

		[Fact]
		public void ABlackHolePullsMobsInAndASlowerSlowsThemAWhile()
		{
			var mob = AtTheHome()[0];
			var at = mob.transform.position - new Vector3(4f, 0f, 0f);
			Drop(L.BlackHoleShellPrefab, at);
			Until(() => GameObject.Find("BlackHole(Clone)") != null, 20);
			Until(() => (mob.transform.position - at).magnitude < 3f, 100);
			Until(() => GameObject.Find("BlackHole(Clone)") == null, 200);

			var ms = Play.Get<MobScript>(mob);
			float speed = ms.movingSpeed;
			Drop(L.SlowerPrefab, mob.transform.position);
			Play.Frames(3);
			Assert.Equal(speed * 0.3f, ms.movingSpeed, 3);
			Assert.True(Play.Get<LifeControl>(mob).slowMode);
			Until(() => ms.movingSpeed == speed, 150);
			Assert.False(Play.Get<LifeControl>(mob).slowMode);
			Done();
		}
	}
}
