/*
 * Serializable data for one store button, holding its cost, icon, text, level and state fields,
 * plus linked items that each name an item-base slot and an index within it.
 */
using UnityEngine;

[System.Serializable]
public class BigStoreButton
{
	public string name;

	public int cost;

	public Texture2D icon;

	public string text;

	public int itemsBaseSlot;

	public int indexInSlot;

	public int indexInLang = -1;

	public int level;

	public bool topLevelReached;

	public BSItemState state;

	public BSItemState afterBoughtState;

	public bool needLisense;

	public Vector2 iconSizeCoeffs;

	public Vector2 iconPosCoeffs;

	public bool bigSizeImgs;

	public ItemThing[] items;

	public float[] @params;
}
