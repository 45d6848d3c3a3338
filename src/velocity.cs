/*
 * MonoBehaviour with no fields and an Update method whose body is empty.
 */
using UnityEngine;

[System.Serializable]
public class velocity : MonoBehaviour {
	public virtual void Update () {
	}
}
