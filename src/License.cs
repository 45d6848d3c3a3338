/*
 * A pickup that, when the player enters its trigger, marks one store item as newly licensed and
 * then removes itself.
 */
using UnityEngine;

[System.Serializable]
public class License : MonoBehaviour {
	public ItemType itemType;
	public int itemIndex;

	public void OnTriggerEnter(Collider col){
		if(col.gameObject.CompareTag("Player")){
			
			int type = 0;
			// Maps the item kind to the store's category index, and a kind not listed here keeps
			// 0, the gun list.
			switch (itemType){
			case ItemType.Gun:type = 0; break;
			case ItemType.Tower:type = 1; break;
			case ItemType.Perk:type = 2; break;
			case ItemType.Item:type = 3; break;
			}
			
			GameObject rootMSC = GameObject.Find("Technical/MainSettingsController");
			MainSettingsController msc = (MainSettingsController)rootMSC.GetComponent(typeof(MainSettingsController));
			BigStore bs = (BigStore)msc.bigStore.GetComponent(typeof(BigStore));
			
			BigStoreButton itemToLicense = bs.storeButtonsList[type].button[itemIndex];
			
			// Only an Idle item changes state. Items in any other state keep theirs, but the
			// pickup is still destroyed.
			switch (itemToLicense.state){
			case BSItemState.Idle:
				itemToLicense.state = BSItemState.NewLisensed;
				break;
			}
			
			Destroy(gameObject);
		}
	}
}
