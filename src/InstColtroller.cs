/*
 * Decides what pickup, if any, drops at a given position and spawns it. Start turns the three
 * category weights and the bonus and meds weights into cumulative tables with a leading 0, then
 * builds the ammo table from the guns the player owns. Inst rolls a category against those tables
 * and runs getProbIndex, which writes its pick into the shared probIndex field that the spawn step
 * then reads. checkLowAmmo runs every 5 seconds and raises forceAmmoInst, and forceInstAmmo spawns
 * ammo directly and lowers that flag again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class InstColtroller : MonoBehaviour
{
	public float ammoInstProbability;
	public float[] masterAmmoInstProb;
	public UnityScript.Lang.Array ammoDataProb = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array ammoDataIndex = new UnityScript.Lang.Array();
	public float bonusInstPribability;
	public float[] bonusInstProb;
	public float[] bonusDataProb;
	public float medsInstProbability;
	public float[] medsInstProb;
	public float[] medsDataProb;
	public float controllerInstProbability;
	private UnityScript.Lang.Array controllerProbsArr = new UnityScript.Lang.Array();
	private InventoryScript inv;
	public bool forceAmmoInst = false;
	private int probIndex;
	private int randInt;
	
	public IEnumerator Start()
	{
		// The category roll in Inst spans 0 up to this sum, so the three weights need not add up
		// to 100.
		controllerInstProbability = ammoInstProbability + bonusInstPribability + medsInstProbability;
		UnityScript.Lang.Array _controllerProbs = new UnityScript.Lang.Array();
		_controllerProbs.Push(ammoInstProbability);
		_controllerProbs.Push(bonusInstPribability);
		_controllerProbs.Push(medsInstProbability);
		// Example: ammo 50, bonus 30 and meds 20 give [0, 50, 80, 100], and each category owns the
		// range above its left bound up to its right bound.
		controllerProbsArr = ProbToRate((float[])_controllerProbs.ToBuiltin(typeof(float)));
		
		//КОСТЫЛЬ ДЛЯ ИНВЕНТАРЯ
		yield return null;
		yield return null;
		yield return null;
		
		// Needs an object tagged Player that carries an InventoryScript, because the ammo table
		// built next reads its GunsIndexExist.
		inv = (InventoryScript) GameObject.FindWithTag ("Player").GetComponent (typeof(InventoryScript));
		ResetCurrentAmmoInstanseProbs ();
		
		// ProbToRate overwrites the array it is given with running sums, so the inspector weights
		// are cloned first and stay untouched.
		float[] bdp = bonusInstProb.Clone() as float[];
		bdp = (float[])ProbToRate(bdp).ToBuiltin(typeof(float));
		bonusDataProb = bdp;
		
		UnityScript.Lang.Array mdp = medsInstProb.Clone() as float[];
		mdp = ProbToRate((float[])mdp.ToBuiltin(typeof(float)));
		medsDataProb = (float[])mdp.ToBuiltin(typeof(float));
		
		//Check ammo for player to low
		InvokeRepeating("checkLowAmmo", 5.0f, 5.0f);
	}

	public void ResetCurrentAmmoInstanseProbs(){
		// Clearing both lists first makes a repeated call rebuild the table instead of appending
		// to it.
		ammoDataIndex.length = 0;
		ammoDataProb.length = 0;

		// Only slots 1 to 9 are considered: slot 0 is skipped and the loop stops once it passes 9.
		for (var i = 1; i < inv.GunsIndexExist.length; i++)
		{
			if (i > 9) break;

			// Если оружие ещё не получено - пропускаем заполнение
			if((bool)inv.GunsIndexExist[i]) ammoDataIndex.Push(i);
		}

		int newAmmoSummRate = 0;
		// Each step truncates the running sum to an int, so fractional weights are cut while
		// summing.
		for (var i = 0; i < ammoDataIndex.length; i++)
			newAmmoSummRate = (int)(newAmmoSummRate + masterAmmoInstProb[(int)ammoDataIndex[i]]);

		// Each owned gun's weight becomes a percentage of the owned total. For example, owned
		// weights of 30 and 10 sum to 40 and give 75 and 25, which ProbToRate turns into [0, 75,
		// 100]. With no owned guns the table is just [0], and getProbIndex then gives -1.
		for (var i = 0; i < ammoDataIndex.length; i++)
			ammoDataProb[i] = masterAmmoInstProb[(int)ammoDataIndex[i]] / newAmmoSummRate * 100;

		ammoDataProb = ProbToRate((float[])ammoDataProb.ToBuiltin(typeof(float)));
	}

	public UnityScript.Lang.Array ProbToRate(float[] arr)
	{
		// Running sums are built in place, so [50, 30, 20] becomes [50, 80, 100], and the leading
		// 0 added below gives the first entry its lower bound.
		if (arr.Length != 0)
		{
			for (var i = 1; i < arr.Length; i++)
				arr[i] = arr[i-1] + arr[i];
		}
		UnityScript.Lang.Array tmp = new UnityScript.Lang.Array();
		foreach (float num in arr) tmp.Add(num);
		tmp.Unshift(0);
		arr = (float[])tmp.ToBuiltin(typeof(float));
		tmp.Clear();
		
		return arr;
	}

	public IEnumerator Inst(Vector3 pos){
		// A float Random.Range cut to an int. Because a match needs randInt to be above the lower
		// bound, a roll of 0 falls in no range and nothing spawns.
		randInt = (int)Random.Range(0,controllerInstProbability);
		for(var inst_i = 0; inst_i < controllerProbsArr.length-1; inst_i++)
			if(randInt > (float)controllerProbsArr[inst_i]
			   && randInt <= (float)controllerProbsArr[inst_i+1]){
				// inst_i is the category: 0 is ammo, 1 is bonus and 2 is meds, in the order the
				// weights were pushed in Start.
				switch(inst_i){
				case 0:
					yield return StartCoroutine(getProbIndex(ammoDataProb));
					if(probIndex >= 0) instAmmo(pos);
					break;
				case 1:
					yield return StartCoroutine(getProbIndex(bonusDataProb));
					if(probIndex >= 0) Instantiate(MainSettingsController.registry.assetBase.bonusesSet[probIndex], pos, Quaternion.identity);
					break;
				case 2:
					yield return StartCoroutine(getProbIndex(medsDataProb));
					if(probIndex >= 0) Instantiate(MainSettingsController.registry.assetBase.meds[probIndex], pos, Quaternion.identity);
					break;
				}
				// Leaves the loop after the first matching range, so at most one pickup spawns per
				// call.
				break;
			}
	}

	public void instAmmo(Vector3 pos) {
		// probIndex is a position in the ammo table, and ammoDataIndex maps it back to the gun
		// slot whose ammo prefab is spawned.
		if (probIndex >= 0) Instantiate(MainSettingsController.registry.msc.weaponList[(int)ammoDataIndex[probIndex]].ammoGO, pos, Quaternion.identity);
	}

	public IEnumerator forceInstAmmo(Vector3 pos)
	{
		randInt = (int)Random.Range(0, ammoInstProbability);
		yield return (StartCoroutine(getProbIndex(ammoDataProb)));
		instAmmo(pos);
		forceAmmoInst = false;
	}

	public IEnumerator getProbIndex(UnityScript.Lang.Array arrWithProbs)
	{
		if(arrWithProbs.length>1){
			// Integer Random.Range excludes its upper bound, so roll runs from 0 to 99, and a roll
			// of 0 matches no range and leaves probIndex at -1.
			int roll = Random.Range(0, 100);
			int idx = 0;

			while (idx < arrWithProbs.length - 1)
			{
				if(roll > (float)arrWithProbs[idx] 
				   && roll <= (float)arrWithProbs[idx+1]){
					probIndex = idx;
					yield break;
				}

				// Each range that does not match costs 24 frames before the next one is tried, so
				// callers must wait for this coroutine to finish before reading probIndex.
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;

				idx++;
			}
		}
		// Reached when the table holds only its leading 0 or no range matched. Callers check for
		// -1 before spawning.
		probIndex = -1;
		yield break;
	}

	public void checkLowAmmo(){
		// The flag is lowered on every check and is raised again only when all the tests below
		// pass.
		forceAmmoInst = false;
		if (inv && null != inv.Guns)
		{
			for (int i = 1; i < inv.Guns.length; i ++)
			{
				// && binds tighter than ||, so a slot whose gun is owned and has some ammo, or
				// whose ammo is at least 40% of its maximum, cancels the forced drop.
				if(inv.Ammo[i] != 0 && (bool)inv.GunsIndexExist[i] || inv.Ammo[i] / inv.MaxAmmoCount[i] >= 0.4f){
					return;
				}
			}
		}
		if (MainSettingsController.registry.player)
		{
			// Counts colliders on layer 16 within 20 units of the player, and more than two of
			// them cancel the forced drop.
			Collider[] evn = Physics.OverlapSphere(MainSettingsController.registry.player.transform.position, 20, 1 << 16);
			if(evn.Length > 2){
				return;
			}
			forceAmmoInst = true;
		}
	}
}
