using UnityEngine;

[System.Serializable]
public class Sleephand : MonoBehaviour {
	/// <summary>
	/// Runs on every activation, so rotation is locked again each time the object is switched on.
	/// </summary>
	public virtual void OnEnable() { // Если GameObject в котором находится данный скрипт активен.
		rigidbody.freezeRotation = true; // Зафиксировать оси вращения.
	}
}
