/*
 * Serializable holder for three KeyCode bindings, so Unity can store and edit them.
 */
using UnityEngine;

[System.Serializable]
public class Controls
{
	public KeyCode alternateMoveButton;
	public KeyCode camRotationButton;
	public KeyCode activePerkButton;
}
