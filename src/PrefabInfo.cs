/*
 * Serializable pairing of a Unity GameObject prefab with an integer number.
 */
using System;
using UnityEngine;

[Serializable]
public class PrefabInfo
{
    public GameObject prefab;
    public int prefabNumber;
}
