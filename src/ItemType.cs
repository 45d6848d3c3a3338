/*
 * Serializable enum of four values, Gun at zero through Item.
 */
using System;

[Serializable]
public enum ItemType
{
    Gun,
    Tower,
    Perk,
    Item
}
