/*
 * A component with no fields and only an empty constructor, so attaching it changes nothing.
 */
using UnityEngine;

#pragma warning disable CS0109 // Member does not hide an inherited member; new keyword is not required
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS1522 // Empty switch block

[System.Serializable]
public class MusicManager : MonoBehaviour
{
    public MusicManager() {}
}
