/*
 * Unity component storing one bonus's icon, cost, slot and help text.
 */
using UnityEngine;

[System.Serializable]
public class BonusScript : MonoBehaviour {

	public Texture2D icon;
	public int scoreCost;
	public int slot;
	public string helpText;
	public int indexInLang;
}
