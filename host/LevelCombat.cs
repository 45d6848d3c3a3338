using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	/// <summary>
	/// The fight and the area effects: the mob's attack point (what a swing at the player hits),
	/// the boss's rage ability in scene 2, and the things that act on what is in their reach: a
	/// rocket whose explosion hurts and slows time, a fireball that leaves a fire and sets what it
	/// hits aflame, a black hole shell, each fired by a launcher the player carries in a free slot
	/// (keys 3, 4 and 5), and the slowing field of the slow-near-mob bonus.
	/// </summary>
	public static partial class LevelScene
	{
		public static GameObject RocketPrefab, ExplosionPrefab, FirePrefab, FlamesPrefab, FireballPrefab, BlackHoleShellPrefab, SlowerPrefab, RagePrefab;

		static void Combat(int index)
		{
			// What an attack point shows where it hits.
			Launcher.Gptc.hitParticles = Effect;
			AttackPoint(MobPrefab);
			RagePrefab = Prefab("Rage", go => Add<AnimationBasedAbils>(go, a => a.speedUp = true));
			if (index == 2)
			{
				AttackPoint(Boss);
				// The boss runs five times faster for a while once the player is near.
				Add<MobAbilitiesScript>(Boss, m =>
				{
					var rage = new Ability { ability = RagePrefab, activeTime = 3f, chillTime = 5f };
					Fill(rage, 0);
					rage.activationListener.@event = AbilityEvent.PlayerRangeLessThan;
					rage.activationListener.triggerValue = 30f;
					m.abilities = new[] { rage };
				});
			}
			AreaEffects();
			LauncherGun("RocketLauncher", 3, RocketPrefab);
			LauncherGun("FireLauncher", 4, FireballPrefab);
			LauncherGun("HoleLauncher", 5, BlackHoleShellPrefab);
		}

		/// <summary>A launcher of these shells, one to a clip, in a free slot of the player's gun
		/// place with four shells in reserve, and in the weapon list of its slot (what a save names
		/// and a load makes), with its ammo as a drop.</summary>
		static void LauncherGun(string name, int slot, GameObject shell)
		{
			System.Action<WeaponScript> setup = w =>
			{
				w.AmmoType = slot;
				w.ammoMainType = AmmoMainType.model;
				w.AmmoShape = shell.transform;
				w.InitialForce = new Vector3(0f, 0f, 2000f);
				w.rate = 1f;
				w.maxBulletsPerClip = w.bulletsInClip = 1;
				w.reloadTime = 1f;
				w.icon = Tex(name + "Icon");
			};
			Gun(name, Player.transform.Find("Bip01/GunPlace").gameObject, slot, false, setup);
			((InventoryScript)Player.GetComponent(typeof(InventoryScript))).Ammo[slot] = 4;
			var gun = Prefab(name, go =>
			{
				go.tag = "weapon";
				go.AddComponent<BoxCollider>().isTrigger = true;
				Arm(go, slot, false, setup);
				Add<Pickable>(go);
			});
			var lists = new System.Collections.Generic.List<WeaponList>(Msc.weaponList);
			lists.Add(new WeaponList { gunGO = new[] { gun }, ammoGO = AmmoDrop(name + "Ammo", slot, 2) });
			Msc.weaponList = lists.ToArray();
		}

		/// <summary>A shell the launchers fire: flies straight and hurts what it hits by damage,
		/// casting these effects there (attached to what it hit when attach is set).</summary>
		static void Shell(GameObject go, float damage, params Effects[] effects)
		{
			go.AddComponent<SphereCollider>().radius = 0.2f;
			Add<AmmoScript>(go, a =>
			{
				a.ammoMainType = AmmoMainType.model;
				a.rigidbodyPresence = true;
				a.ammoMass = 1f;
				a.attackParameters.damage = damage;
				a.effects = effects;
				a.ammoNotDestroyedBy = ShotsFlyThrough;
			});
		}

		/// <summary>A trigger ahead of the mob that MobScript switches on for a swing at the player.</summary>
		static void AttackPoint(GameObject mob)
		{
			var point = Obj("AttackPoint", mob, new Vector3(0f, 0f, 1.2f));
			point.AddComponent<SphereCollider>().radius = 0.8f;
			Add<AttackPointScript>(point);
			((MobScript)mob.GetComponent(typeof(MobScript))).attackPoints = new[] { point.transform };
		}

		static void AreaEffects()
		{
			// The explosion grows to its full radius in half a second and slows time meanwhile; its
			// kinematic body lets it touch the towers' plain colliders.
			ExplosionPrefab = Prefab("Explosion", go =>
			{
				go.AddComponent<SphereCollider>().isTrigger = true;
				go.AddComponent<Rigidbody>().isKinematic = true;
				Add<explosionDamage>(go, e =>
				{
					e.maxRadius = 6f;
					e.radiusStepPerSecond = 10f;
					e.damage = 25f;
					e.destroyByTimer = true;
					e.timerToDestroy = 3f;
				});
				Add<TimeEditor>(go, t => { t.slowDownSpeed = 2f; t.timeScaleOnExtremum = 0.3f; t.pauseAferSlowTime = 0.5f; t.speedUpSpeed = 1f; });
			});
			RocketPrefab = Prefab("Rocket", go =>
			{
				go.AddComponent<Rigidbody>();
				Shell(go, 0f);
				go.AddComponent<ConstantForce>();
				Add<rocket>(go, r => { r.ForceCoefficient = 1000; r.torqueCoefficient = 5; r.explosion = ExplosionPrefab.transform; });
			});
			FirePrefab = Prefab("Fire", go =>
			{
				var s = go.AddComponent<SphereCollider>();
				s.isTrigger = true;
				s.radius = 3f;
				Add<attackBurn>(go, b => { b.isPlayer = true; b.damage = 3f; b.rate = 2f; b.lifeTime = 3f; });
			});
			// The flames burn on what the fireball hit for two seconds (the fire does the harm), then die down.
			FlamesPrefab = Prefab("Flames", go =>
			{
				go.AddComponent<ParticleEmitter>();
				var visual = Add<BurningVisual>(go, v => { v.burnParametersForDecrease.energy = v.burnParametersForDecrease.size = true; });
				Add<BurningEffect>(go, b => { b.damagePerSecond = 0f; b.burnTime = 2f; b.burningVisual = visual; });
			});
			FireballPrefab = Prefab("Fireball", go => Shell(go, 10f,
				new Effects { standartEffect = FirePrefab.transform, childEffect = FirePrefab.transform },
				new Effects { standartEffect = FlamesPrefab.transform, childEffect = FlamesPrefab.transform, attachToObject = true }));
			// The shell opens into a black hole whose reach grows and pulls the mobs in.
			var hole = Prefab("BlackHole", go =>
			{
				go.AddComponent<SphereCollider>().isTrigger = true;
				Add<BH_radiusChange>(go, r => { r.startRadius = 2f; r.endRadius = 10f; r.time = 4f; });
				Add<BH_dragIn>(go, d => { d.objectsToDragIn = new[] { new ObjectId(MobLayer, "clown1") }; d.dragInLinearStep = 5f; });
				Add<TimerDestroy>(go, t => t.timer = 3f);
			});
			// The shell stops where it hits and opens there, or in flight, half a second out.
			BlackHoleShellPrefab = Prefab("BlackHoleShell", go =>
			{
				Shell(go, 0f);
				var a = (AmmoScript)go.GetComponent(typeof(AmmoScript));
				a.stopOnCollision = true;
				a.ammoDeleteTime = 1f;
				Add<BH_detectCollision>(go, d => d.objects = new[] { new ObjectToInstantiate { @object = hole, timer = 0.5f } });
			});
			// The slow-near-mob bonus puts the slower around the player for its time (md is the
			// mob slower by the name that bonus knows it).
			SlowerPrefab = Prefab("Slower", go =>
			{
				go.AddComponent<SphereCollider>().isTrigger = true;
				Add<md>(go, m => m.TimeToTurnNormal = 4f);
			});
			((BonusSlowNearMob)SlowBonus.GetComponent(typeof(BonusSlowNearMob))).slowmobbingPrefab = SlowerPrefab;
		}
	}
}
