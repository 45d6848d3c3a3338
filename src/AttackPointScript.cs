/*
 * Turns its object into a damage trigger. On entering another collider it damages either objects
 * tagged clown1 or players and towers, spawns a hit effect and switches itself off. Awake prepares
 * the physics and records the local pose, and every trigger entry puts the object back to that
 * pose.
 */
using UnityEngine;

[System.Serializable]
public class AttackPointScript : MonoBehaviour
{
    public int attackDamage;
    public bool attackMobs;

    public Vector3 localPosition;
    public Quaternion localRotation;

    void Awake()
    {
        Collider col = gameObject.GetComponent(typeof(Collider)) as Collider;
        col.isTrigger = true;

        // Trigger callbacks need a Rigidbody on one of the two colliders, so adding one here lets
        // hits register against targets that have none; gravity is turned off so the point does
        // not fall.
        if (!(gameObject.GetComponent(typeof(Rigidbody)) as Rigidbody))
            gameObject.AddComponent(typeof(Rigidbody));
        rigidbody.useGravity = false;

        localPosition = transform.localPosition;
        localRotation = transform.localRotation;
    }

    void OnTriggerEnter(Collider col)
    {
        // With attackMobs set, only clown1-tagged objects are hit, and players and towers are
        // ignored entirely.
        if (attackMobs)
        {
            if (col.gameObject.CompareTag("clown1"))
            {
                LifeControl lifeControl = null;
                lifeControl = col.gameObject.GetComponent("LifeControl") as LifeControl;
                if (lifeControl) //столкнулись с мобом
                    lifeControl.ApplyDamage(attackDamage);
                else
                    print("niht mlc");
            }
        }
        else if (col.transform.CompareTag("Player")
            || col.transform.CompareTag("Tower"))
        {
            // Damage goes through LifeControl if present, otherwise through PlayerScript.
            LifeControl lifeControl = null;
            lifeControl = col.gameObject.GetComponent("LifeControl") as LifeControl;
            if (lifeControl) //столкнулись с игроком, определим по типу жизни
                lifeControl.ApplyDamage(attackDamage);
            else
            {
                PlayerScript ps = null;
                ps = col.gameObject.GetComponent("PlayerScript") as PlayerScript;
                if (ps) //столкнулись с игроком, определим по скрипту
                    ps.ApplyDamage(attackDamage);
            }
            // TowerLifeControl is checked apart from the branch above, so an object carrying it
            // takes this damage as well.
            TowerLifeControl tlc = col.gameObject.GetComponent("TowerLifeControl")
                                        as TowerLifeControl;
            if (tlc)
                tlc.ApplyDamage(attackDamage);

            // The hit-effect prefab comes from the gameplay-type controller, reached through the
            // settings object at this scene path. The effect is placed at the target's x and z but
            // at this attack point's height.
            MainSettingsController msc = GameObject.Find("Technical/MainSettingsController").
                GetComponent(typeof(MainSettingsController)) as MainSettingsController;
            GPTypeController gptc = msc.GameplayTypeController.GetComponent(typeof(GPTypeController)) as GPTypeController;

            Instantiate(gptc.hitParticles,
                            new Vector3(col.transform.position.x,
                                        transform.position.y,
                                        col.transform.position.z),
                            transform.rotation);

            // Deactivating the point and all its children stops further hits until something
            // reactivates it.
            gameObject.SetActiveRecursively(false);
        }

        // Runs after every trigger entry, matched or not.
        transform.localPosition = localPosition;
        transform.localRotation = localRotation;
    }
}
