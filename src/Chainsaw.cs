/*
 * Looks up the WeaponScript on chainsawCache in Awake and reads its ShootButton value into
 * shootBTN. When a collider tagged clown1 enters this object's trigger, it prints a console
 * message.
 */
using UnityEngine;
using UnityScript.Lang;

#pragma warning disable CS0109 // Member does not hide an inherited member; new keyword is not required
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS1522 // Empty switch block

[System.Serializable]
public class Chainsaw : MonoBehaviour
{
    public GameObject blood;

    public GameObject floodyBlood;

    public GameObject sparks;

    private KeyCode shootBTN;

    public float damage;

    public Transform chainsawCache;

    public Chainsaw() {}

    public virtual void Awake()
    {
        WeaponScript weaponScript = (WeaponScript)((Component)chainsawCache).gameObject.GetComponent(typeof(WeaponScript));
        // ShootButton is fetched by name at run time, so WeaponScript must expose a member with
        // that name whose value casts to KeyCode.
        shootBTN = (KeyCode)UnityRuntimeServices.GetProperty(weaponScript, "ShootButton");
    }

    public virtual void OnTriggerEnter(Collider col)
    {
        if (((Component)col).CompareTag("clown1")) MonoBehaviour.print("FUUUUUUUUUUUUUUUCK YESH");
    }
}
