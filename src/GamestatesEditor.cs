/*
 * Empty MonoBehaviour with only an empty Main method.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GamestatesEditor : MonoBehaviour
{

	public virtual void Main(){
	}
}
