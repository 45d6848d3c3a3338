using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	/// <summary>
	/// The level's pickups, bonuses and perks: the prefabs a killed mob drops (AssetBase.bonusesSet,
	/// AssetBase.meds, the rifle's ammo), a shotgun lying on the ground, and the perk store
	/// (TowerStore.perksStore) with its three rows: more bullets, stronger pull, and the active
	/// perks (portal, slow motion, chainsaw) that the perk key summons.
	/// </summary>
	public static partial class LevelScene
	{
		public static GameObject ShotgunPickup, AmmoPickup, MedKitPickup, SecondLifePickup, StoreScorePickup, CellPickup, TowerPickup;
		public static GameObject DamageBonus, RegenBonus, SpreadBonus, SpeedBonus, TimeScaleBonus, TimeBonus, InvertBonus, TowerModeBonus, SlowBonus, StatsBonus, BadBox;
		public static GameObject PortalPerk, SlowmoPerk, ChainsawGun, PerksStoreGO;

		static void Pickups()
		{
			ShotgunPickup = Prefab("Shotgun", go =>
			{
				go.tag = "weapon";
				Model(go);
				go.AddComponent<BoxCollider>().isTrigger = true;
				var muzzle = Obj("Muzzle", go, new Vector3(0f, 0f, 1.5f));
				Add<AmmoScript>(muzzle, a =>
				{
					a.ammoMainType = AmmoMainType.raycast;
					a.attackParameters.damage = 15f;
					a.attackParameters.distance = 20f;
					a.ammoNotDestroyedBy = ShotsFlyThrough;
				});
				Add<WeaponScript>(go, w =>
				{
					w.gunType = GunType.player;
					w.Index = w.AmmoType = 2;
					w.AmmoInitObject = muzzle.transform;
					w.ammoMainType = AmmoMainType.raycast;
					w.rate = 2f;
					w.spread = 3f;
					w.maxBulletsPerClip = w.bulletsInClip = 8;
					w.reloadTime = 1f;
					w.icon = Tex("shotgunIcon");
					w.overheat.maxheat = 100f;
				});
				Add<Pickable>(go);
			});
			AmmoPickup = AmmoDrop("RifleAmmo", 1, 50);
			Msc.weaponList[1].ammoGO = AmmoPickup;
			MedKitPickup = Drop("MedKit", go => Add<MedKit>(go, m => { m.HealValue = 30; m.pickSound = Clip("pick"); }));
			SecondLifePickup = Drop("SecondLife", go => Add<MedKitSecondLife>(go));
			StoreScorePickup = Prefab("StoreScore", go =>
			{
				Add<BonusBehaviourRotation>(go);
				Add<BonusBahaviourLifetime>(go, l => l.lifeTime = 60f);
				var crystal = Obj("Crystal", go);
				Model(crystal);
				Pulled(crystal);
				crystal.AddComponent<BoxCollider>().isTrigger = true;
				var sparkle = Obj("Sparkle", crystal);
				sparkle.AddComponent<ParticleEmitter>();
				Add<StoreScore>(crystal, s =>
				{
					s.scoreCount = 50;
					s.onPickParticles = Effect;
					s.particlesGOs = new[] { sparkle };
				});
			});
			CellPickup = Drop("Cell", go => Add<CellBonus>(go, c => { c.activityTime = 4f; c.cellGO = Prefab("CellCage", g => { }); }));
			// A gift box that unlocks the BigStore's first tower button (its upgrade) in the TowerStore.
			TowerPickup = Drop("TowerGift", go =>
			{
				Model(Obj("Gift", go));
				Add<PickableTower>(go, t => { t.type = ItemType.Tower; t.indexInStore = 0; });
			});
			// Bonuses: the boxed ones take a box trigger, the round ones a sphere.
			DamageBonus = Drop("DamageBonus", go => Add<BonusDamageIncrease>(go, b => { b.OnTime = true; b.OnTimeActivityTime = 5f; }), true);
			RegenBonus = Drop("RegenBonus", go => Add<BonusHealthIncrease_regen>(go, b =>
			{
				b.Regen = b.OnTime = true;
				b.OnTimeActivityTime = 3f;
				b.regenPause = 0.5f;
				b.regenHPPerStep = 5f;
			}), true);
			SpreadBonus = Drop("SpreadBonus", go => Add<BonusSpreadDecrease>(go, b => b.OnTime = true), true);
			SpeedBonus = Drop("SpeedBonus", go => Add<BonusInv>(go, b => { b.Speed = b.OnTime = true; b.speedCoeff = 1f; b.speedIncrease = 1.5f; }));
			TimeScaleBonus = Drop("FastTimeBonus", go => Add<BonusSpeedTime>(go, b => { b.activityTime = 4f; b.timeScaleSet = 1.5f; }));
			TimeBonus = Drop("TimeBonus", go => Add<BonusTimeDilation>(go, b => { b.activateTrigger = true; b.activityTime = 5f; b.feedbackParticlesGO = Effect; }));
			InvertBonus = Drop("InvertBonus", go => Add<BonusMoveInvertAdd>(go, b => b.activityTime = 4f));
			TowerModeBonus = Drop("TowerModeBonus", go => Add<BonusTowerMode>(go, b => { b.OnTime = b.CareModeAll = true; b.OnTimeActivityTime = 5f; }), true);
			// Its slowing field (slowmobbingPrefab) is the slower, LevelCombat.
			SlowBonus = Drop("SlowBonus", go => Add<BonusSlowNearMob>(go, b => { b.OnTimeActivityTime = 5f; b.effectRadius = 6f; }));
			StatsBonus = Drop("StatsBonus", go => Add<BonusStats>(go, b =>
			{
				b.MeeleActivation = true;
				b.objects = new[] { Player };
				b.ATK_SPD = 0.5f;
				b.ATK_SPD_DURATION = 3f;
			}));
			// A bad box drifts to the player and inverts its movement. It stays off the pull's layer:
			// once taken it drops its body, which the pull would still look for.
			BadBox = Drop("BadBox", go =>
			{
				go.layer = 0;
				Model(Obj("korobka_bad", go));
				Add<GoodBadBonusScript>(go, g => g.effect = Effect);
				Add<BonusMoveInvertAdd>(go, b => b.activityTime = 3f);
			});
			var assets = (AssetBase)MscGO.GetComponent(typeof(AssetBase));
			assets.bonusesSet = new[] { DamageBonus, RegenBonus, SpreadBonus, SpeedBonus, TimeBonus, InvertBonus, TowerModeBonus, SlowBonus, CellPickup, StoreScorePickup, TowerPickup, StatsBonus, BadBox, TimeScaleBonus };
			assets.meds = new[] { MedKitPickup, SecondLifePickup };
			// The drops' weights (bonuses and meds in percent, in the lists' order; ammo by gun slot:
			// the rifle, the shotgun, the launchers).
			var drops = (InstColtroller)GameStatesPrefab.GetComponent(typeof(InstColtroller));
			drops.bonusInstProb = new float[] { 8f, 8f, 8f, 8f, 7f, 5f, 6f, 8f, 5f, 10f, 5f, 8f, 5f, 9f };
			drops.medsInstProb = new float[] { 80f, 20f };
			drops.masterAmmoInstProb = new float[] { 0f, 4f, 2f, 1f, 1f, 1f };
			assets.teleportStopper = Effect;
			PerkStore();
		}

		/// <summary>A drop: a model with a trigger, drawn by the player's pull, the lifetime and spin
		/// every bonus has, and its own script (added by build).</summary>
		static GameObject Drop(string name, System.Action<GameObject> build, bool box = false)
		{
			return Prefab(name, go =>
			{
				Model(go);
				Pulled(go);
				if (box) go.AddComponent<BoxCollider>().isTrigger = true;
				else go.AddComponent<SphereCollider>().isTrigger = true;
				Add<BonusBahaviourLifetime>(go, l => l.lifeTime = 60f);
				Add<BonusBehaviourRotation>(go);
				build(go);
			});
		}

		/// <summary>Ammo of that type (gun slot) that a killed mob drops.</summary>
		static GameObject AmmoDrop(string name, int type, int value)
		{
			return Drop(name, go => Add<AmmoBonusScr>(go, a => { a.type = type; a.AmmoValue = value; a.pickSound = Clip("pick"); }));
		}

		/// <summary>On the layer the player's pull reads, with the body it pulls by (floating).</summary>
		static void Pulled(GameObject go)
		{
			go.layer = ItemLayer;
			go.AddComponent<Rigidbody>().useGravity = false;
		}

		static void Model(GameObject go)
		{
			go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
		}

		/// <summary>The perk store in front of the camera: rows of items whose levels are the
		/// action prefabs (each with its BonusScript price), and a switch button per active perk.</summary>
		static void PerkStore()
		{
			if (!Msc.textStyle.font) Msc.textStyle.font = new Font("text") { material = new Material(Shader.Find("Font")) };
			PortalPerk = Prefab("PortalPerk", go => Add<ActivePerkPortal>(go, p =>
			{
				p.speed = 40f;
				p.teleportMaterial = new Material(Shader.Find("Teleport"));
				p.explodeEffect = Effect;
			}));
			SlowmoPerk = Prefab("SlowmoPerk", go =>
			{
				Add<BonusTimeDilation>(go, b => { b.activePerkMode = true; b.activityTime = 10f; });
				Add<ActiveAddShootSpeed>(go);
			});
			ChainsawGun = Prefab("Chainsaw", go =>
			{
				go.tag = "weapon";
				Model(go);
				go.AddComponent<BoxCollider>().isTrigger = true;
				var teeth = Obj("Teeth", go, new Vector3(0f, 0f, 1f));
				Add<AmmoScript>(teeth, a =>
				{
					a.ammoMainType = AmmoMainType.raycast;
					a.attackParameters.damage = 50f;
					a.attackParameters.distance = 2f;
					a.ammoNotDestroyedBy = ShotsFlyThrough;
				});
				Add<WeaponScript>(go, ws =>
				{
					ws.gunType = GunType.player;
					ws.Index = 20;
					ws.AmmoType = 0;
					ws.unlimitedAmmo = true;
					ws.shootOnPerkButton = true;
					ws.AmmoInitObject = teeth.transform;
					ws.ammoMainType = AmmoMainType.raycast;
					ws.rate = 10f;
					ws.maxBulletsPerClip = ws.bulletsInClip = 1;
					ws.overheat.maxheat = 100f;
				});
				Add<Pickable>(go);
				teeth.AddComponent<SphereCollider>().isTrigger = true;
				Add<Chainsaw>(teeth, c => { c.chainsawCache = go.transform; c.damage = 50f; c.blood = c.floodyBlood = c.sparks = Effect; });
			});
			Item bullets = Levels("MoreBullets", 30, 308, go => Add<BonusMaxBulletsIncrease>(go, b => b.percentIncrease = 50));
			Item pull = Levels("Pull", 40, 309, go => Add<PerkActivePullIncrease>(go, p => { p.pullUpgrade = true; p.radiusAddValue = 20f; p.speedAddValue = 10f; }));
			Item portal = Levels("Portal", 60, 310, go => Add<TakeActivePerk>(go, t => { t.Perk = PortalPerk; t.subPerkBarValPerSummonPerk = 20f; }));
			Item slowmo = Levels("Slowmo", 60, 311, go => Add<TakeActivePerk>(go, t => { t.Perk = SlowmoPerk; t.subPerkBarValPerSummonPerk = 30f; }));
			Item chainsaw = Levels("ChainsawPerk", 60, 312, go => Add<TakeActivePerk>(go, t => { t.ChainsawPerk = true; t.Weapon = ChainsawGun; t.subPerkBarValPerSummonPerk = 10f; }));
			var material = new Material(Shader.Find("Diffuse"));
			PerksStoreGO = Obj("PerksStore");
			PerksStoreGO.AddComponent<BoxCollider>().size = new Vector3(3f, 2f, 0.1f);
			var store = Add<PowerUpStore>(PerksStoreGO, s =>
			{
				s.localization = Launcher.Localization;
				s.perLevelIcons = new[] { Tex("level0"), Tex("level1"), Tex("level2"), Tex("level3") };
				s.firstRow = new[] { bullets };
				s.secondRow = new[] { pull };
				s.thirdRow = new[] { portal, slowmo, chainsaw };
				s.xStep = s.yStep = 0.3f;
				s.buttonScale = new Vector3(0.2f, 0.2f, 0.2f);
				s.btnPlane = Prefab("plane_z", Model);
				s.buttonMaterial = s.levelMaterial = material;
				s.helpBG = Tex("perkHelp", 200, 100);
				s.lineTex = Tex("line");
			});
			for (int i = 0; i < 3; i++)
			{
				var button = Item3D("ActivePerk" + i, PerksStoreGO, new Vector3(-0.3f + 0.3f * i, -0.8f, 0f));
				int number = i;
				Add<ActivatePerkButton>(button, b =>
				{
					b.number = number;
					b.powerUpStore = PerksStoreGO;
					b.activeMaterial = b.nonActiveMaterial = b.absoulutteTransparentMaterial = material;
				});
			}
			((TowerStore)TowerStoreGO.GetComponent(typeof(TowerStore))).perksStore = PerksStoreGO;
		}

		/// <summary>A store item of three levels, each an action prefab with its price and its name (a language entry).</summary>
		static Item Levels(string name, int cost, int indexInLang, System.Action<GameObject> build)
		{
			var item = new Item { action = new GameObject[3] };
			for (int i = 0; i < 3; i++)
			{
				int level = i;
				item.action[i] = Prefab(name + (i + 1), go =>
				{
					Add<BonusScript>(go, b => { b.scoreCost = cost * (level + 1); b.icon = Tex(name + "Icon"); b.indexInLang = indexInLang; });
					build(go);
				});
			}
			return item;
		}
	}
}
