/*
 * Main, run as a coroutine, switches the particle emitter on for three seconds; Update does
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class cp : MonoBehaviour
{
    void  Update ()
    {
    }
 IEnumerator Main () {
        particleEmitter.emit = true;
        yield return new WaitForSeconds (3);
        particleEmitter.emit = false;
    }
}
