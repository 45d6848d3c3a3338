/*
 * Breakable object with hit points, plus the pieces it breaks into. A whole object (isPart
 * cleared) loses HP in ApplyDamage. At zero HP, while its renderer is visible or
 * destroyOnlyVisible is off, it takes one of two paths. It either swaps itself for a cuttedParts
 * copy whose children are freed and given the break point as explodePos, or it gains a
 * gravity-free Rigidbody and floats away. Each piece acts from Awake, either shrinking away or
 * being flung from explodePos by PartExplode. The flyAway flag, set on either path, lets Update
 * lift the body and damp its sideways speed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class gravUp : MonoBehaviour
{
    public bool infinityHP;
    public bool destroyOnlyVisible;
    public float HP;
    public float force;
    private bool flyAway;
    private bool death;
    public GameObject cuttedParts;
    public Vector3 explodePos;
    public bool isPart;
    public bool destroyPart;
    public bool dontAddTorque;
    public bool dontFitScale;
    private GameObject childWithTexture;

    /// <summary>
    /// Defaults are HP 500, force 1, with destroyOnlyVisible and isPart on. Values serialized on
    /// the component replace these, so a whole object needs isPart cleared.
    /// </summary>
    public gravUp()
    {
        this.destroyOnlyVisible = true;
        this.HP = 500f;
        this.force = 1f;
        this.isPart = true;
    }

    public virtual void Awake()
    {
        // Pieces act as soon as they are instantiated, because Awake runs inside Instantiate
        // before ApplyDamage has set their explodePos.
        if (this.isPart)
        {
            if (this.destroyPart)
            {
                this.StartCoroutine_Auto(this.ShrinkScaleAndDestroy());
            }
            else
            {
                this.StartCoroutine_Auto(this.PartExplode());
            }
        }
        else if (base.gameObject.renderer)
        {
            // A whole object keeps the renderer whose visibility ApplyDamage checks. That is its
            // own renderer, or else the first child that has one.
            this.childWithTexture = base.gameObject;
        }
        else
        {
            for (int i = 0; i < base.transform.childCount; i++)
            {
                if (base.transform.GetChild(i).gameObject.renderer)
                {
                    this.childWithTexture = base.transform.GetChild(i).gameObject;
                    break;
                }
            }
        }
    }

    public virtual void Update()
    {
        if (this.flyAway)
        {
            base.rigidbody.velocity += (Vector3.up * Time.deltaTime) * this.force;
            Vector3 velocity = base.rigidbody.velocity;
            // Dividing by 3 each frame shrinks sideways speed fast: an x speed of 9 becomes 3,
            // then 1, while the upward part grows by force times deltaTime.
            velocity.x = base.rigidbody.velocity.x / 3f;
            base.rigidbody.velocity = velocity;
            velocity = base.rigidbody.velocity;
            velocity.z = base.rigidbody.velocity.z / 3f;
            base.rigidbody.velocity = velocity;
        }
    }

    public virtual IEnumerator ApplyDamage(float damage)
    {
        // Pieces and objects with infinityHP ignore damage entirely.
        if (!this.infinityHP && !this.isPart)
        {
            this.HP -= damage;
            // Breaking needs HP at or below zero, for example 500 after two hits of 250. It also
            // needs no earlier death, and a visible renderer unless destroyOnlyVisible is off.
            // Otherwise HP just keeps falling.
            if ((!(this.HP > 0f) && !this.death) && (this.childWithTexture.renderer.isVisible || !this.destroyOnlyVisible))
            {
                if (this.cuttedParts)
                {
                    GameObject parts = UnityEngine.Object.Instantiate(this.cuttedParts, base.transform.position, base.transform.rotation) as GameObject;
                    // The copy takes this object's scale unless dontFitScale is set.
                    if (!this.dontFitScale)
                    {
                        parts.transform.localScale = base.transform.localScale;
                    }
                    // The pieces' gravUp scripts are collected before DetachChildren, because
                    // afterwards the pieces can no longer be reached through parts.transform.
                    UnityScript.Lang.Array partScripts = new UnityScript.Lang.Array();
                    for (int i = 0; i < parts.transform.childCount; i++)
                    {
                        partScripts[i] = parts.transform.GetChild(i).gameObject.GetComponent(typeof(gravUp)) as gravUp;
                    }
                    parts.transform.DetachChildren();
                    // The count comes from the cuttedParts source, whose child count the copy
                    // shares. Setting explodePos here lands before each piece's PartExplode, which
                    // waits one frame, reads it.
                    for (int j = 0; j < this.cuttedParts.transform.childCount; j++)
                    {
                        gravUp particle = partScripts[j] as gravUp;
                        particle.explodePos = parts.transform.position;
                    }
                    // After detaching, the copy holds no pieces, so it is destroyed along with the
                    // original.
                    UnityEngine.Object.Destroy(parts);
                    UnityEngine.Object.Destroy(base.gameObject);
                }
                else
                {
                    // Without cuttedParts, a Rigidbody is added if missing. Setting death makes
                    // later hits skip this branch, and flyAway hands the motion to Update.
                    if (((Rigidbody) base.GetComponent(typeof(Rigidbody))) == null)
                    {
                        base.gameObject.AddComponent(typeof(Rigidbody));
                    }
                    base.rigidbody.useGravity = false;
                    this.death = true;
                    base.rigidbody.WakeUp();
                    this.flyAway = true;
                    base.rigidbody.angularDrag = 0f;
                    // The floating object is destroyed ten seconds after it broke.
                    yield return new WaitForSeconds(10f);
                    UnityEngine.Object.Destroy(base.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// The impulse of 9 points away from explodePos, with y lowered by 1.5; distance does not
    /// change its strength. It waits a frame first, for the breaking object to set explodePos.
    /// </summary>
    public virtual IEnumerator PartExplode()
    {
        yield return null;
        base.gameObject.AddComponent(typeof(Rigidbody));
        base.rigidbody.angularDrag = 0f;
        base.rigidbody.useGravity = false;
        Vector3 explodeDir = base.transform.position - this.explodePos;
        explodeDir.y -= 1.5f;
        base.rigidbody.AddForce(explodeDir.normalized * 9f, ForceMode.Impulse);
        if (!this.dontAddTorque)
        {
            // The torque uses the same normalized direction scaled by 400, applied once with
            // AddRelativeTorque's default force mode.
            base.rigidbody.AddRelativeTorque(explodeDir.normalized * 400f);
        }
        // The upward lift in Update starts one second after the push, and the piece is gone about
        // eight seconds after exploding.
        yield return new WaitForSeconds(1f);
        this.flyAway = true;
        yield return new WaitForSeconds(7f);
        UnityEngine.Object.Destroy(base.gameObject);
    }

    public virtual IEnumerator ShrinkScaleAndDestroy()
    {
        // Every step subtracts half the original x scale from all three axes. From a scale of 2
        // the steps give 1, 0, then -1. The check after the third step destroys the piece, about
        // 0.03 seconds in.
        float normalScale = base.transform.localScale.x;
        int i = 0;
        while (i < 100)
        {
            Vector3 localScale = base.transform.localScale;
            localScale.x -= normalScale / 2f;
            localScale.y -= normalScale / 2f;
            localScale.z -= normalScale / 2f;
            base.transform.localScale = localScale;
            yield return new WaitForSeconds(0.01f);
            // A scale of exactly zero still passes this check, so one more step runs before
            // destruction.
            if (!(base.transform.localScale.x >= 0f))
            {
                UnityEngine.Object.Destroy(base.gameObject);
                break;
            }
            i++;
        }
        UnityEngine.Object.Destroy(base.gameObject);
    }
}
