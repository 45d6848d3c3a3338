/*
 * Holds the settings of one hint as serializable data, so Unity can store and edit it: text and
 * language indexes, images and their width factor, alternate-control variants, exit keys, show and
 * exit timings, an optional arrow, extra script names and indexes, and a priority.
 */
using System;
using UnityEngine;

[Serializable]
public class Help
{
	public int index;

	public string text;

	public Texture2D[] img;

	public float imgWidthMul = 1f;

	public Texture2D[] altControlImg;

	public bool drawButtonToExitAboveImg;

	public int indexInLang;

	public string alternateControlText;

	public int alternateControlIndexInLang = -1;

	public float showTimeDelay;

	public bool centerOnAppear = true;

	public KeyCode[] buttonToExit;

	public KeyCode[] altControlButtonToExit;

	public float showTime;

	public float afterExitConditionsShowTime = 0.4f;

	public bool arrow;

	public Vector2 arrowPosition;

	public int additionalArrowPosInd = -1;

	public ArrowDirection arrowDirection;

	public float arrowShowTime = 3.5f;

	public string additionalShowScriptName;

	public int additionalShowScriptIndex;

	public string additionalExitScriptName;

	public int additionalExitScriptIndex;

	public bool sequence;

	public int priority = -1;
}
