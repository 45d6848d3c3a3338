using System.Linq;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	/// <summary>
	/// The TowerStore's other tower kinds, after the gun tower (their costs, 11 to 14, are their
	/// buttons' texts): a wall that links to walls near it by rays hurting mobs that cross them; a
	/// tentacle that strikes mobs in reach; a regen tower healing the player near it; and a gun
	/// tower whose base, head and eye turn with its turret.
	/// </summary>
	public static partial class LevelScene
	{
		public static GameObject WallTowerPrefab, TentacleTowerPrefab, RegenTowerPrefab, EyeTowerPrefab;

		static void OtherTowers()
		{
			// A ray is stretched along its z from one wall to the other (its beam is 2.3 long at scale 1).
			var ray = Prefab("WallTowerRay", go =>
			{
				Add<WalltowerRayScript>(go);
				var beam = Obj("WallRay", go);
				var box = beam.AddComponent<BoxCollider>();
				box.center = new Vector3(0f, 1f, 1.15f);
				box.size = new Vector3(0.5f, 2f, 2.3f);
				Add<AttackPointScript>(beam, a => { a.attackMobs = true; a.attackDamage = 25; });
				Obj("WallTowerRay2", go);
			});
			WallTowerPrefab = TowerKind("WallTower", 11, 10f, go =>
			{
				Add<WallTowerScript>(go, w => w.rayObject = ray);
				return new GameObject[0];
			});
			TentacleTowerPrefab = TowerKind("TentacleTower", 12, 20f, go =>
			{
				var tentacle = Obj("Tentacle", go);
				var anim = tentacle.AddComponent<Animation>();
				anim.AddClip(new AnimationClip("idle", 1f), "idle");
				anim.AddClip(new AnimationClip("attack", 0.5f), "attack");
				// The animation swings the point through the reach; here it covers the reach.
				var tip = Obj("Tip", tentacle, new Vector3(0f, 1f, 0f));
				tip.AddComponent<SphereCollider>().radius = 4.5f;
				Add<AttackPointScript>(tip, a => a.attackMobs = true);
				Add<TowerTentakleScript>(tentacle, t => { t.atackRate = 0.5f; t.attackDamage = 15; t.attackPoints = new[] { tip }; });
				var listener = Obj("Listener", tentacle);
				var sphere = listener.AddComponent<SphereCollider>();
				sphere.isTrigger = true;
				sphere.radius = 5f;
				Add<TowerTentscleMobListener>(listener, l => l.TentacleSlot = tentacle);
				return new[] { tentacle };
			});
			RegenTowerPrefab = TowerKind("RegenTower", 13, 10f, go =>
			{
				var aura = Obj("Aura", go);
				aura.AddComponent<SphereCollider>().isTrigger = true;
				Add<RegenTower>(aura, r => { r.rate = 0.5f; r.regenHPPerStep = 5; });
				return new[] { aura };
			});
			EyeTowerPrefab = TowerKind("EyeTower", 14, 20f, go =>
			{
				var turret = Turret(go, 2f);
				var sight = Obj("Sight", turret, new Vector3(0f, 0f, 10f));
				Add<TowerTurnBaseToTarget>(Obj("Base", go), b => b.AiGO = turret);
				var head = Obj("Head", go, new Vector3(0f, 1.5f, 0f));
				Add<Lookingtower>(head, l => l.@object = sight.transform);
				Add<LookingtowerEye>(Obj("Eye", head, new Vector3(0f, 0.3f, 0.3f)), e => e.@object = sight.transform);
				return new[] { turret };
			});
			var store = (TowerStore)TowerStoreGO.GetComponent(typeof(TowerStore));
			store.towers = store.towers.Concat(new[] { WallTowerPrefab, TentacleTowerPrefab, RegenTowerPrefab, EyeTowerPrefab }).ToArray();
		}

		/// <summary>A tower body (tag Tower, layer 15, its sphere) with the parts build adds; the
		/// first part returned is the one the placing ghost switches off.</summary>
		static GameObject TowerKind(string name, int cost, float weight, System.Func<GameObject, GameObject[]> build)
		{
			return Prefab(name, go =>
			{
				go.tag = "Tower";
				go.layer = TowerLayer;
				go.AddComponent<SphereCollider>().radius = 1f;
				var parts = build(go);
				Add<TowerScript>(go, t => { t.scoreCost = cost; t.weight = weight; t.icon = Tex(name + "Icon"); t.Parts = parts; });
				Add<TowerLifeControl>(go, t => t.textureHP = Tex("towerHP"));
				Add<PlaceTowerChecker>(go);
			});
		}
	}
}
