/*
 * Declares a component whose constructor and Update are both empty.
 */
using UnityEngine; 

[System.Serializable]
public class generate_blood : MonoBehaviour {
    
    public generate_blood () {
    }
    
    public virtual void Update () {
    }
}
