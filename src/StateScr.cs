using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on each wave state object beside nextState and its MobGenerators. It starts the state's
/// generators and drops the rewards where a mob of this state dies: souls (coins) and, through
/// the level's InstColtroller, ammo, bonuses and meds.
/// </summary>
[Serializable]
public class StateScr : MonoBehaviour
{
	// Index into AssetBase.plotGameObjects of the story scene played when the level ends in
	// this state; a negative index means none.
	public int plotIndex = -1;

	// A boss wave. nextState stops counting the waves of a segment at a boss state.
	public bool bossState;

	// The drop controller of the level (InstColtroller on "GameStates"). Set to null when no more
	// bonuses may drop, as BigBossDeath does before it removes GameStates.
	public InstColtroller bonusesSet;

	// Chance in percent that a killed mob leaves a drop from bonusesSet.
	public float bonusInstProbability = 20f;

	// The soul (coin) prefab dropped where a mob dies, and how many of them a mob leaves.
	public GameObject coin;
	public int minCoinsPerMob = 1;
	public int maxCoinsPerMob = 1;

	public string GameStatesName = "GameStates";

	private bool generatorsStarted;

	public virtual void Start()
	{
		GameObject gameStates = GameObject.Find(GameStatesName);
		if (gameStates) bonusesSet = gameStates.GetComponent(typeof(InstColtroller)) as InstColtroller;
		// In the first two seconds of the level nextState starts the generators itself, after it has
		// highlighted the spawn points. A state that comes later starts them on its own.
		if (Time.timeSinceLevelLoad > 2) StartCoroutine(StartGenerators());
	}

	/// <summary>
	/// Starts every MobGenerator of this state that does not generate on its own. Independent
	/// generators have already started in their own Start. Runs once per state.
	/// </summary>
	public virtual IEnumerator StartGenerators()
	{
		if (generatorsStarted) yield break;
		generatorsStarted = true;
		Component[] gens = GetComponents(typeof(MobGenerator));
		for (int i = 0; i < gens.Length; i++)
		{
			MobGenerator gen = gens[i] as MobGenerator;
			if (!gen.independentGenerate) gen.StartCoroutine(gen.CueuedStart());
		}
	}

	/// <summary>
	/// Drops the rewards of a killed mob at its place. Souls drop only when the mob may give coins
	/// (mobs of independent generators may not); each one is counted in
	/// MainSettingsController.instedCoinsNumber. A bonus drops by bonusInstProbability, or ammo at
	/// once when the controller reports that the player runs out of it.
	/// </summary>
	public virtual IEnumerator GenBonus(GameObject mob, bool canInstCoins)
	{
		// The mob is destroyed soon after, so its place is taken now.
		Vector3 pos = mob.transform.position;
		Quaternion rot = mob.transform.rotation;
		if (canInstCoins && coin)
		{
			int count = UnityEngine.Random.Range(minCoinsPerMob, maxCoinsPerMob + 1);
			for (int i = 0; i < count; i++)
			{
				Instantiate(coin, pos, rot);
				MainSettingsController.registry.msc.instedCoinsNumber++;
			}
		}
		if (bonusesSet)
		{
			if (bonusesSet.forceAmmoInst)
				bonusesSet.StartCoroutine(bonusesSet.forceInstAmmo(pos));
			else if (UnityEngine.Random.Range(0f, 100f) < bonusInstProbability)
				bonusesSet.StartCoroutine(bonusesSet.Inst(pos));
		}
		yield break;
	}
}
