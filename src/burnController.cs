/*
 * Holds BurningEffect objects and sets process on one per frame, cycling through them.
 * AddToProcess and DelFromProcess are coroutines that wait while modify is set, then append or
 * remove an effect, shifting later indices down by one.
 */
using UnityEngine; 
using System.Collections; 

[System.Serializable]
public class burnController : MonoBehaviour {
    public UnityScript.Lang.Array burningEffects; 
    public int i; 
    public bool modify; 
    
    public burnController () {
        burningEffects = new UnityScript.Lang.Array(); 
    }
    
    public virtual IEnumerator AddToProcess (BurningEffect be) {
        while (modify) {
            yield return null; 
        }
        modify = true; 
        be.index = burningEffects.length; 
        burningEffects.Add(be); 
        modify = false; 
    }
    
    public virtual IEnumerator DelFromProcess (int index) {
        while (modify) {
            yield return null; 
        }
        modify = true; 
        (burningEffects).RemoveAt(index); 
        for (var j = index; j < burningEffects.length; j++) {
            (burningEffects[j] as BurningEffect).index = (burningEffects[j] as BurningEffect).index - 1; 
        }
        modify = false; 
    }
    
    public virtual void Update () {
        // When i passes the end, that frame only resets it, so three effects get 0, 1, 2, then a
        // skipped frame.
        if (i < burningEffects.length) {
            (burningEffects[i] as BurningEffect).process = true; 
            i++; 
        }
        else {
            i = 0; 
        }
    }
}
