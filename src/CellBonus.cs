/*
 * When an object tagged Player enters the trigger, the pickup removes its collider so it fires
 * once, strips its lifetime and rotation behaviours and its renderer, and spawns cellGO as a
 * child. After activityTime seconds it destroys itself, taking that child with it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class CellBonus : MonoBehaviour
{

    public float activityTime = 4;
    public GameObject cellGO;
    public System.Collections.IEnumerator Pick()
    {
        GameObject player = GameObject.FindWithTag("Player");
        Destroy((BonusBahaviourLifetime)GetComponent(typeof(BonusBahaviourLifetime)));
        Destroy((BonusBehaviourRotation)GetComponent(typeof(BonusBehaviourRotation)));
        Destroy(gameObject.renderer);
        GameObject cb = (GameObject)Instantiate(cellGO, transform.position, transform.rotation);
        cb.transform.parent = transform;
        yield return new WaitForSeconds(activityTime);
        Destroy(gameObject);
    }

    public void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.CompareTag("Player"))
        {
            Destroy((SphereCollider)GetComponent(typeof(SphereCollider)));
            StartCoroutine(Pick());
        }
    }
}
