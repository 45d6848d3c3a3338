/*
 * Serializable role holding a language index for its name and indices for its people.
 */
using UnityEngine;
using System;

[Serializable]
public class Role
{
	public int roleNameIndexInLang;
	public int[] peopleIndicesInLang;
}
