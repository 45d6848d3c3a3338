/*
 * Handles a gun lying in the level that the player can pick up. Awake hides it underground with
 * its weapon scripts off, and may add a light and particles. Start caches the player's inventory
 * and player script. When the player enters its trigger, Pick runs as a coroutine. Pick merges the
 * gun's clip into the inventory ammo for its type. If the gun is new to the inventory, Pick mounts
 * it on the player's gun place and selects it; otherwise it destroys the gun. Awake sets the save
 * lock and Pick clears it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Pickable : MonoBehaviour
{
    private Transform player;
    private InventoryScript inv;
    private PlayerScript playerScript;
    public AmmoScript ammoScript;
    public GameObject lightGO;
    private GameObject lightInst;
    public GameObject particlesGO;
    private GameObject particlesInst;
    private bool takeGun=false;

    public virtual void Start()
    {
        // Pick relies on these cached references, so Start must have run before the player can
        // touch the gun.
        player = GameObject.FindWithTag("Player").transform;
        inv = (InventoryScript)player.gameObject.GetComponent(typeof(InventoryScript));
        playerScript = (PlayerScript)player.gameObject.GetComponent(typeof(PlayerScript));
    }

    public virtual void Awake()
    {
        Vector3 spawnPosition = transform.position;
        // Only y is overwritten; x and z keep the placed position.
        spawnPosition.y = -5;
        transform.position = spawnPosition;                //spawn underground so it would not fall fast
        ((WeaponScript)GetComponent(typeof(WeaponScript))).enabled = false;
        // rotation_attack is optional and is toggled only when some child carries it.
        if (GetComponentInChildren(typeof(rotation_attack)))
            ((rotation_attack)GetComponentInChildren(typeof(rotation_attack))).enabled = false;
        //setting gun's light effect
        if (Time.timeSinceLevelLoad > 2 && lightGO && !GameObject.Find(lightGO.name + "(Clone)"))
        {
            // The light is created only more than 2 seconds into the level, and only if no object
            // named like a clone of lightGO exists yet, so at most one such light is found by
            // name.
            lightInst = (GameObject)Instantiate(lightGO, transform.position, transform.rotation);
            // The light is parented to the gun, which is why Pick later moves it before turning it
            // off.
            lightInst.transform.parent = transform;
            particlesInst = (GameObject)Instantiate(particlesGO, transform.position, transform.rotation);
            ((nz)GameObject.Find("Save").GetComponent(typeof(nz))).lockSave = true;
        }
    }

    /// <summary>
    /// Yields one frame before reading the inventory, then works in the order: merge ammo, mount or
    /// destroy, clean up effects, release the save lock, apply Rush mode.
    /// </summary>
    public virtual IEnumerator Pick()
    {
        Transform GUI_element = GameObject.Find("GUI").transform;
        GUIScript GUI_Scr =
            (GUIScript) GUI_element.gameObject.GetComponent(typeof (GUIScript));
        WeaponScript gun=(WeaponScript)this.GetComponent(typeof(WeaponScript));
        yield return null;
        bool AlreadyInInv = false;
        // A gun counts as owned when some inventory slot holds an object with the same name as
        // this one.
        for (int i = 0; i <= inv.Guns.length - 1; i++)
            if (((Object)inv.Guns[i]).name == gameObject.name)
            {
                AlreadyInInv = true;
                break;
            }
        //if ammo is not on the max
        if (!Equals(inv.Ammo[gun.AmmoType], inv.MaxAmmoCount[gun.AmmoType]) || !AlreadyInInv)
        {
            takeGun = true;                             //this option is for lightEfect on spot where was this gun
            int type = gun.AmmoType;
            var max = inv.MaxAmmoCount[type];
            var value = (inv.Ammo[type]+gun.bulletsInClip);
            // The total is clamped to the maximum. For example, with a max of 100, 90 in stock and
            // 30 in the clip, the total of 120 becomes 100.
            inv.Ammo[type] = Mathf.Clamp(System.Convert.ToInt32(value), 0, System.Convert.ToInt32(max));
            if (!AlreadyInInv)
            {
                ((WeaponScript)GetComponent(typeof(WeaponScript))).enabled = true;
                // The slot is chosen by the gun's own Index, so a new gun replaces whatever sat in
                // that slot.
                inv.Guns[gun.Index] = this.gameObject.transform;
                inv.GunsIndexExist[gun.Index] = true;
                if (Time.timeSinceLevelLoad > 1)
                {
                   InstColtroller aic = (InstColtroller)GameObject.Find("GameStates").GetComponent(typeof(InstColtroller));
                    aic.ResetCurrentAmmoInstanseProbs();
                }
                // Starts at 1 because slot 0 is the fallback that fills every empty slot.
                for (int i = 1; i <= inv.Guns.length - 1; i++)                          //if there is no instructed tag in the script, Guns would be null with this peace of evil code no unity crashes.
                   if (inv.Guns[i] == null)
                       inv.Guns[i] = inv.Guns[0];
                // The gun is hidden while it is reparented and snapped to the player's GunPlace
                // bone.
                gameObject.transform.gameObject.SetActiveRecursively(false);
                Transform gunpl = player.Find("Bip01/GunPlace").transform;
                transform.parent = gunpl;
                transform.position = gunpl.position;
                transform.rotation = gunpl.rotation;
                //if taked gun with the same type of an activated gun – we need switch weapons because we just have a new instance.
                if (inv.ActiveGunIndex == gun.Index)
                {
                    // Selects Index+1, then Index-2, then Index, so the active slot moves off and
                    // back onto the index now holding this instance.
                    inv.SwichGun(gun.Index + 1, SwichInputDevice.script);
                    inv.SwichGun(gun.Index - 2, SwichInputDevice.script);
                    inv.SwichGun(gun.Index, SwichInputDevice.script);
                }
                else
                    inv.SwichGun(gun.Index, SwichInputDevice.script);
                // Removing the box collider stops later trigger entries from starting Pick again
                // on a carried gun.
                Destroy(gameObject.GetComponent(typeof(BoxCollider)));
                if (GetComponentInChildren(typeof(rotation_attack)))
                    ((rotation_attack)GetComponentInChildren(typeof(rotation_attack))).enabled = true;
                AmmoScript ammoScript = (AmmoScript)GetComponent(typeof(AmmoScript));
                GameObject ai = GameObject.Find("ammoInit");
                if (ai && ai.GetComponent(typeof(AmmoScript)))
                    ammoScript = (AmmoScript) ai.GetComponent(typeof (AmmoScript));

                // Add Gameplay upgrade damage.
                if (ammoScript)
                    ammoScript.attackParameters.damage = ammoScript.attackParameters.damage * playerScript.gunDamageCoef;
                // This scaling and the damage scaling run only for a newly owned gun.
                gun.spread = gun.spread * playerScript.gunSpreadCoef;
            }
            else
                Destroy(gameObject);
        }
        BonusBehaviourRotation bbr = (BonusBehaviourRotation)GetComponent(typeof(BonusBehaviourRotation));
        //if brr is attached in gun go-file we disable it.
        if (bbr)
            bbr.enabled = false;
        // Uses the same over-2-seconds test as Awake, so cleanup matches the effects Awake could
        // have created.
        if (takeGun && Time.timeSinceLevelLoad > 2)                             //destroy lights on the lost gun.
        {
            if (particlesInst)
                Destroy(particlesInst);
            if (lightInst)
            {
                // Moves the light from the gun, which was hidden or destroyed above, to the player
                // before it is sent TurnOffLight.
                lightInst.transform.parent = player;
                lightInst.SendMessage("TurnOffLight");
            }
        }
        ((nz)GameObject.Find("Save").GetComponent(typeof(nz))).lockSave = false;

        // Rush mode.
        MainSettingsController mainSettingsControllerScr = GameObject.Find("Technical/MainSettingsController").GetComponent(typeof(MainSettingsController)) as MainSettingsController;
        // Rush mode is skipped during the first second of the level.
        if (Time.timeSinceLevelLoad >= 1)
        {
            GPTypeController gptc = mainSettingsControllerScr.GameplayTypeController.GetComponent(typeof(GPTypeController)) as GPTypeController;
            GPType gpType = gptc.GameplayType;
            if (gpType == GPType.Rush)
            {
                // In Rush mode, every other object tagged weapon is destroyed, leaving this gun as
                // the only one.
                GameObject[] weapons = GameObject.FindGameObjectsWithTag("weapon");
                foreach (GameObject weapon in weapons)
                    if (weapon != gameObject)
                        Destroy(weapon);
            }
        }
    }

    // Wait for starting coroutine.
    public virtual void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player")) 
            StartCoroutine(Pick());
    }
}
