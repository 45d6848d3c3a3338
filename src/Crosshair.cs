using System;
using UnityEngine;

/// <summary>
/// The game's mouse cursor, on "XHair": crosshairTexture is drawn centred on the mouse in place
/// of the system cursor, and nothing is drawn while it is null. The other scripts set it to the
/// arrow over their GUI (crosshairGUITexture) and to the crosshair over the scene
/// (crosshairGameTexture).
/// </summary>
[Serializable]
public class Crosshair : MonoBehaviour
{
	public Texture2D crosshairTexture;

	public Texture2D crosshairGUITexture;

	public Texture2D crosshairGameTexture;

	public virtual void Start()
	{
		Screen.showCursor = false;
	}

	/// <summary>
	/// "GUI" shows the GUI cursor and "Game" the crosshair; any other value changes nothing.
	/// </summary>
	public virtual void switchCursorType(string type)
	{
		if (type == "GUI")
		{
			crosshairTexture = crosshairGUITexture;
		}
		else if (type == "Game")
		{
			crosshairTexture = crosshairGameTexture;
		}
	}

	public virtual void OnGUI()
	{
		if (!crosshairTexture)
		{
			return;
		}
		// Drawn over every other GUI. GUI y runs down from the top while mouse y runs up.
		GUI.depth = -1000;
		Vector3 mouse = Input.mousePosition;
		float width = crosshairTexture.width;
		float height = crosshairTexture.height;
		GUI.DrawTexture(new Rect(mouse.x - width / 2f, (float)Screen.height - mouse.y - height / 2f, width, height), crosshairTexture, ScaleMode.StretchToFill, true);
	}
}
