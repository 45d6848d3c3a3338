using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	/// <summary>
	/// The fight and the area effects: the mob's attack point (what a swing at the player hits),
	/// the boss's rage ability in scene 2, and the things that act on what is in their reach: a
	/// rocket whose explosion hurts and slows time, a fire, flames for a burning body, a black
	/// hole shell and a slowing field.
	/// </summary>
	public static partial class LevelScene
	{
		public static GameObject RocketPrefab, ExplosionPrefab, FirePrefab, FlamesPrefab, BlackHoleShellPrefab, SlowerPrefab, RagePrefab;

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
				go.AddComponent<SphereCollider>().radius = 0.2f;
				go.AddComponent<Rigidbody>();
				go.AddComponent<ConstantForce>();
				Add<rocket>(go, r => { r.ForceCoefficient = 1000; r.torqueCoefficient = 5; r.explosion = ExplosionPrefab.transform; });
			});
			FirePrefab = Prefab("Fire", go =>
			{
				var s = go.AddComponent<SphereCollider>();
				s.isTrigger = true;
				s.radius = 3f;
				Add<attackBurn>(go, b => { b.damage = 5f; b.rate = 2f; b.lifeTime = 3f; });
			});
			FlamesPrefab = Prefab("Flames", go =>
			{
				go.AddComponent<ParticleEmitter>();
				Add<BurningVisual>(go, v => { v.burnParametersForDecrease.energy = v.burnParametersForDecrease.size = true; });
			});
			// The shell opens into a black hole whose reach grows and pulls the mobs in.
			var hole = Prefab("BlackHole", go =>
			{
				go.AddComponent<SphereCollider>().isTrigger = true;
				Add<BH_radiusChange>(go, r => { r.startRadius = 2f; r.endRadius = 10f; r.time = 4f; });
				Add<BH_dragIn>(go, d => { d.objectsToDragIn = new[] { new ObjectId(MobLayer, "clown1") }; d.dragInLinearStep = 5f; });
				Add<TimerDestroy>(go, t => t.timer = 3f);
			});
			BlackHoleShellPrefab = Prefab("BlackHoleShell", go => Add<BH_detectCollision>(go, d =>
				d.objects = new[] { new ObjectToInstantiate { @object = hole, timer = 0.1f } }));
			SlowerPrefab = Prefab("Slower", go =>
			{
				var s = go.AddComponent<SphereCollider>();
				s.isTrigger = true;
				s.radius = 3f;
				// It outlives the slowing, whose end it brings about.
				Add<MobSlower>(go, m => m.TimeToTurnNormal = 2f);
				Add<TimerDestroy>(go, t => t.timer = 3f);
			});
		}
	}
}
