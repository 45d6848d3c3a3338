using UnityEngine;
//This class is attached to every ammo bag. Value represents the number of bullets in it, whereas Type represents the ammo type
[System.Serializable]
public class Ammo : MonoBehaviour
{
    public int Value;
    public int Type;
    public Ammo()
    {
        // Set in the constructor, so 10 is the starting value before any value serialized in the
        // Inspector is applied.
        Value = 10;
    }
}
