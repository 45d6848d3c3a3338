/*
 * Spawns the flock at startup and runs the per-frame bookkeeping that MobAI's static state depends
 * on. Start fills MobAI.allMobs with count clones of mobPrefab scattered on the x/z plane around
 * this object, each given its array index and a trigger sphere that MobAI uses to find neighbours.
 * Each Update refreshes the cached positions and starts a coroutine that, after secondsForWait,
 * advances the lead flags by one step.
 */
using System;
using UnityEngine;

[Serializable]
public class Instantiate : MonoBehaviour
{
    public int count = 10;

    public Transform mobPrefab;

    public float radius = 8f;

    public Vector3 center = new Vector3((float) 0, 0.55f, (float) 0);

    public float randRadius = 50f;

    public BoxCollider[] boxBarriers;

    public SphereCollider[] sphereBarriers;

    public float secondsForWait = 1f;

    private float vLength;

    public virtual void Start()
    {
        MobAI.allMobs = new MobAI[count];
        // Fixed seed, so the spawn positions repeat on every run.
        UnityEngine.Random.seed = 0;
        for (int i = 0; i < count; i++) {
            Vector3 vec = (Vector3) (UnityEngine.Random.insideUnitCircle * randRadius);
            vec = new Vector3(vec.x, (float) 0, vec.y);
            vec += transform.position;
            Transform mob = null;
            mob = (Transform) Instantiate(mobPrefab, vec, Quaternion.identity);
            MobAI mobScript = (MobAI) mob.gameObject.GetComponent(typeof(MobAI));
            SphereCollider colRadius = (SphereCollider) mob.gameObject.AddComponent(typeof(SphereCollider));
            colRadius.radius = radius;
            colRadius.isTrigger = true;
            colRadius.center = center;
            mobScript.index = i;
            MobAI.allMobs[i] = mobScript;
        }
    }

    public virtual void Update()
    {
        MobAI.UpdateCachedPositions();
        StartCoroutine(TimedMobConstruct());
    }

    public virtual System.Collections.IEnumerator TimedMobConstruct()
    {
        yield return new WaitForSeconds(secondsForWait);
        MobAI.UpdateLeadParam();
    }
}
