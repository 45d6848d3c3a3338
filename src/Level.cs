/*
 * Serializable level entry holding a name, preview image, load number, type flag and GP type.
 */
using UnityEngine;

[System.Serializable]
public class Level
{
	public string name;
	public Texture2D image;
	
	public int LoadLevelNumber;
	public bool mainType;

	public ClassGPTypesInfo SupportGPType;
}
