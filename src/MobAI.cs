/*
 * Steers each mob as a flocking agent on the horizontal plane. Static arrays shared by all
 * instances hold every mob and a cache of their positions; the spawner refreshes the cache each
 * frame, and separation looks it up by each neighbour's index. Neighbours are tracked through
 * trigger enter and exit events. LateUpdate sums alignment, separation and random noise into a
 * steering force capped at maxForce, integrates velocity, reverses it when the mob overlaps a
 * barrier, then turns the mob to face along its velocity.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MobAI : MonoBehaviour
{
    public float maxForce = 2f;

    public float noise = 1.2f;

    public float alignmentForce = 0.8f;

    public float separateForce = 0.5f;

    public int index = -1;

    public int neighborCount = -1;

    /// <summary>
    /// Filled and emptied by the trigger callbacks; ArrayList.Add accepts duplicates and Remove
    /// takes out only the first match.
    /// </summary>
    public ArrayList closeNeighbors = new ArrayList();

    public Vector3 velocity;

    public float startVelocitySpeed = 2f;

    [NonSerialized]
    public static MobAI[] allMobs;

    [NonSerialized]
    public static Vector3[] cachedPosition;

    /// <summary>
    /// Every mob's Update overwrites this with its own velocity, so alignment in LateUpdate sees
    /// the velocity of whichever mob updated last this frame.
    /// </summary>
    [NonSerialized]
    public static Vector3 avgVelocity;

    private Vector3 steeringForce;

    private Vector3 addSteeringForce;

    private bool fl;

    private SphereCollider sphereMob;

    private Instantiate inst;

    private BoxCollider[] boxBarriers;

    private SphereCollider[] sphereBarriers;

    private float distXActual;

    private float distYActual;

    private float distZActual;

    private float distX;

    private float distY;

    private float distZ;

    private float dist;

    private int rotSide;

    private Vector3 colCenter;

    private bool lead;

    private int i;

    /// <summary>
    /// The cache is allocated once, sized from allMobs at the first call, so allMobs must already
    /// be filled by then.
    /// </summary>
    public static void UpdateCachedPositions()
    {
        if (cachedPosition == null) {
            cachedPosition = new Vector3[allMobs.Length];
        }
        for (int i = 0; i < cachedPosition.Length; i++) {
            cachedPosition[i] = allMobs[i].transform.position;
        }
    }

    /// <summary>
    /// Sets lead on the first mob that lacks it, one mob per call; once every mob leads, the next
    /// call clears all flags. Example with three mobs: successive calls give TFF, TTF, TTT, then
    /// FFF.
    /// </summary>
    public static void UpdateLeadParam()
    {
        bool fl = false;
        for (int i = 0; i < allMobs.Length; i++) {
            if (!allMobs[i].lead) {
                allMobs[i].lead = true;
                fl = true;
                break;
            }
        }
        if (!fl) {
            for (int i = 0; i < allMobs.Length; i++) {
                allMobs[i].lead = false;
            }
        }
    }

    public virtual void Start()
    {
        UnityEngine.Random.seed = 0;
        sphereMob = (SphereCollider) transform.gameObject.GetComponent(typeof(SphereCollider));
        GameObject instGO = null;
        if (sphereMob) {
            instGO = GameObject.Find("Instantiate");
        }
        if ((bool)instGO) {
            inst = instGO.GetComponent("Instantiate") as Instantiate;
        }
        if ((bool)inst) {
            boxBarriers = inst.boxBarriers;
            sphereBarriers = inst.sphereBarriers;
        }
        // A random unit-circle direction mapped onto x/z plus a forward push; e.g. a sample of
        // (0.3, -0.4) with speed 2 gives (0.3, 0, 1.6).
        this.velocity = (Vector3) UnityEngine.Random.insideUnitCircle;
        this.velocity = new Vector3(this.velocity.x, (float)0, this.velocity.y);
        this.velocity += Vector3.forward * startVelocitySpeed;
        lead = false;
    }

    /// <summary>
    /// A leading mob copies its velocity onto every current neighbour, then all neighbours are
    /// marked as leading, so leadership spreads through trigger contacts frame by frame.
    /// </summary>
    public virtual void Update()
    {
        avgVelocity = this.velocity;
        if (lead) {
            for (i = 0; i < closeNeighbors.Count; i++) {
                avgVelocity = this.velocity;
                ((MobAI) (closeNeighbors[i] as MobAI)).velocity = this.velocity;
            }
        }
        for (i = 0; i < closeNeighbors.Count; i++) {
            if (!((MobAI) (closeNeighbors[i] as MobAI)).lead) {
                ((MobAI) (closeNeighbors[i] as MobAI)).lead = true;
            }
        }
    }

    public virtual void LateUpdate()
    {
        steeringForce = Vector3.zero;
        ApplyAlignment();
        ApplySeparation();
        addSteeringForce = (Vector3) (UnityEngine.Random.insideUnitCircle * noise);
        addSteeringForce = new Vector3(addSteeringForce.x, (float)0, addSteeringForce.y);
        steeringForce += addSteeringForce;
        // Caps the steering magnitude; e.g. a force of length 5 with maxForce 2 is rescaled to
        // length 2, while shorter forces pass unchanged.
        if (!(steeringForce.sqrMagnitude <= (maxForce * maxForce))) {
            steeringForce.Normalize();
            steeringForce *= maxForce;
        }
        this.velocity += steeringForce * Time.deltaTime;
        fl = true;
        // Sphere overlap means the centres are closer than the two radii summed. sphereMob is
        // non-null here because Start fetches barriers only after finding it.
        if (sphereBarriers != null) {
            for (int i = 0; i < sphereBarriers.Length; i++) {
                dist = (sphereBarriers[i].radius + sphereMob.radius);
                if (!((sphereBarriers[i].bounds.center - transform.position).sqrMagnitude > (dist * dist))) {
                    colCenter = sphereBarriers[i].center;
                    fl = false;
                    break;
                }
            }
        }
        if (boxBarriers != null) {
            for (int i = 0; i < boxBarriers.Length; i++) {
                // Per-axis test against the box extents padded by the mob radius, measured from
                // the box transform's position; e.g. extents.x 2 and radius 8 give distX 10, so an
                // x offset of 9 counts as inside on that axis.
                distX = (boxBarriers[i].bounds.extents.x + sphereMob.radius);
                distY = (boxBarriers[i].bounds.extents.y + sphereMob.radius);
                distZ = (boxBarriers[i].bounds.extents.z + sphereMob.radius);
                distXActual = (boxBarriers[i].transform.position.x - transform.position.x);
                distYActual = (boxBarriers[i].transform.position.y - transform.position.y);
                distZActual = (boxBarriers[i].transform.position.z - transform.position.z);
                if (!(distXActual * distXActual > distX * distX) && !(distYActual * distYActual > distY * distY) && !(distZActual * distZActual > distZ * distZ)) {
                    colCenter = boxBarriers[i].center;
                    fl = false;
                    break;
                }
            }
        }
        if (fl) {
            transform.position = transform.position + this.velocity * Time.deltaTime;
        } else {
            // Integer Range excludes its upper bound, so rotSide is -1, 0 or 1: a turn one way, no
            // turn, or the other way.
            rotSide = UnityEngine.Random.Range(-1, 2);
            this.velocity *= -1f;
            int rotAngle = UnityEngine.Random.Range(0, 180);
            transform.Rotate(Vector3.up * (float) rotSide * rotAngle * Time.deltaTime);
            transform.position = transform.position + this.velocity * Time.deltaTime;
        }
        // Faces along velocity, then zeroes the x and z quaternion parts, leaving only the y and w
        // parts, a rotation about the vertical axis.
        transform.rotation = Quaternion.LookRotation(this.velocity);
        int zero = 0;
        Quaternion temp = transform.rotation;
        int zeroq;
        Quaternion temp2;
        temp.x = zero;
        transform.rotation = temp;
        zeroq = 0;
        temp2 = transform.rotation;
        temp2.z = zeroq;
        transform.rotation = temp2;
    }

    public virtual void ApplyAlignment()
    {
        // Pulls toward the shared avgVelocity with fixed strength; when the two are equal the
        // difference is zero, and Normalize leaves it zero.
        Vector3 allignment = avgVelocity - this.velocity;
        allignment.Normalize();
        allignment *= alignmentForce;
        steeringForce += allignment;
    }

    public virtual void ApplySeparation()
    {
        Vector3 rule = Vector3.zero;
        Vector3 tpos = transform.position;
        for (int i = 0; i < closeNeighbors.Count; i++) {
            // Each neighbour pushes away along the offset scaled by 1/(d²+0.5); an offset of
            // length 1 adds 0.67 and one of length 2 adds about 0.44, and the 0.5 keeps a zero
            // offset finite.
            Vector3 vec = tpos - cachedPosition[((MobAI) (closeNeighbors[i] as MobAI)).index];
            rule += vec / (vec.sqrMagnitude + 0.5f);
        }
        rule.Normalize();
        rule *= separateForce;
        neighborCount = closeNeighbors.Count;
        steeringForce += rule;
    }

    public virtual void OnTriggerEnter(Collider col)
    {
        // Only colliders that carry MobAI count as neighbours.
        MobAI sibling = (MobAI) col.GetComponent(typeof(MobAI));
        if ((bool)sibling) {
            closeNeighbors.Add(sibling);
        }
    }

    public virtual void OnTriggerExit(Collider col)
    {
        MobAI sibling = (MobAI) col.GetComponent(typeof(MobAI));
        if ((bool)sibling) {
            closeNeighbors.Remove(sibling);
        }
    }
}
