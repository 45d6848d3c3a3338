/// <summary>
/// Applies one item to the game according to its type, then destroys its own game object. It first
/// looks up MainSettingsController and its BigStore. Depending on the type, it instantiates a gun
/// and runs its Pickable.Pick coroutine, or raises a perk in the PowerUpStore and spawns the
/// matching perk action. It can also attach an item prefab to a player bone, or swap a tower prefab
/// into TowerStore and rebuild the towers. In each case row and number index the relevant lists.
/// </summary>
[System.Serializable]
public class hd : UnityEngine.MonoBehaviour
{
    public ItemType type;
    public int row;
    public int number;
    /// <summary>
    /// For perks, the number of level steps to apply.
    /// </summary>
    public int level;
    public UnityEngine.Vector3 positionShift;
    public UnityEngine.Vector3 rotation;
    public string playerParentBone;
    
    public hd()
    {
    }
    
    public virtual void ApplyItem()
    {
        MainSettingsController msc = UnityEngine.GameObject.Find("Technical/MainSettingsController").GetComponent(typeof(MainSettingsController)) as MainSettingsController;
        BigStore bs = msc.bigStore.GetComponent(typeof(BigStore)) as BigStore;
        TowerStore store;
        object currModificator;
        switch(this.type)
        {
            case ItemType.Gun:
            {
                // The gun instance is created at the world origin, and its Pick coroutine then
                // runs.
                UnityEngine.GameObject gun = msc.weaponList[this.row].gunGO[this.number];
                UnityEngine.GameObject gunInstance = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(gun, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
                Pickable pickable = (Pickable)gunInstance.GetComponent(typeof(Pickable));
                pickable.StartCoroutine_Auto(pickable.Pick());
                break;
            }
            
            case ItemType.Perk:
            {
                UnityEngine.GameObject perkStore = ((TowerStore)UnityEngine.GameObject.Find("TowerStore").GetComponent(typeof(TowerStore))).perksStore;
                PowerUpStore pus = (PowerUpStore)perkStore.GetComponent(typeof(PowerUpStore));
                // Activates the perk store object and all its children before its rows are read.
                perkStore.SetActiveRecursively(true);
                // Each step raises the perk one level. For rows other than 2, each step first
                // spawns the action prefab for the perk's current level and sends it
                // AddPerkToPlayer. Starting from level 0 with level 3, that spawns actions 0, 1
                // and 2.
                for(int step = 0; step < this.level; step++)
                {
                    if(this.row != 2)
                    {
                        // Entries are read dynamically as Rows[row][number], with level and action
                        // looked up by name at runtime.
                        object perk = Boo.Lang.Runtime.RuntimeServices.GetSlice(pus.Rows[this.row], string.Empty, new object[]{this.number});
                        object val = Boo.Lang.Runtime.RuntimeServices.GetSlice(perk, "action", new object[]{UnityScript.Lang.UnityRuntimeServices.GetProperty(perk, "level")});
                        if(!(val is UnityEngine.Object))
                            val = Boo.Lang.Runtime.RuntimeServices.Coerce(val, typeof(UnityEngine.Object));
                        currModificator = UnityEngine.Object.Instantiate((UnityEngine.Object)val, this.transform.position, this.transform.rotation);
                        UnityScript.Lang.UnityRuntimeServices.Invoke(currModificator, "SendMessage", new object[]{"AddPerkToPlayer", UnityEngine.SendMessageOptions.DontRequireReceiver}, typeof(UnityEngine.MonoBehaviour));
                    }
                    object perkEntry = Boo.Lang.Runtime.RuntimeServices.GetSlice(pus.Rows[this.row], string.Empty, new object[]{this.number});
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(perkEntry, "level", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(perkEntry, "level"), 1));
                }
                // Row 2 perks get only their final level's action. From level 0 with level 3, the
                // loop leaves the level at 3, action 2 is spawned once, and the perk becomes the
                // current active perk.
                if(this.row == 2)
                {
                    object activePerk = Boo.Lang.Runtime.RuntimeServices.GetSlice(pus.Rows[2], string.Empty, new object[]{this.number});
                    object val2 = Boo.Lang.Runtime.RuntimeServices.GetSlice(activePerk, "action", new object[]{Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(activePerk, "level"), 1)});
                    if(!(val2 is UnityEngine.Object))
                        val2 = Boo.Lang.Runtime.RuntimeServices.Coerce(val2, typeof(UnityEngine.Object));
                    currModificator = UnityEngine.Object.Instantiate((UnityEngine.Object)val2, this.transform.position, this.transform.rotation);
                    UnityScript.Lang.UnityRuntimeServices.Invoke(currModificator, "SendMessage", new object[]{"AddPerkToPlayer", UnityEngine.SendMessageOptions.DontRequireReceiver}, typeof(UnityEngine.MonoBehaviour));
                    pus.currentActivePerk = this.number;
                }
                break;
            }
            
            case ItemType.Item:
            {
                UnityEngine.Transform tmpT = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(bs.itemsBase[3].slot[this.row].item[this.number], UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity)).transform;
                // Parents the item under the player's child found by the playerParentBone path.
                // Its local offset and rotation then come from positionShift and the Euler angles
                // in rotation.
                tmpT.parent = UnityEngine.GameObject.FindWithTag("Player").transform.Find(this.playerParentBone);
                tmpT.localPosition = UnityEngine.Vector3.zero;
                tmpT.localPosition = this.positionShift;
                tmpT.localRotation = UnityEngine.Quaternion.Euler(this.rotation);
                break;
            }
            
            case ItemType.Tower:
            {
                UnityEngine.GameObject tower = bs.itemsBase[1].slot[this.row].item[this.number];
                store = (TowerStore)UnityEngine.GameObject.Find("TowerStore").GetComponent(typeof(TowerStore));
                // Replaces the tower in slot row with the chosen prefab, then has the store
                // rebuild its towers.
                store.towers[this.row] = tower;
                store.ResetTowers();
                break;
            }
        }
        // Runs for every type, including values that match no case.
        UnityEngine.Object.Destroy(this.gameObject);
    }
    
    public virtual void Main()
    {
    }
}
