using System.Reflection;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	/// <summary>
	/// Towers and stores of the level: the gun tower (and its upgrade) the TowerStore sells, a
	/// rock tagged Environment that locks placement, the BigStore's four lists (the shotgun, which
	/// needs a licence; the tower upgrade; the perk store's items; rifle ammo and a dear item), the
	/// licence pickup, and the last wave opening the BigStore with its goals.
	/// </summary>
	public static partial class LevelScene
	{
		/// <summary>Mobs' layer: towers look for them there (TowerAI, TowerTentakleScript, KillDestroy).</summary>
		public const int MobLayer = 8;
		public static GameObject TowerUpgradePrefab, Rock, LicenseGO;

		static void TowersAndStores()
		{
			MobPrefab.layer = MobLayer;
			// Mobs go for the nearest tower when there is one (cumulative thresholds 0, 0, 9), and
			// attack what they reach (noThink off).
			((MobDataContainer)MobDataPrefab.GetComponent(typeof(MobDataContainer))).priority = new[] { 0, 9 };
			((MobScript)MobPrefab.GetComponent(typeof(MobScript))).noThink = false;
			TowerPrefab = GunTower("GunTower", 10, 0, 40f, 2f);
			TowerUpgradePrefab = GunTower("GunTower2", 15, 30, 40f, 4f);
			var store = (TowerStore)TowerStoreGO.GetComponent(typeof(TowerStore));
			store.towers = new[] { TowerPrefab };
			Rock = Obj("Rock", null, new Vector3(8f, -6f, 8f), "Environment");
			Rock.AddComponent<BoxCollider>().size = new Vector3(3f, 3f, 3f);

			// The store sells the shotgun (in a weapon list slot of its own), the tower upgrade, the
			// perk store's items (more bullets, the pull, and the active perks: portal, slow motion,
			// chainsaw; by row and place in it) and the rifle's ammo.
			var lists = new System.Collections.Generic.List<WeaponList>(Msc.weaponList);
			lists.Add(new WeaponList { gunGO = new[] { ShotgunPickup }, ammoGO = AmmoDrop("ShotgunAmmo", 2, 16) });
			Msc.weaponList = lists.ToArray();
			int gunSlot = lists.Count - 1;
			var big = (BigStore)BigStoreGO.GetComponent(typeof(BigStore));
			big.topButtonsIndices = new[] { 297, 298, 299, 300 };
			big.itemsBase = new[]
			{
				new ItemsBase { slot = new ItemsSlot[0] },
				new ItemsBase { slot = new[] { new ItemsSlot { item = new[] { TowerPrefab, TowerUpgradePrefab } } } },
				new ItemsBase { slot = new ItemsSlot[0] },
				new ItemsBase { slot = new[] { new ItemsSlot { item = new[] { AmmoPickup, AmmoPickup } } } },
			};
			big.storeButtonsList = new[]
			{
				List(Button(gunSlot, 0, 20, true)),
				List(Button(0, 0, 0, false, 1)),
				List(Button(0, 0, 0, false), Button(1, 0, 0, false), Button(2, 0, 0, false), Button(2, 1, 0, false), Button(2, 2, 0, false)),
				List(Button(0, 0, 10, false), Button(0, 1, 5000, false)),
			};
			big.goals = new Goal[6];
			for (int i = 0; i < 6; i++) big.goals[i] = new Goal { name = "goal" + i, index = 301 + i, soulsGoal = i == 5, inGoalsString = "" };
			big.perksScr = (PowerUpStore)store.perksStore.GetComponent(typeof(PowerUpStore));
			Textures(big);
			var last = (nextState)StatePrefabs[StatePrefabs.Length - 1].GetComponent(typeof(nextState));
			last.addAfterStateStore = true;
			last.goalsData = new GoalsData[6];
			for (int i = 0; i < 6; i++) last.goalsData[i] = new GoalsData { minGoalsData = 0f, maxGoalsData = 1000f, scoreForMaxAchieve = 50f };

			// The licence for the store's gun, lying behind the player.
			LicenseGO = Obj("GunLicense", null, new Vector3(0f, -5.6f, -4f));
			LicenseGO.AddComponent<SphereCollider>().isTrigger = true;
			Add<License>(LicenseGO, l => { l.itemType = ItemType.Gun; l.itemIndex = 0; });
		}

		/// <summary>A tower's turret that turns to the nearest mob (kept level) and fires a raycast gun.</summary>
		static GameObject Turret(GameObject tower, float damage)
		{
			var turret = Obj("Turret", tower, new Vector3(0f, 0.62f, 0f));
			var gun = Obj("TowerGun", turret);
			var muzzle = Obj("Muzzle", gun, new Vector3(0f, 0f, 1.2f));
			Add<AmmoScript>(muzzle, a =>
			{
				a.ammoMainType = AmmoMainType.raycast;
				a.attackParameters.damage = damage;
				a.attackParameters.distance = 25f;
			});
			Add<WeaponScript>(gun, w =>
			{
				w.gunType = GunType.tower;
				w.AmmoInitObject = muzzle.transform;
				w.ammoMainType = AmmoMainType.raycast;
				w.rate = 2f;
				w.maxBulletsPerClip = w.bulletsInClip = 10;
				w.overheat.maxheat = 100f;
			});
			Add<TowerAI>(turret, t =>
			{
				t.visionRadius = 20f;
				t.turnSpeed = 10f;
				t.weaponSlot = gun;
				t.attackBumpAngle = 15f;
				t.aimingType = t.mainAimingType = AimingType.nearest;
				t.blockAxes = new boolVector3(true, false, false);
			});
			return turret;
		}

		/// <summary>A tower with a turret that turns to mobs (kept level) and fires a raycast gun.</summary>
		static GameObject GunTower(string name, int cost, int storeCost, float weight, float damage)
		{
			return Prefab(name, go =>
			{
				go.tag = "Tower";
				go.layer = TowerLayer;
				go.AddComponent<SphereCollider>().radius = 1f;
				var turret = Turret(go, damage);
				var w = (WeaponScript)turret.transform.Find("TowerGun").GetComponent(typeof(WeaponScript));
				w.autoOrNot = AutoOrNot.auto;
				w.burstOrSingleShot = BurstOrSingleShot.singleshot;
				// After each volley the tower picks its target anew.
				Add<OneTargetOneShot>(turret);
				Add<TowerScript>(go, t =>
				{
					t.scoreCost = cost;
					t.storeScoreCost = storeCost;
					t.weight = weight;
					t.icon = Tex(name + "Icon");
					t.iconForBigStore = t.icon;
					t.Parts = new[] { turret };
				});
				Add<TowerLifeControl>(go, t => t.textureHP = Tex("towerHP"));
				Add<PlaceTowerChecker>(go);
			});
		}

		/// <summary>A list of buttons, three to a row.</summary>
		static BSItemList List(params BigStoreButton[] buttons)
		{
			for (int i = 0; i < buttons.Length; i++) buttons[i].iconPosCoeffs = new Vector2(0.1f + 0.3f * (i % 3), 0.1f + 0.4f * (i / 3));
			return new BSItemList { name = string.Empty, button = buttons };
		}

		static BigStoreButton Button(int slot, int index, int cost, bool needLicence, int level = 0)
		{
			var b = new BigStoreButton { itemsBaseSlot = slot, indexInSlot = index, cost = cost, needLisense = needLicence, level = level };
			Fill(b, 0);
			b.@params = new float[3];
			b.iconSizeCoeffs = Vector2.one;
			b.icon = Tex("item" + cost);
			b.indexInLang = 307;
			return b;
		}

		/// <summary>Blank textures and silent clips for every art field still unset.</summary>
		static void Textures(Component c)
		{
			foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.FieldType == typeof(Texture2D) && f.GetValue(c) == null) f.SetValue(c, Tex(f.Name));
				if (f.FieldType == typeof(AudioClip) && f.GetValue(c) == null) f.SetValue(c, Clip(f.Name));
			}
		}
	}
}
