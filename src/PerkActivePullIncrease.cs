/*
 * Perk pickup that, when the player enters its trigger, strips its lifetime, rotation and renderer
 * components. It then sets the player's pull-everything flag, raises pulling distance and speed,
 * or does both. The object is destroyed only when pullUpgrade is set.
 */
using UnityEngine;

[System.Serializable]
public class PerkActivePullIncrease : MonoBehaviour {

	public bool pullUpgrade;
	public float radiusAddValue;
	public float speedAddValue;

	public bool pullItems;

	public void AddPerkToPlayer()
	{
		Transform player = GameObject.FindWithTag("Player").transform;
		PlayerScript playerScript = (PlayerScript)player.gameObject.GetComponent(typeof(PlayerScript));
		Destroy((BonusBahaviourLifetime)GetComponent(typeof(BonusBahaviourLifetime)));
		Destroy((BonusBehaviourRotation)GetComponent(typeof(BonusBehaviourRotation)));
		Destroy(gameObject.renderer);
		if(pullItems)
			playerScript.pullEverithing = true;

		if(pullUpgrade)
		{
			// Both values are added to the player's current ones, so repeated pickups stack.
			playerScript.activePullingDistance += radiusAddValue;
			playerScript.activePullingSpeed += speedAddValue;
			Transform GUI_element = GameObject.Find("GUI").transform;
			
			GUIScript GUI_Scr = GUI_element.gameObject.GetComponent(typeof(GUIScript)) as GUIScript;
			
			Destroy(gameObject);
		}
	}

	public void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.CompareTag("Player"))
				AddPerkToPlayer();
	}
}
