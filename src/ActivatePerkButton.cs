/*
 * Shows and handles one perk button of a store panel, tied to entry `number` of row 2 in the
 * PowerUpStore's Rows and to a matching button in the BigStore's storeButtonsList[2]. Start caches
 * the collider width and both store scripts. CheckCurrentActivePerk then picks the material and
 * either restores the collider width or shrinks it to 0 so the button cannot be clicked. Releasing
 * the mouse on an owned, inactive perk spawns that perk's action object, moves the Active mark in
 * the BigStore and updates currentActivePerk. The mouse handlers also toggle the store's
 * closeOnClick so that clicking a button does not close the store.
 */
using UnityEngine;

[System.Serializable]
public class ActivatePerkButton : MonoBehaviour
{
	public Material activeMaterial;
	public Material nonActiveMaterial;
	public Material absoulutteTransparentMaterial;
	public int number;
	public GameObject powerUpStore;

	/// <summary>
	/// Original collider width saved in Start; CheckCurrentActivePerk sets the width to 0 to
	/// disable the button and restores it from this value.
	/// </summary>
	private float boxColliderXScale;

	/// <summary>
	/// Held as object, so each PowerUpStore member is looked up by name through the Boo runtime
	/// only when its line runs.
	/// </summary>
	private object pusScr;

	private object bsScr;

	public virtual void Start () {
		boxColliderXScale = ((BoxCollider) gameObject.GetComponent(typeof(BoxCollider))).size.x;
		// This must be set before CheckCurrentActivePerk runs, because that method reads the
		// store's Rows.
		pusScr = (PowerUpStore) powerUpStore.GetComponent(typeof(PowerUpStore));
		CheckCurrentActivePerk();
		GameObject thisBuf = GameObject.Find("Technical/MainSettingsController");
		MainSettingsController msc= thisBuf.GetComponent< MainSettingsController >() as MainSettingsController;
		bsScr = (BigStore) msc.bigStore.GetComponent(typeof(BigStore));
	}

	public virtual void OnMouseUp () {
		Boo.Lang.Runtime.RuntimeServices.SetProperty(pusScr, "closeOnClick", false);
		// Clicking the perk that is already active does nothing.
		if ((Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(pusScr, "currentActivePerk"), number))) {
			return;
		}

