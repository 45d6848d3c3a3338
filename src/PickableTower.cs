/*
 * Turns a scene pickup into a store unlock when the player touches it. OnTriggerEnter starts the
 * Pick coroutine. Pick first removes the pickup's behaviours, renderer and collider and hides its
 * first child, then unlocks tower buttons in store list 1 after a short wait, or a perk button in
 * list 2. Saving is locked while any pickup exists, and both Pick and OnDestroy recompute the lock
 * from the number of pickups still present.
 */
using UnityEngine;
using System.Collections;

public class PickableTower : MonoBehaviour {
	public ItemType type;
	public int indexInStore;
	public int[] indexInStoreArr;
	
	
	/// <summary>
	/// Saving stays locked from spawn until every pending pickup is applied or gone, so a save
	/// cannot catch a half-granted item.
	/// </summary>
	public virtual void Awake()	{
		(GameObject.Find("Save").GetComponent(typeof(nz)) as nz).lockSave= true;
		}

	/// <summary>A pickup that expires or is destroyed unlocks saving unless another is pending.</summary>
	public virtual void OnDestroy()	{
		// If no Save object is found, the lock is left unchanged.
		GameObject save = GameObject.Find("Save");
		if (save) (save.GetComponent(typeof(nz)) as nz).lockSave= FindObjectsOfType(typeof(PickableTower)).Length > 1;
		}
		

	public virtual IEnumerator Pick() {
		GameObject mainSettingsController = GameObject.Find("Technical/MainSettingsController");
		MainSettingsController mainSettingsControllerScr=  mainSettingsController.GetComponent(typeof(MainSettingsController)) as MainSettingsController;
		BigStore bsScr = mainSettingsControllerScr.bigStore.GetComponent(typeof(BigStore)) as BigStore;

		
		Destroy(this.GetComponent( typeof ( BonusBahaviourLifetime ) ) );
		Destroy(this.GetComponent(typeof(BonusBehaviourRotation)));
		Destroy(this.gameObject.renderer);		
		// With the collider gone, no further trigger contacts arrive, so Pick cannot start twice
		// during the wait below.
		Destroy((this.gameObject.GetComponent(typeof( Collider)) as Collider));
		 transform.GetChild(0).gameObject.SetActiveRecursively(false);

		
		switch (type) {
			case ItemType.Tower: 
					TowerStore tsScr = GameObject.Find("TowerStore").GetComponent(typeof(TowerStore)) as TowerStore ;
					yield return new WaitForSeconds(0.5f);
					// A negative indexInStore skips the single index; indexInStoreArr can add more
					// towers, and buttons already Active are left as they are.
					if(indexInStore>=0)
					if (bsScr.storeButtonsList[1].button[indexInStore].state != BSItemState.Active)	bsScr.ApplyButtonItem(bsScr.storeButtonsList[1].button[indexInStore], 1, BSItemState.Active, true);
					if (indexInStoreArr != null)
					{	foreach (int storeIndex in indexInStoreArr)
							if (bsScr.storeButtonsList[1].button[storeIndex].state != BSItemState.Active)	bsScr.ApplyButtonItem(bsScr.storeButtonsList[1].button[storeIndex], 1, BSItemState.Active, true);
					}
					tsScr.ResetTowersAvialabliance(); 
					break;
			case ItemType.Perk: 
				// Perks are applied without checking their current state.
				bsScr.ApplyButtonItem(bsScr.storeButtonsList[2].button[indexInStore], 2, BSItemState.Active, true); 
				break;
		}
		(GameObject.Find("Save").GetComponent(typeof(nz)) as nz).lockSave= FindObjectsOfType(typeof(PickableTower)).Length > 1;
		Destroy(gameObject);
	}				

 	public virtual void OnTriggerEnter(Collider col)	{
		if ( col.gameObject.CompareTag("Player") )
		StartCoroutine(Pick());

	}
}
