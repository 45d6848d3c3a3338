/*
 * Turns a store pickup into a score gain when the player enters its trigger. Pick strips the
 * rotation, renderer, collider and solid objects, spawns the pick particles and starts the GUI's
 * smooth score increase. It then stops the other emitters and, after three seconds, destroys the
 * parent through its lifetime component.
 */
using System;
using System.Collections;
using UnityEngine;

public class StoreScore : MonoBehaviour
{
    public int scoreCount;
    public GameObject onPickParticles;
    public GameObject[] solidGOs;
    public GameObject[] particlesGOs;

    public void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            Destroy(GetComponent(typeof(BoxCollider)) as BoxCollider);
            StartCoroutine(Pick());
        }
    }

    public IEnumerator Pick()
    {
        GameObject parentGO = transform.parent.gameObject;
        Destroy(parentGO.GetComponent(typeof(BonusBehaviourRotation)) as BonusBehaviourRotation);
        Destroy(gameObject.renderer as Renderer);
        Destroy(GetComponent(typeof(Collider)) as Collider);
        PlayerScript playerScr = (PlayerScript) ((GameObject) GameObject.FindWithTag("Player")).gameObject.GetComponent(typeof(PlayerScript));
        Transform GUI_element = ((GameObject) GameObject.Find("GUI")).transform;
        GUIScript GUI_Scr = (GUIScript) (((GUI_element as Component).gameObject).GetComponent(typeof(GUIScript)) as GUIScript);
        int a = 0;
        GameObject[] arr = solidGOs;
        int n = ((System.Array) arr).Length;
        while (a < n)
        {
            Destroy(arr[a] as UnityEngine.Object);
            a++;
        }
        Instantiate(onPickParticles, transform.position, Quaternion.identity);
        // The coroutine runs on GUIScript, so it belongs to the GUI object and keeps going when
        // this pickup is destroyed.
        GUI_Scr.StartCoroutine(GUI_Scr.SmoothScoreIncrease(scoreCount, true));
        int p = 0;
        GameObject[] parrArr = particlesGOs;
        int parrN = ((System.Array) parrArr).Length;

        // Emission is switched off instead of destroying the emitters, so particles already out
        // can finish during the wait.
        while (p < parrN)
        {
            ((ParticleEmitter) parrArr[p].GetComponent(typeof(ParticleEmitter)) as ParticleEmitter).emit = false;
            p++;
        }
        yield return new WaitForSeconds(3.0f);
        (parentGO.GetComponent(typeof(BonusBahaviourLifetime)) as BonusBahaviourLifetime).Destroy();
    }

    public void Main()
    {
    }
}
