using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;

[System.Serializable]
public class BonusStats : MonoBehaviour
{
    // Variable: BonusPrefab
    /// <summary>
    /// For Initialization
    /// </summary>
    public Transform BonusPrefab;
    /// <summary>
    /// It can be trigger by collision checker?
    /// </summary>
    public GameObject[] objects;
    public int AMMO;                    //amount of ammo in patrons  when picked up
    public int HP;                      //amount of HP  added when picked up
    public float SPEED;                 //Speed value  added
    public float SPEED_DURATION;        //Speed adding duration
    public float ATK_SPD;               //Weapon attack speed
    public float ATK_SPD_DURATION;      //Weapon attack speed duration
    public bool ShootActivation;        //Was it activated when shot different bonus
    public bool MeeleActivation;        //Was it activated when collided with some other objects

    public virtual void Awake()
    {
        // This spawns a separate object at the bonus's pose when the bonus wakes; it is not
        // parented to the bonus.
        if ( BonusPrefab) 
            Object .Instantiate(BonusPrefab, transform.position, transform.rotation);
    }

    // Function: AddAMMO
    /// <summary>
    /// Add ammo to clip
    /// </summary>
    public virtual void AddAMMO(WeaponScript shoot)
    {
        // Adds straight to the clip with no cap, then destroys the bonus unless a timed bonus
        // still has to run on it.
        shoot.bulletsInClip += AMMO;
        if (!HasTimedBonus())
            Destroy(gameObject);
    }

    private bool HasTimedBonus()
    {
        return ((SPEED > 0) && (SPEED_DURATION > 0)) || ((ATK_SPD > 0) && (ATK_SPD_DURATION > 0));
    }

    // Function: AddHP
    /// <summary>
    /// Add HP to Lifecontrol
    /// </summary>
    public virtual void AddHP(LifeControl lifeControl)
    {
        // Adds hit points with no upper limit.
        lifeControl.hitPoints += HP;
        if (!HasTimedBonus())
            Destroy(gameObject);
    }

    //function: Speed up the player

    ///Funci\u00f3n: IncreaseMovementSpeed 
    public virtual void IncreaseMovementSpeed(PlayerScript playerScript, float value)         
    {
        playerScript.speed += value;
    }

    // Function: DecreaseMovementSpeed
    /// <summary>
    /// Decrease movement speed.
    /// </summary>
    /// <remarks>    10.10.2012. </remarks>
    public virtual void DecreaseMovementSpeed(PlayerScript playerScript, float value)            
    {
        playerScript.speed -= value;
    }

    // Function: TempIncreaseMovementSpeed
    /// <summary>
    /// Temp increase movement speed.
    /// </summary>
    /// <remarks>   10.10.2012. </remarks>
    public virtual IEnumerator TempIncreaseMovementSpeed(PlayerScript playerScript)        
    {

        IncreaseMovementSpeed(playerScript, SPEED);
        // The bonus object must outlive the wait, because the coroutine runs on it; destroying it
        // sooner would stop the coroutine and the speed would never be taken back.
        yield return new WaitForSeconds(SPEED_DURATION);
        DecreaseMovementSpeed(playerScript, SPEED);
        Destroy(gameObject);
    }

    // Function: IncreaseAttackSpeed
    /// <summary>
    /// Increase attack speed.
    /// </summary>
    /// <remarks>   10.10.2012. </remarks>
    public virtual void IncreaseAttackSpeed(WeaponScript shoot, float value) 
    {
        // New time = t / (1 + t*v), i.e. the rate 1/t rises by v. Example: t = 2, v = 0.25 gives 2
        // / 1.5 ≈ 1.33, rate 0.5 → 0.75.
        shoot.reloadTime /= (1 + shoot.reloadTime * value);
    }

    // Function: DecreaseAttackSpeed
    /// <summary>
    /// Decrease attack speed.
    /// </summary>
    /// <remarks>   10.10.2012. </remarks>
    public virtual void DecreaseAttackSpeed(WeaponScript shoot, float value)                        
    {
        // Undoes the increase: with t ≈ 1.33 and v = 0.25, 1.33 / (1 - 0.333) = 2 again. If t*v
        // reaches 1 this divides by zero or goes negative.
        shoot.reloadTime /= (1 - shoot.reloadTime * value);
    }

    // Function: TempIncreaseAttackSpeed
    /// <summary>
    /// Temp increase attack speed.
    /// </summary>
    /// <remarks>   10.10.2012. </remarks>
    public virtual IEnumerator TempIncreaseAttackSpeed(WeaponScript shoot)                        
    {
        IncreaseAttackSpeed(shoot, ATK_SPD);
        yield return new WaitForSeconds(ATK_SPD_DURATION);
        DecreaseAttackSpeed(shoot, ATK_SPD);
        Destroy(gameObject);
    }

    public virtual void OnTriggerEnter(Collider collider)
    {
        // Apply some collider or shooted bonuses.
        if (MeeleActivation)
        {
            foreach (GameObject elem in objects)
            {
                // The bonus applies once for each entry in objects whose tag matches, so duplicate
                // tags in the array apply it again.
                if (collider.tag == elem.tag)
                {
                    // Destroy and render the correct execution.
                    Destroy(gameObject.collider);
                    renderer.enabled = false;

                    // Collider.
                    GameObject colliderObj = collider.gameObject;
                    LifeControl lifeControl = (LifeControl)colliderObj.GetComponent(typeof(LifeControl));
                    PlayerScript playerScript = (PlayerScript)colliderObj.GetComponent(typeof(PlayerScript));
                    WeaponScript shoot = (WeaponScript)colliderObj.GetComponent(typeof(WeaponScript));
                    // Sometimes weappon script placed not in root object, but in its child. Here we got that wepon.
                    if (!shoot)
                    {
                        shoot = (WeaponScript)colliderObj.GetComponentInChildren(typeof(WeaponScript));
                    }

                    // Add bonuses from this peace of evil code.
                    if (AMMO > 0)                                                   // Add Ammo to bulletsInClip
                        AddAMMO(shoot);
                    if (HP > 0)                                                     // Add HP to lifeControl.hipPoints
                        AddHP(lifeControl);
                    if ((SPEED > 0) && (SPEED_DURATION > 0))                // increase the speed for a duration
                        StartCoroutine(TempIncreaseMovementSpeed(playerScript));
                    if ((ATK_SPD > 0) && (ATK_SPD_DURATION > 0))               // increase the fire rate temporaraly
                        StartCoroutine(TempIncreaseAttackSpeed(shoot));
                }
            }
        }
    }
}
