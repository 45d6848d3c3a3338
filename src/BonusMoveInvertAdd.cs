/*
 * A pickup that hides itself when touched, puts a fresh BonusMoveInvert on the player with its own
 * activityTime, and destroys itself once that time has passed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BonusMoveInvertAdd : MonoBehaviour {
    public float activityTime = 4;
    public IEnumerator Pick()
    {
        GameObject player=GameObject.FindWithTag("Player");
        Destroy(GetComponent(typeof(BonusBahaviourLifetime)));
        Destroy(GetComponent(typeof(BonusBehaviourRotation)));
        Destroy(gameObject.renderer);
        // A new pickup replaces a running BonusMoveInvert with its own, which takes the activity time.
        Destroy(player.GetComponent(typeof(BonusMoveInvert)));
        (player.AddComponent(typeof(BonusMoveInvert)) as BonusMoveInvert).activityTime=activityTime;
        yield return new WaitForSeconds(activityTime);
        Destroy(gameObject);
    }
    public void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            // Removing the sphere collider stops a second touch from restarting the effect.
            Destroy(GetComponent(typeof(SphereCollider)));

            StartCoroutine(Pick());
            
        }
    }
}
