/*
 * Parallel arrays, matched by index, list each game-play type's name, localized name, enum value
 * and whether it is supported.
 */
using System;

[Serializable]
public class ClassGPTypesInfo
{
	public String[] name = {"Main", "Tower Defence", "Survival", "Rush"};
	public String[] nameLocalized = {"Main", "Tower Defence", "Survival", "Rush"};
	public GPType[] type = {GPType.Main, GPType.TowerDefence, GPType.Survival, GPType.Rush};
	public bool[] supporting = {true, true, true, true};
}
