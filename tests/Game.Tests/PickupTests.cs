/*
 * Boots level 1 fresh and spawns pickup and bonus prefabs beside the player, or drives the perk
 * store through Q and button mouse messages. Walk is the common path: it drops a prefab, moves the
 * player onto it and runs frames. The tests then read InventoryScript and PlayerScript, the time
 * scale, and whether the pickup has destroyed itself. Checks such as go == null rely on
 * UnityEngine.Object's overloaded equality, which is true for destroyed objects. Lying and Pull
 * find what lies on a layer and hold Space until it is gone, while Buy and Choose press perk store
 * buttons. Every test ends with the engine's error list, through Done or, in the last test, a
 * narrower check.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using L = Host.LevelScene;

namespace Game.Tests
{
	/// <summary>Pickups, bonuses and perks in level 1: what the player walks into, the perk bar and
	/// key, the perk store.</summary>
	public class PickupTests
	{
		/// <summary>
		/// Used only by Done, to print errors before failing.
		/// </summary>
		readonly ITestOutputHelper output;
		public PickupTests(ITestOutputHelper output) { this.output = output; }

		/// <summary>
		/// Looked up again on each read, so it follows the current player after a reboot.
		/// </summary>
		static InventoryScript Inv { get { return Play.Get<InventoryScript>(L.Player); } }

		static void NewGame()
		{
			// Always level 1, with the same settings file written into the fresh save folder
			// before the boot.
			Play.Fresh(1, dir => File.WriteAllLines(Path.Combine(dir, "Settings.k"), new[]
			{
				"PlayerName", "redbloodon", "0.5", "0.3", "1024", "768", "False", "3", "wasdControl", "True", "True", "True"
			}));
			Input.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
			Play.Frames(5);
		}

		/// <summary>Drops the prefab beside the player, as a killed mob does, and walks the player
		/// onto it.</summary>
		static GameObject Walk(GameObject prefab, int frames = 5)
		{
			// Four units along +x from the player.
			var go = (GameObject)Object.Instantiate(prefab, L.Player.transform.position + new Vector3(4f, 0f, 0f), Quaternion.identity);
			// Two frames let the spawned object start before the player arrives.
			Play.Frames(2);
			// The position is read after those frames, in case the object moved.
			var at = go.transform.position;
			// Only X and Z are taken from the pickup, so the player keeps its own height.
			L.Player.transform.position = new Vector3(at.x, L.Player.transform.position.y, at.z);
			Play.Frames(frames);
			return go;
		}

		void Done()
		{
			Play.NoErrors(output);
		}

		[Fact]
		public void PickupsGiveWhatTheyHoldAndGo()
		{
			NewGame();
			var gun = Walk(L.ShotgunPickup);
			// The shotgun becomes gun slot 2 and the active gun, hangs under GunPlace and loses
			// its collider.
			Assert.Same(gun.transform, Inv.Guns[2]);
			Assert.Equal(2, Inv.ActiveGunIndex);
			Assert.Equal("GunPlace", gun.transform.parent.name);
			Assert.True(gun.collider == null);
			var ammo = Walk(L.AmmoPickup);
			// Ammo slot 1 holds 100 after the ammo pickup.
			Assert.Equal(100, Inv.Ammo[1]);
			Assert.True(ammo == null);
			// Damage is dealt first so the medkit's exact +30 can show below the maximum.
			L.Player.SendMessage("ApplyDamage", 50f);
			float hp = Play.Ps.hitPoints;
			var med = Walk(L.MedKitPickup);
			Assert.Equal(hp + 30f, Play.Ps.hitPoints);
			Assert.True(med == null);
			var life = Walk(L.SecondLifePickup);
			Assert.True(Play.Ps.secondLife);
			Assert.True(life == null);
			// Fifty frames let the score pickup finish before the count is read.
			var crystal = Walk(L.StoreScorePickup, 50);
			Assert.Equal(50, Play.Ps.storeScore);
			// The crystal is gone 150 frames later.
			Play.Frames(150);
			Assert.True(crystal == null);
			var cell = Walk(L.CellPickup);
			// The cell holds one child right after it is taken.
			Assert.Equal(1, cell.transform.childCount);
			Play.Frames(200);
			Assert.True(cell == null);
			var gift = Walk(L.TowerPickup, 40);
			// The tower gift activates the first button of the store's second row and puts
			// TowerUpgradePrefab first in the tower store.
			var button = Play.Get<BigStore>(L.BigStoreGO).storeButtonsList[1].button[0];
			Assert.Equal(BSItemState.Active, button.state);
			Assert.Same(L.TowerUpgradePrefab, Play.Get<TowerStore>(L.TowerStoreGO).towers[0]);
			Assert.True(gift == null);
			// Saving stays locked while a tower gift lies untaken, and a gift that expires unlocks it.
			var save = Play.Get<nz>(GameObject.Find("Save"));
			Assert.False(save.lockSave);
			var lying = (GameObject)Object.Instantiate(L.TowerPickup, L.Player.transform.position + new Vector3(-8f, 0f, 0f), Quaternion.identity);
			// The lifetime is shortened so this untaken gift runs out within the 100 frames waited
			// below.
			Play.Get<BonusBahaviourLifetime>(lying).lifeTime = 2f;
			Walk(L.TowerPickup, 40);
			Assert.True(save.lockSave);
			Play.Frames(100);
			Assert.True(lying == null);
			Assert.False(save.lockSave);
			Done();
		}

		[Fact]
		public void TimedBonusesChangeThePlayerThenUndoIt()
		{
			NewGame();
			var rifle = Play.Get<WeaponScript>(Inv.ActiveGun.gameObject);
			// Baseline values, taken before any bonus.
			float damage = Play.Ps.gunDamageCoef, spread = Play.Ps.gunSpreadCoef, speed = Play.Ps.speed, reload = rifle.reloadTime;
			// The four bonuses are taken one after another, five frames each.
			var taken = new[] { Walk(L.DamageBonus), Walk(L.SpreadBonus), Walk(L.SpeedBonus), Walk(L.StatsBonus) };
			// Damage is multiplied by 1.5, spread divided by 1.5 and speed multiplied by 1.5.
			Assert.Equal(damage * 1.5f, Play.Ps.gunDamageCoef, 3);
			Assert.Equal(spread / 1.5f, Play.Ps.gunSpreadCoef, 3);
			Assert.Equal(speed * 1.5f, Play.Ps.speed, 3);
			Assert.True(rifle.reloadTime < reload);
			// After 300 frames every changed value is back to its baseline.
			Play.Frames(300);
			Assert.Equal(damage, Play.Ps.gunDamageCoef, 3);
			Assert.Equal(spread, Play.Ps.gunSpreadCoef, 3);
			Assert.Equal(speed, Play.Ps.speed, 3);
			Assert.Equal(reload, rifle.reloadTime, 3);
			Assert.All(taken, go => Assert.True(go == null));
			Done();
		}

		[Fact]
		public void TimeBonusesSlowOrSpeedTheGameForTheirTime()
		{
			NewGame();
			var slow = Walk(L.TimeBonus, 40);
			// The time bonus sets the time scale to 0.3 and raises the slowing flag, both read
			// after 40 frames.
			Assert.Equal(0.3f, Time.timeScale);
			Assert.True(MainSettingsController.slowing);
			Play.Frames(500);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(slow == null);
			var fast = Walk(L.TimeScaleBonus);
			// The time-scale bonus speeds the game to 1.5, and 150 frames later it is back to 1.
			Assert.Equal(1.5f, Time.timeScale);
			Play.Frames(150);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(fast == null);
			Done();
		}

		[Fact]
		public void RegenerationHealsForItsTime()
		{
			NewGame();
			// Damage first, so the healing has room to show.
			L.Player.SendMessage("ApplyDamage", 60f);
			float hp = Play.Ps.hitPoints;
			var regen = Walk(L.RegenBonus, 100);
			// More than 15 points healed in 100 frames.
			Assert.True(Play.Ps.hitPoints > hp + 15f);
			Play.Frames(100);
			Assert.True(regen == null);
			hp = Play.Ps.hitPoints;
			Play.Frames(100);
			// Once the bonus is gone, healing stops.
			Assert.Equal(hp, Play.Ps.hitPoints);
			Done();
		}

		[Fact]
		public void BadBoxDriftsToThePlayerAndInvertsItsMoves()
		{
			NewGame();
			// Eight units along +x, with no walking; the box reaches the player on its own.
			var box = (GameObject)Object.Instantiate(L.BadBox, L.Player.transform.position + new Vector3(8f, 0f, 0f), Quaternion.identity);
			Play.Frames(150);
			// The box's model child is gone and the player carries a BonusMoveInvert.
			Assert.True(box.transform.Find("korobka_bad") == null);
			Assert.NotNull(L.Player.GetComponent(typeof(BonusMoveInvert)));
			float x = L.Player.transform.position.x;
			// Pushing right for 20 frames moves the player toward -x.
			Input.SetAxis("Horizontal", 1f);
			Play.Frames(20);
			Input.SetAxis("Horizontal", 0f);
			Assert.True(L.Player.transform.position.x < x);
			Play.Frames(150);
			// After 150 more frames the effect is removed and the box is destroyed.
			Assert.Null(L.Player.GetComponent(typeof(BonusMoveInvert)));
			Assert.True(box == null);
			Done();
		}

		[Fact]
		public void SlowAreaSlowsNearMobsForItsTime()
		{
			NewGame();
			GameObject mob = null;
			// Waits up to 300 frames for the first clown to appear.
			for (int i = 0; i < 300 && mob == null; i++)
			{
				Play.Frames(1);
				mob = GameObject.FindWithTag("clown1");
			}
			var mobScr = Play.Get<MobScript>(mob);
			float speed = mobScr.movingSpeed;
			// Tower mode is taken with a single frame, leaving its box to be checked at the end.
			var tower = Walk(L.TowerModeBonus, 1);
			// The slow area is dropped near the mob, with the player four units to one side and
			// two behind it.
			L.Player.transform.position = mob.transform.position + new Vector3(-4f, 0f, -2f);
			var slow = Walk(L.SlowBonus, 10);
			// The mob is slowed to 0.3 of its speed, and after 250 frames its speed is restored.
			Assert.Equal(speed * 0.3f, mobScr.movingSpeed, 3);
			Play.Frames(250);
			Assert.Equal(speed, mobScr.movingSpeed, 3);
			Assert.True(slow == null);
			// Tower mode messages towers that have no receiver for them; the taken box stays, bare.
			Assert.True(tower.collider == null && tower.renderer == null);
			Done();
		}

		/// <summary>
		/// Active objects with a collider on that layer, meaning ones still lying on the ground to
		/// be taken.
		/// </summary>
		static GameObject[] Lying(int layer) { return Engine.AllObjects.Where(g => g.layer == layer && g.activeInHierarchy && g.collider).ToArray(); }

		// Holds Space until nothing lies on that layer; the frames it took.
		static int Pull(int layer)
		{
			Input.SetKey(KeyCode.Space, true);
			int f = 0;
			// Counts up to 300 frames while anything still lies on the layer.
			for (; f < 300 && Lying(layer).Length > 0; f++) Play.Frames(1);
			Input.SetKey(KeyCode.Space, false);
			// Fails if the 300 frames ran out first.
			Assert.Empty(Lying(layer));
			return f;
		}

		[Fact]
		public void SpaceDrawsInTheSoulsAndDropsOfKilledMobs()
		{
			NewGame();
			// Waits up to 400 frames for two clowns.
			for (int i = 0; i < 400 && GameObject.FindGameObjectsWithTag("clown1").Length < 2; i++) Play.Frames(1);
			Input.TypeText("armageddon");
			// Waits up to 300 frames for items to lie on the item layer after the typed text.
			for (int i = 0; i < 300 && Lying(L.ItemLayer).Length == 0; i++) Play.Frames(1);
			Assert.NotEmpty(Lying(L.ItemLayer));
			// The build pause holds the player; in the next wave it pulls again. A soul 6 units off
			// comes at 2.5 units a frame and is caught (a smaller one would swing past for ever).
			Play.Key(KeyCode.E);
			for (int i = 0; i < 400 && GameObject.FindGameObjectsWithTag("clown1").Length < 2; i++) Play.Frames(1);
			// Kills one clown of the next wave outright.
			GameObject.FindWithTag("clown1").SendMessage("ApplyDamage", 1000f);
			Play.Frames(2);
			// The last soul found is the one the clown just dropped; the player is put six units
			// from it along +x.
			var soul = Lying(L.SoulLayer).Last().transform.position;
			L.Player.transform.position = new Vector3(soul.x + 6f, L.Player.transform.position.y, soul.z);
			// The soul must arrive within 1 to 30 frames.
			Assert.InRange(Pull(L.SoulLayer), 1, 30);
			Pull(L.ItemLayer);
			// The score after both pulls.
			Assert.Equal(75, Play.Ps.score);
			Done();
		}

		static PowerUpStore Perks { get { return Play.Get<PowerUpStore>(L.PerksStoreGO); } }

		[Fact]
		public void PerkStoreOpensOnQSellsALevelAndQEscOrTabCloseIt()
		{
			NewGame();
			var towers = Play.Get<TowerStore>(L.TowerStoreGO);
			// Enough for the first level, at a cost of 30.
			Play.Ps.storeScore = 100;
			int max = Inv.MaxAmmoCount[1];
			Play.Key(KeyCode.Q);
			Assert.True(L.PerksStoreGO.activeSelf && towers.perkStoreMode);
			// The game is frozen while the store is open.
			Assert.Equal(0f, Time.timeScale);
			var button = (GameObject)Perks.buttonsGO[0];
			Assert.Equal("30", Play.Get<TextMesh>(button.transform.Find("textCost").gameObject).text);
			// The down and up messages together make one click on the first button.
			button.SendMessage("OnMouseDown");
			button.SendMessage("OnMouseUp");
			Play.Frames(2);
			Assert.Equal(70, Play.Ps.storeScore);
			Assert.Equal(1, Perks.firstRow[0].level);
			// Integer maximum grows by half: a maximum of 60 becomes 90.
			Assert.Equal(max + max / 2, Inv.MaxAmmoCount[1]);
			// The next level costs 60.
			Assert.Equal("60", Play.Get<TextMesh>(button.transform.Find("textCost").gameObject).text);
			Play.Key(KeyCode.Q);
			// Q again closes the store and restarts time.
			Assert.False(L.PerksStoreGO.activeSelf || towers.perkStoreMode);
			Assert.Equal(1f, Time.timeScale);
			foreach (var key in new[] { KeyCode.Tab, KeyCode.Escape })
			{
				Play.Key(KeyCode.Q);
				Assert.True(L.PerksStoreGO.activeSelf);
				Play.Key(key);
				Assert.False(L.PerksStoreGO.activeSelf || towers.perkStoreMode);
			}
			// The store leaves no plane_z clone behind when it closes.
			Assert.DoesNotContain(Engine.AllObjects, g => g.name == "plane_z(Clone)");
			Done();
		}

		// In the perk store: buys the button's next level (buttons run row by row), or switches
		// to the owned active perk of that number.
		static void Buy(int button)
		{
			// Only the last five buttons count: with ten buttons, Buy(2) presses index 7.
			var go = (GameObject)Perks.buttonsGO[Perks.buttonsGO.length - 5 + button];
			go.SendMessage("OnMouseDown");
			go.SendMessage("OnMouseUp");
			Play.Frames(5);
		}

		static void Choose(int number)
		{
			// Clicks the store's ActivePerk object of that number, then gives it five frames.
			Play.Mouse("Technical/Main Camera/PerksStore/ActivePerk" + number, "OnMouseDown", "OnMouseUp");
			Play.Frames(5);
		}

		[Fact]
		public void HitsFillThePerkBarAndThePerkKeySummonsTheChosenPortal()
		{
			NewGame();
			GameObject mob = null;
			for (int i = 0; i < 300 && !mob; i++) { Play.Frames(1); mob = GameObject.FindWithTag("clown1"); }
			// The player steps in front of the clown, which then lies ahead in the aim.
			L.Player.transform.position = new Vector3(mob.transform.position.x, L.Player.transform.position.y, mob.transform.position.z - 10f);
			Input.SetKey(KeyCode.Mouse0, true);
			// Fires for up to 200 frames until the first hit fills some of the bar.
			for (int i = 0; i < 200 && Play.Ps.perkBarValue == 0f; i++) Play.Frames(1);
			Input.SetKey(KeyCode.Mouse0, false);
			Assert.True(Play.Ps.perkBarValue > 0f);
			Play.Ps.storeScore = 1000;
			Play.Key(KeyCode.Q);
			Buy(2);
			// The bought portal becomes the active perk, at index 0.
			Assert.Same(L.PortalPerk, Play.Ps.ActivePerk);
			Assert.Equal(0, Perks.currentActivePerk);
			Play.Key(KeyCode.Q);
			Play.Ps.perkBarValue = 10f;
			// A bar at 10 is too low, and no perk object appears.
			Play.Key(KeyCode.Mouse1);
			Assert.True(Play.Ps.perkInstance == null);
			Play.Ps.perkBarValue = 50f;
			var start = L.Player.transform.position;
			// With the bar at 50, the perk starts, locks damage and takes about 20 from the bar.
			Play.Key(KeyCode.Mouse1, 5);
			Assert.True(Play.Ps.perkInstance != null && Play.Ps.lockDamage);
			Assert.InRange(Play.Ps.perkBarValue, 29f, 30f);
			Play.Frames(100);
			// Within 100 frames the portal has moved the player more than two units, and damage is
			// unlocked again.
			Assert.True((L.Player.transform.position - start).magnitude > 2f);
			Assert.False(Play.Ps.lockDamage);
			Assert.True(Play.Ps.perkInstance == null);
			Done();
		}

		[Fact]
		public void PerkButtonsSwitchToSlowMotionOrTheChainsaw()
		{
			NewGame();
			Play.Ps.storeScore = 1000;
			Play.Key(KeyCode.Q);
			Buy(3);
			Buy(4);
			// Buying the chainsaw puts it in gun slot 20 and marks the active perk as one with a
			// weapon.
			Assert.True(Play.Ps.activePerkWithWeapon);
			Assert.Equal("Chainsaw(Clone)", ((Transform)Inv.Guns[20]).name);
			// Choosing number 1 switches to slow motion and clears the weapon flag.
			Choose(1);
			Assert.Same(L.SlowmoPerk, Play.Ps.ActivePerk);
			Assert.False(Play.Ps.activePerkWithWeapon);
			Play.Key(KeyCode.Q);
			Play.Ps.perkBarValue = 50f;
			var gun = Inv.activeGunWeaponScript;
			Play.Key(KeyCode.Mouse1, 40);
			Assert.Equal(0.3f, Time.timeScale);
			Assert.NotNull(gun.GetComponent(typeof(ShootingSpeedIncrease)));
			// The fire rate is divided by the time scale: at 0.3, rate is normalRate / 0.3, so
			// shots keep their pace in real time.
			Assert.Equal(gun.normalRate / 0.3f, gun.rate, 2);
			Play.Key(KeyCode.Q);
			Choose(2);
			Play.Key(KeyCode.Q);
			Play.Ps.perkBarValue = 50f;
			// With the chainsaw chosen, holding the perk key switches to slot 20 and saws until
			// the key is released.
			Input.SetKey(KeyCode.Mouse1, true);
			Play.Frames(10);
			Assert.Equal(20, Inv.ActiveGunIndex);
			Assert.True(Play.Ps.Chainsawing);
			Input.SetKey(KeyCode.Mouse1, false);
			Play.Frames(2);
			Assert.False(Play.Ps.Chainsawing);
			Done();
		}

		[Fact]
		public void BoughtChainsawLeavesTheGunInHandAndThePerkKeyLendsItUntilTheBarRunsDown()
		{
			NewGame();
			int gun = Inv.ActiveGunIndex;
			Play.Ps.storeScore = 1000;
			Play.Key(KeyCode.Q);
			Buy(4);
			Play.Key(KeyCode.Q, 5);
			Assert.Equal("Chainsaw(Clone)", ((Transform)Inv.Guns[20]).name);
			// Buying the chainsaw does not take the gun out of the player's hand.
			Assert.Equal(gun, Inv.ActiveGunIndex);
			Assert.True(Play.Shows("30/ 60"));
			Play.Key(KeyCode.Return, 50);
			// With the bar empty, the perk key only shows a notice.
			Play.Key(KeyCode.Mouse1, 30);
			Assert.True(Play.Shows("not full enough"), Play.Screen());
			Input.TypeText("perkup");
			Play.Frames(2);
			Input.SetKey(KeyCode.Mouse1, true);
			Play.Frames(10);
			Assert.Equal(20, Inv.ActiveGunIndex);
			// The held key has started draining the bar.
			Assert.True(Play.Ps.perkBarValue < 100f);
			Play.Ps.perkBarValue = 20f;
			// Waits up to 100 frames for sawing to stop on its own once the bar runs low.
			for (int i = 0; i < 100 && Play.Ps.Chainsawing; i++) Play.Frames(1);
			Assert.True(Play.Ps.perkBarValue <= 10f);
			// The gun held before returns to the player's hand.
			Assert.Equal(gun, Inv.ActiveGunIndex);
			Input.SetKey(KeyCode.Mouse1, false);
			// The chainsaw perk has no perk object, and PlayerScript.cancelChainsawing, unlike the
			// key's release, sends DestroyGO to it unchecked: the game's own error, left as it is.
			Assert.All(Engine.Errors, e => Assert.Contains("cancelChainsawing", e));
		}
	}
}
