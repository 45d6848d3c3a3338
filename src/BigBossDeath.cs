/*
 * Watches the boss's LifeControl on the parent object. When its hitPoints reach 0 or less, it
 * spawns endGO at the origin and ends the level. KillAll stops the player from taking damage,
 * hides the GUI, and removes the tower store, the mob generators and the game states. It then
 * destroys the remaining mobs and towers, one every 0.3 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BigBossDeath : MonoBehaviour
{
	public GameObject endGO;

	private object lcScr;

	private bool killedState;

	public virtual void Start () {
		lcScr = (LifeControl) gameObject.transform.parent.gameObject.GetComponent(typeof(LifeControl));
	}

	public virtual void Update () {
		print(UnityScript.Lang.UnityRuntimeServices.GetProperty(lcScr, "hitPoints"));
		if (!killedState && Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityScript.Lang.UnityRuntimeServices.GetProperty(lcScr, "hitPoints"), 0))) {
			Instantiate(endGO, Vector3.zero, Quaternion.identity);
			StartCoroutine(KillAll());
		}
	}

	public virtual IEnumerator KillAll () {
		// This is set before the first yield, so the next Update does not start KillAll again.
		killedState = true;
		((PlayerScript) GameObject.FindWithTag("Player").GetComponent(typeof(PlayerScript))).lockDamage = true;
		GameObject.Find("GUI").SendMessage("ToggleShowGUI", false);
		Destroy(GameObject.Find("TowerStore"));
		GameObject currentState = GameObject.FindWithTag("State");
		print(currentState.name);
		Component[] gens = currentState.GetComponents(typeof(MobGenerator));
		int i = 0;
		Component[] objs0 = gens;
		int len0 = ((System.Array) objs0).Length;
		while (i < len0) {
			Destroy(objs0[i]);
			i += 1;
		}

		((StateScr) currentState.GetComponent(typeof(StateScr))).bonusesSet = null;
		Destroy(GameObject.Find("GameStates"));
		// The mob list is taken once, after the generators are removed, and a mob already gone by
		// its turn is skipped. For example, 5 mobs and 3 towers take about 2.4 seconds.
		GameObject[] mobs = GameObject.FindGameObjectsWithTag("clown1");
		int j = 0;
		GameObject[] objs1 = mobs;
		int len1 = ((System.Array) objs1).Length;
		while (j < len1) {
			yield return new WaitForSeconds(0.3f);
			if (objs1[j] != null) objs1[j].SendMessage("ApplyDamage", float.PositiveInfinity);
			j += 1;
		}

		GameObject[] towers = GameObject.FindGameObjectsWithTag("Tower");
		int k = 0;
		GameObject[] objs2 = towers;
		int len2 = ((System.Array) objs2).Length;
		while (k < len2) {
			yield return new WaitForSeconds(0.3f);
			if (objs2[k] != null) objs2[k].SendMessage("ApplyDamage", float.PositiveInfinity);
			k += 1;
		}
	}
}
