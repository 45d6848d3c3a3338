/*
 * Sets the GUIText text once on waking, then pins it to gtoPosition every frame.
 */
using UnityEngine;
using System;


[System.Serializable]
public class VersionInfo : MonoBehaviour {
	public GUIText guiTextObject;					// Ссылка на объект GUI Text
	public string text;								// Текст для отображения
	public Vector2 gtoPosition;						// Позиция надписи
	

	void Awake()
	{
		 guiTextObject.text = text; 
	}


	void Update()
	{
		// X and y are reset every frame, so any outside move is undone; z stays unchanged.
		guiTextObject.transform.position = new Vector3(gtoPosition.x, guiTextObject.transform.position.y, guiTextObject.transform.position.z);
		guiTextObject.transform.position = new Vector3(guiTextObject.transform.position.x, gtoPosition.y, guiTextObject.transform.position.z);
	}
}
