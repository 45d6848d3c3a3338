/*
 * Runs a one-shot timer. A set time after the component is enabled, it kills its own object
 * through LifeControl, or else through PlayerScript, and spawns the bang prefab at an offset.
 */
using UnityEngine;
using Boo.Lang;

/// <summary>   Bang lifetime scenario. </summary>
[System.Serializable]
public class timerBang : MonoBehaviour
{
    public float timerValue;
    public  GameObject bang;
    public Vector3 shiftPosition;
    public Vector3 auxiliaryRotation;               // Auxiliary Rotation of specific objects like explosion.   
    private float endTime;
    private bool activated;

    public virtual void OnEnable()
    {
        // For example, with timerValue 3 and enabling at Time.time 10, the timer fires on the
        // first frame after 13.
        endTime = Time.time + timerValue;
    }

    public virtual void Update()
    {
        if (Time.time > endTime)
        {
            // activated is never reset, so re-enabling restarts endTime but the effect still fires
            // only once.
            if (!activated)
            {
                // Wygenerowanie efektu.
                LifeControl lifeControlScr = gameObject.GetComponent("LifeControl") as LifeControl;
                // The damage equals the current hitPoints, so the object is brought to zero.
                // LifeControl takes precedence over PlayerScript.
                if (lifeControlScr)
                    lifeControlScr.ApplyDamage(lifeControlScr.hitPoints);
                else
                {
                    PlayerScript playerScr = gameObject.GetComponent("PlayerScript") as PlayerScript;
                    if (playerScr)
                        playerScr.ApplyDamage(playerScr.hitPoints);
                }
                // The rotation comes only from auxiliaryRotation and ignores this object's own
                // rotation.
                GameObject.Instantiate(bang, transform.position + shiftPosition, Quaternion.Euler(Quaternion.identity.eulerAngles + auxiliaryRotation));
                activated = true;
            }
        }
    }
}