		PlayerScript playScr = (PlayerScript) GameObject.FindWithTag("Player").GetComponent(typeof(PlayerScript));
		object coerceObj0 = Boo.Lang.Runtime.RuntimeServices.GetSlice(Boo.Lang.Runtime.RuntimeServices.GetSlice(pusScr, "Rows", new object[] { 2 }), string.Empty, new object[] { number });
		Item itm = (Item) ((coerceObj0 is Item) ? coerceObj0 : Boo.Lang.Runtime.RuntimeServices.Coerce(coerceObj0, typeof(Item)));
		if ((Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(Boo.Lang.Runtime.RuntimeServices.GetSlice(pusScr, "Rows", new object[] { 2 }), string.Empty, new object[] { number }), "level"), 0)) && !(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(pusScr, "currentActivePerk"), number)))) {
			// Picks the action prefab for the perk's level, counted from one and clamped into the
			// array: level 3 with two actions gives index 1, and level 1 gives index 0.
			int actionInd = Mathf.Clamp(itm.level - 1, 0, UnityScript.Lang.Extensions.get_length(itm.action) - 1);
			GameObject perk = (GameObject) Instantiate(itm.action[actionInd], transform.position, transform.rotation);
			// The spawned object is expected to apply itself to the player through
			// AddPerkToPlayer; with DontRequireReceiver a prefab without that method raises no
			// error.
			perk.SendMessage("AddPerkToPlayer", SendMessageOptions.DontRequireReceiver);
			// This lookup has to run before currentActivePerk is overwritten, because it finds the
			// button of the previously active perk and sets it back to Baught. The second lookup,
			// after the overwrite, marks the new perk's button Active.
			int currBSslot = FindPerkAddressInBS(2, Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(pusScr, "currentActivePerk")));
			Boo.Lang.Runtime.RuntimeServices.SetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(Boo.Lang.Runtime.RuntimeServices.GetSlice(bsScr, "storeButtonsList", new object[] { 2 }), "button", new object[] { currBSslot }), "state", BSItemState.Baught);
			Boo.Lang.Runtime.RuntimeServices.SetProperty(pusScr, "currentActivePerk", number);
			int currBSslot2 = FindPerkAddressInBS(2, Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(pusScr, "currentActivePerk")));
			Boo.Lang.Runtime.RuntimeServices.SetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(Boo.Lang.Runtime.RuntimeServices.GetSlice(bsScr, "storeButtonsList", new object[] { 2 }), "button", new object[] { currBSslot2 }), "state", BSItemState.Active);
		}

		CheckCurrentActivePerk();
	}

	public virtual void Update () {
		// Any left mouse release, even on another button, refreshes this button, so it follows a
		// change of active perk made elsewhere.
		if (Input.GetKeyUp(KeyCode.Mouse0)) {
			CheckCurrentActivePerk();
		}
	}

	/// <summary>
	/// Leaving the button lets a later click close the store again, while pressing or releasing on
	/// it keeps the store open.
	/// </summary>
	public virtual void OnMouseExit () {
		Boo.Lang.Runtime.RuntimeServices.SetProperty(pusScr, "closeOnClick", true);
	}

	public virtual void OnMouseDown () {
		Boo.Lang.Runtime.RuntimeServices.SetProperty(pusScr, "closeOnClick", false);
	}

	public virtual void CheckCurrentActivePerk () {
		// A perk with level 0 is not owned, so it is drawn transparent and given zero collider
		// width, and clicks pass through it.
		if ((Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(Boo.Lang.Runtime.RuntimeServices.GetSlice(pusScr, "Rows", new object[] { 2 }), string.Empty, new object[] { number }), "level"), 0))) {
			renderer.material = absoulutteTransparentMaterial;
			int buffVal = 0;
			Vector3 vectBuf;
			((BoxCollider) gameObject.GetComponent(typeof(BoxCollider))).size = vectBuf = new Vector3(buffVal, ((BoxCollider) gameObject.GetComponent(typeof(BoxCollider))).size.y, ((BoxCollider) gameObject.GetComponent(typeof(BoxCollider))).size.z);
		}
		else {
			float buffVal2 = boxColliderXScale;
			Vector3 vectBuf3;
			((BoxCollider) gameObject.GetComponent(typeof(BoxCollider))).size = vectBuf3 = new Vector3(buffVal2, ((BoxCollider) gameObject.GetComponent(typeof(BoxCollider))).size.y, ((BoxCollider) gameObject.GetComponent(typeof(BoxCollider))).size.z);
			// The active perk keeps its full width only when at least two perks are owned. If it
			// is the only owned perk there is nothing to switch to, so its collider is shrunk to 0
			// and its material is left as it was.
			if ((Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(pusScr, "currentActivePerk"), number))) {
				if (MoreThanOneActive()) {
					renderer.material = activeMaterial;
				}
				else {
					int buffVal4 = 0;
					Vector3 vectBuf5;
					((BoxCollider) gameObject.GetComponent(typeof(BoxCollider))).size = vectBuf5 = new Vector3(buffVal4, ((BoxCollider) gameObject.GetComponent(typeof(BoxCollider))).size.y, ((BoxCollider) gameObject.GetComponent(typeof(BoxCollider))).size.z);
				}
			}
			else {
				renderer.material = nonActiveMaterial;
			}
		}
	}

	/// <summary>
	/// Counts row 2 entries with a level above 0 and stops at the second one, so it only tells
	/// whether two or more perks are owned.
	/// </summary>
	public virtual bool MoreThanOneActive () {
		int countrer = 0;
		for (int i = 0; Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", i, UnityScript.Lang.UnityRuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(pusScr, "Rows", new object[] { 2 }), "length"))); i++) {
			if ((Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(Boo.Lang.Runtime.RuntimeServices.GetSlice(pusScr, "Rows", new object[] { 2 }), string.Empty, new object[] { i }), "level"), 0)))) {
				countrer++;
				if (countrer >= 2) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Returns the first index in storeButtonsList[2].button whose itemsBaseSlot equals row and
	/// whose indexInSlot equals number, and returns 0 when no button matches.
	/// </summary>
	private int FindPerkAddressInBS (int row, int number) {
		for (int i = 0; Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", i, UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(bsScr, "storeButtonsList", new object[] { 2 }), "button"), "length"))); i++) {
			if ((Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(Boo.Lang.Runtime.RuntimeServices.GetSlice(bsScr, "storeButtonsList", new object[] { 2 }), "button", new object[] { i }), "itemsBaseSlot"), row) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(Boo.Lang.Runtime.RuntimeServices.GetSlice(bsScr, "storeButtonsList", new object[] { 2 }), "button", new object[] { i }), "indexInSlot"), number))) {
				return i;
			}
		}

		return 0;
	}
}
